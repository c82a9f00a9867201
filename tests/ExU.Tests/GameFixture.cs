/*
 * Starts the program once for all tests, as a player starts it: MainClass on its own thread runs
 * the message loop, and its game thread runs GameState. Tests post messages through
 * InputManager.Instance as the buttons, mouse and views do, and read the results.
 */
using System;
using System.Collections;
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
		}

		public UpdateUIParams UI
		{
			get { return Window.UIParams; }
		}

		public Civilisation Human
		{
			get { return PlayerManager.Instance.CurPlayer.Civ; }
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

		/// <summary>
		/// Posts what the New Game button posts and waits until the universe is shown.
		/// </summary>
		public void NewGame()
		{
			UI.State = GameStateEnums.None;
			InputManager.Instance.AddGameMsg(new NewGameMsg());
			WaitUntil(() => UI.State == GameStateEnums.Universe);
			WaitForComputerPlayers();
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
