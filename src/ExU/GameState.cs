/*
 * Runs the game on the game thread. It loads the technologies and sprites, sets up the display and
 * the DirectX input, and handles the messages of InputManager that change the game as a whole:
 * a new game, the end of a turn, a change of view and a finished production item. Each frame
 * fires the queued messages, lets the computer players act and renders the current view. The
 * main window is only updated through its UpdateUIHandler, on its own thread.
 */
using System.Collections;
using System.Windows.Forms;
using ExU.Graphic;
using ExU.Input;
using ExU.Science;
using ExU.Simulation;
using ExUAnimation;

namespace ExU
{
	public class GameState
	{
		private MainClass _mainWnd = null;
		private DirectDrawDisplay _display = null;
		private InputClass _directXInput = null;
		private Universe _universe = null;
		private View _view = null;
		/// <summary>
		/// The civilisations that have ended the current turn.
		/// </summary>
		private ArrayList _readyCivs = new ArrayList( 8);

		public GameState( PictureBox drawBox, MainClass mainWnd)
		{
			_mainWnd = mainWnd;
			// Civilisations take the technologies they know when they are made, so these come first.
			TechnologyManager.Instance.LoadFromFile( "technologies.xml");
			_display = new DirectDrawDisplay( drawBox);
			SpriteCache.Cache.CreateSpritesFromFile( DXUtil.MediaPath + "sprites.xml");
			_directXInput = new InputClass( mainWnd);

			InputManager input = InputManager.Instance;
			input.NewGameEvent += new NewGameEventHandler( OnNewGame);
			input.TurnReadyEvent += new TurnReadyEventHandler( OnTurnReady);
			input.StarViewEvent += new StarViewEventHandler( OnStarView);
			input.PlanetViewEvent += new PlanetViewEventHandler( OnPlanetView);
			input.CancelEvent += new CancelEventHandler( OnCancel);
			input.ProductionReadyEvent += new ProductionReadyEventHandler( OnProductionReady);
		}

		/// <summary>
		/// Nothing is drawn until a game has started.
		/// </summary>
		public void ProcessFrame()
		{
			InputManager.Instance.FireEvents();
			if( _view == null)
				return;

			PlayerManager.Instance.HandleAI();
			_view.GetDirectXInput( _directXInput);
			_view.Render( _display.BackBuffer);
			_display.Present();
		}

		/// <summary>
		/// A universe of about 20 stars with all five colours, the human player and three computer
		/// players, each with a home planet. A game that runs is dropped first.
		/// </summary>
		private void OnNewGame( NewGameMsg msg)
		{
			if( _universe != null)
			{
				_view.Disconnect();
				_universe.Disconnect();
				PlayerManager.Instance.RemoveAllPlayers();
				_readyCivs.Clear();
			}

			UniversumTypeInfo typeInfo = new UniversumTypeInfo();
			typeInfo.StarCount = 20;
			typeInfo.PersentBlueStars = 20;
			typeInfo.PersentOrangeStars = 20;
			typeInfo.PersentRedStars = 20;
			typeInfo.PersentGreenStars = 20;
			typeInfo.PersentYellowStars = 20;
			_universe = new Universe( typeInfo);

			PlayerManager players = PlayerManager.Instance;
			players.AddPlayer( new Player( "Player", new Civilisation( "Player", true), false, true), true);
			for( int i = 1; i <= 3; i++)
			{
				string name = "Computer " + i;
				players.AddPlayer( new Player( name, new Civilisation( name, false), true, true), false);
			}
			for( int i = 0; i < players.Count; i++)
			{
				_universe.AssignFirstPlanet( players[i].Civ);
			}
			players.SetUniverse( _universe);
			InputManager.Instance.SetPlayerInfo( players.CurPlayer.Civ, players.GetLocalPlayerMask());

			_view = new UniverseView( _universe, InputManager.Instance, _mainWnd.DrawView);
			_mainWnd.UIParams.State = GameStateEnums.Universe;
			_mainWnd.UIParams.Year = _universe.Year;
			_mainWnd.UIParams.Planet = null;
			_mainWnd.UIParams.HeadLabelText = _mainWnd.Text;
			UpdateUI();
		}

		/// <summary>
		/// The turn runs once every player has ended it; a player that ends it twice counts once.
		/// </summary>
		private void OnTurnReady( TurnReadyMsg msg)
		{
			if( _readyCivs.Contains( msg.Civ) == false)
				_readyCivs.Add( msg.Civ);

			PlayerManager players = PlayerManager.Instance;
			for( int i = 0; i < players.Count; i++)
			{
				if( _readyCivs.Contains( players[i].Civ) == false)
					return;
			}

			_readyCivs.Clear();
			players.NextStep();
			_universe.NextStep();
			_mainWnd.UIParams.Year = _universe.Year;
			UpdateUI();
		}

		private void OnStarView( StarViewMsg msg)
		{
			ShowStar( msg.ToStar);
		}

		private void OnPlanetView( PlanetViewMsg msg)
		{
			_universe.CurrentPlanet = msg.ToPlanet;
			_mainWnd.UIParams.Planet = msg.ToPlanet;
			ShowView( new PlanetView( _universe, InputManager.Instance, _mainWnd.DrawView), GameStateEnums.Planet, msg.ToPlanet.Name);
		}

		/// <summary>
		/// Back one view: from a planet to its star, from a star to the universe.
		/// </summary>
		private void OnCancel()
		{
			if( _view is PlanetView)
			{
				ShowStar( _universe.CurrentPlanet.PlanetsStar);
			}
			else if( _view is StarView)
			{
				ShowView( new UniverseView( _universe, InputManager.Instance, _mainWnd.DrawView), GameStateEnums.Universe, _mainWnd.Text);
			}
		}

		/// <summary>
		/// Only the human player's items are announced; the planet tab shows the new state.
		/// </summary>
		private void OnProductionReady( ProductionReadyMsg msg)
		{
			if( msg.Civ != PlayerManager.Instance.CurPlayer.Civ)
				return;

			_mainWnd.UIParams.HeadLabelText = msg.Technology.Name + " built on " + msg.ToPlanet.Name;
			UpdateUI();
		}

		private void ShowStar( Star star)
		{
			_universe.CurrentStar = star;
			ShowView( new StarView( _universe, InputManager.Instance, _mainWnd.DrawView), GameStateEnums.Star, star.StarName);
		}

		private void ShowView( View view, GameStateEnums state, string headLabelText)
		{
			_view.Disconnect();
			_view = view;
			_mainWnd.UIParams.State = state;
			_mainWnd.UIParams.HeadLabelText = headLabelText;
			UpdateUI();
		}

		private void UpdateUI()
		{
			_mainWnd.BeginInvoke( _mainWnd.UpdateUIHandler);
		}
	}
}
