/*
 * Draws the universe map and turns mouse clicks into queued game messages. The constructor
 * subscribes OnMouseClickEvent to the input manager's click event and creates a small font handle.
 * Disconnect removes that subscription; without it the event keeps a reference to the view and
 * keeps calling it. Render clears to black, draws every star of the Universe document, then cached
 * sprite 1001. Clicks work in two steps: picking one of the current player's fleets selects it,
 * and the next star click sends that fleet there.
 */
using System.Drawing;
using System.Windows.Forms;
using DDraw = Microsoft.DirectX.DirectDraw;

using ExU.Input;
using ExU.Simulation;
using ExUAnimation;

namespace ExU
{
	public class UniverseView : View
	{
		// Eigenschaftsvariablen für UniverseView
		private Ship.Fleet _fleetToRelocate = null;
		private Font _font = null;
		private System.IntPtr _fontHandle;

		private MouseClickEventHandler _mouseClickHandler = null;

		public UniverseView(Document document, InputManager inputManager, 
			Control mainWnd) : base(document, inputManager, mainWnd)
		{
			_mouseClickHandler = new MouseClickEventHandler(OnMouseClickEvent);
			InputMng.MouseClickEvent += _mouseClickHandler;

			_font = new Font("Arial", 7);
			_fontHandle = _font.ToHfont();
		}

		public Universe GetDocument()
		{
			return _document as Universe;
		}


		public override void Disconnect()
		{
			_font = null;
			InputMng.MouseClickEvent -= _mouseClickHandler;
		}


		public override void Render(DDraw.Surface surface)
		{
			Universe document = GetDocument();

			surface.FontHandle = _fontHandle;
			surface.ColorFill(Color.Black);

			DrawStars(document, surface);

			SpriteCache.Cache.GetSprite(1001).Draw(surface);
		}

		private void DrawStars(Universe universe, DDraw.Surface surface)
		{
			for(int i = 0; i < universe.GetStarCount(); i++)
			{
				universe.GetStar(i).Draw(surface);
			}
		}

		private void OnMouseClickEvent(MouseDownMsg msg)
		{
			// Schiff angeklickt?
			Ship.Fleet fleet = PlayerManager.Instance.CurPlayer.Civ.FindFleet(
				msg.MousePos);
			// Fleets are tested before stars, so a fleet lying over a star takes the click. A
			// click that hits neither a fleet nor a star leaves any selection in place.
			if(fleet != null)
			{
				// Zielflotten muss selektiert sein, *wenn* dieser oben
				// abgefragt wird
				_fleetToRelocate = fleet;
				return;
			}

			// Star angeklickt?
			Star	star = GetDocument().FindStar(msg.MousePos);

			if(star != null)
			{
				if(_fleetToRelocate == null)
				{
					InputMng.AddGameMsg(new StarViewMsg(null, star));
				}
				else
				{
					InputMng.AddGameMsg(new FleetFlyToMsg(_fleetToRelocate, star, false));
					// Clearing the selection means each fleet click yields one order; the next
					// star click opens the star view again.
					_fleetToRelocate = null;
				}
			}
		}
	}
}
