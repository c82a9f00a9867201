/*
 * Starts the program once for all tests, as a player starts it: MainClass on its own thread runs
 * the message loop, and its game thread runs GameState. Tests post messages through
 * InputManager.Instance as the buttons, mouse and views do, and read the results.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ExU;
using ExU.Input;
using ExU.Simulation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ExU.Tests
{
	public class GameFixture : IDisposable
	{
		private const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		private Thread _uiThread;
		private Hashtable _readyYear = Hashtable.Synchronized(new Hashtable());

		public MainClass Window;

		public GameFixture()
		{
			_uiThread = new Thread(() => new MainClass());
			_uiThread.SetApartmentState(ApartmentState.STA);
			_uiThread.Start();
			WaitUntil(() => Application.OpenForms.Count > 0);
			Window = (MainClass)Application.OpenForms[0];
			InputManager.Instance.TurnReadyEvent += msg => _readyYear[msg.Civ] = Window.UIParams.Year;
			NewGame();
		}

		public UpdateUIParams UI
		{
			get { return Window.UIParams; }
		}

		public Civilisation Human
		{
			get { return PlayerManager.Instance.CurPlayer.Civ; }
		}

		public Planet HomePlanet
		{
			get { return (Planet)Human.OwnedPlanets[0]; }
		}

		public Universe Universe
		{
			get
			{
				object gameState = typeof(MainClass).GetField("_gameState", Private).GetValue(Window);
				return (Universe)typeof(GameState).GetField("_universe", Private).GetValue(gameState);
			}
		}

		/// <summary>
		/// How many handlers InputManager.Instance calls for one of its events.
		/// </summary>
		public static int Subscribers(string eventName)
		{
			Delegate handlers = (Delegate)typeof(InputManager).GetField(eventName, Private).GetValue(InputManager.Instance);
			return handlers == null ? 0 : handlers.GetInvocationList().Length;
		}

		public static void WaitUntil(Func<bool> condition)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			while (!condition())
			{
				Assert.True(DateTime.Now < end, "timed out");
				Thread.Sleep(20);
			}
		}

		public static void Post(GameMsg msg)
		{
			InputManager.Instance.AddGameMsg(msg);
		}

		/// <summary>
		/// A mouse click in the draw box, as MainClass posts it.
		/// </summary>
		public static void Click(Point pos)
		{
			Post(new MouseDownMsg(pos));
		}

		/// <summary>
		/// Views hit-test their sprites and fleets where they drew them last, so a click on a
		/// view just shown waits some frames for it to be drawn.
		/// </summary>
		public static void WaitForDrawing()
		{
			Thread.Sleep(250);
		}

		/// <summary>
		/// Posts what the New Game button posts and waits until the universe is shown.
		/// </summary>
		public void NewGame()
		{
			UI.State = GameStateEnums.None;
			Post(new NewGameMsg());
			WaitUntil(() => UI.State == GameStateEnums.Universe);
			WaitForComputerPlayers();
		}

		/// <summary>
		/// Posts what the Turn button posts and waits until the turn has run.
		/// </summary>
		public void Turn()
		{
			int year = UI.Year;
			Post(new TurnReadyMsg(null));
			WaitUntil(() => UI.Year == year + 1);
			WaitForComputerPlayers();
		}

		/// <summary>
		/// Posts a message that changes the view and waits until the head label shows the new one.
		/// </summary>
		public void ShowView(GameMsg msg, GameStateEnums state, string headLabelText)
		{
			UI.State = GameStateEnums.None;
			Post(msg);
			WaitUntil(() => UI.State == state && UI.HeadLabelText == headLabelText);
		}

		/// <summary>
		/// Waits until every computer player has acted on this turn, so the game thread draws
		/// no more random numbers until the next message.
		/// </summary>
		public void WaitForComputerPlayers()
		{
			WaitUntil(() =>
			{
				for (int i = 0; i < PlayerManager.Instance.Count; i++)
				{
					Player player = PlayerManager.Instance[i];
					if (player.IsComputerPlayer && !Equals(_readyYear[player.Civ], UI.Year))
						return false;
				}
				return true;
			});
		}

		public void Dispose()
		{
			Window.BeginInvoke(new MethodInvoker(Window.Close));
			_uiThread.Join(10000);
		}
	}

	[CollectionDefinition("Game")]
	public class GameCollection : ICollectionFixture<GameFixture>
	{
	}
}
