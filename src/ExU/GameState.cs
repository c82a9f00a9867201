/*
 * Runs the game on the game thread. It loads the technologies and sprites, sets up the display and
 * the DirectX input, and handles the messages of InputManager that change the game as a whole:
 * a new game. Each frame fires the queued messages, lets the computer players act and renders the
 * current view. The main window is only updated through its UpdateUIHandler, on its own thread.
 */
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

		public GameState( PictureBox drawBox, MainClass mainWnd)
		{
			_mainWnd = mainWnd;
			// Civilisations take the technologies they know when they are made, so these come first.
			TechnologyManager.Instance.LoadFromFile( "technologies.xml");
			_display = new DirectDrawDisplay( drawBox);
			SpriteCache.Cache.CreateSpritesFromFile( DXUtil.MediaPath + "sprites.xml");
			_directXInput = new InputClass( mainWnd);

			InputManager.Instance.NewGameEvent += new NewGameEventHandler( OnNewGame);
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
		/// players, each with a home planet.
		/// </summary>
		private void OnNewGame( NewGameMsg msg)
		{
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

		private void UpdateUI()
		{
			_mainWnd.BeginInvoke( _mainWnd.UpdateUIHandler);
		}

		public InputManager GameInputManager
		{
			get
			{
				return InputManager.Instance;
			}
		}
	}
}
