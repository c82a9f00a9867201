using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using DDraw = Microsoft.DirectX.DirectDraw;

using ExU.Input;
using ExU.Simulation;
using ExUAnimation;

namespace ExU
{
	/// <summary>
	/// Ansicht eines einzelnen Sternensystems.
	/// </summary>
	public class StarView : View
	{
		// Eigenschaftsvariablen für StarView
		private Sprite _selectedSprite = null;
		private Star _star = null;			// Das WErt-Objekt zu der Anzeige
		private Sprite[] _planetSprites = null;
		private ArrayList _colonyShipSprites = new ArrayList(5);
		private MouseClickEventHandler _mouseClickHandler = null;
		private Font _font = null;
		private System.IntPtr _fontHandle;

		public StarView(Document document, InputManager inputManager, 
			Control mainWnd) : base(document, inputManager, mainWnd)
		{
			_star = GetDocument().CurrentStar;
			_font = new Font("Arial", 14);
			_fontHandle = _font.ToHfont();

			_mouseClickHandler = new MouseClickEventHandler(OnMouseClickEvent);
			InputMng.MouseClickEvent += _mouseClickHandler;

			_planetSprites = new Sprite[_star.PlanetCount];
			int x = 200;
			for(int i = 0; i < _planetSprites.GetLength(0); i++)
			{
				_planetSprites[i] = new Sprite(new StaticAnimation(5, true));
				_planetSprites[i].Visible = true;
				_planetSprites[i].Position = new Point(x, 300);
				_planetSprites[i].HotSpot = new Size(31, 32);
				x += 80;
			}
			
			// Hier nur Anzeige der (klassen)globalen Flotten, die
			// im aktuellen System stehen, die des Spielers und
			// die der anderen Spieler...
			// Diese Sprites dieser Kolonieschiffe sind Flottenbezogen
			ArrayList fleets = _star.GetFleets(PlayerManager.Instance.CurPlayer.Civ);
			if(fleets != null && fleets.Count > 0)
			{
				x = 300;
				for(int f = 0; f < fleets.Count; f++)
				{
					Ship.Fleet fleet = fleets[f] as Ship.Fleet;
					for(int s = 0; s < fleet.Count; s++)
					{
						if(fleet[s].CanColonize())
						{
							// Animiertes Kolonieschiff ( (gepanzert? ;) )
							Sprite sprite = new Sprite(new StdAnimation(4, 2, 1, true));
							// Anzeige
							sprite.Visible = true;
							sprite.Position = new Point(x, 530);
							sprite.UserData = fleet[s];
							x += 60;	// Platz zw. den Sprites

							// In Liste einfügen
							_colonyShipSprites.Add(sprite);
						}
					}
				}
			}
		}
		
		public Universe GetDocument()
		{
			return _document as Universe;
		}


		public override void Disconnect()
		{
			InputMng.MouseClickEvent -= _mouseClickHandler;
			_font = null;
		}


		public override void Render(DDraw.Surface surface)
		{
			surface.ColorFill(Color.Black);

			surface.ForeColor = Color.Yellow;
			surface.FontHandle = _fontHandle;

			switch(_star.Type)
			{
				case StarType.BlueStar:
					surface.FillColor = Color.Blue;
					surface.ForeColor = Color.Blue;
					break;
				case StarType.OrangeStar:
					surface.FillColor = Color.Orange;
					surface.ForeColor = Color.Orange;
					break;
				case StarType.RedStar:
					surface.FillColor = Color.Red;
					surface.ForeColor = Color.Red;
					break;
				case StarType.GreenStar:
					surface.FillColor = Color.Green;
					surface.ForeColor = Color.Green;
					break;
				case StarType.YellowStar:
					surface.FillColor = Color.Yellow;
					surface.ForeColor = Color.Yellow;
					break;
			}

			// Dann kommt die 'Sonnenfläche'
			int len = 800;
			surface.DrawCircle(-(len - 100), 300, len);

			if(_star.IsVisible)
			{
				DrawPlanets(_star, surface);

				for(int s = 0; s < _colonyShipSprites.Count; s++)
				{
					(_colonyShipSprites[s] as Sprite).Draw(surface);
				}
			}
			else
			{
				surface.DrawText(360, 300, "Unexplored!", false);
			}
		}
		

		private void DrawPlanets(Star star, DDraw.Surface surface)
		{
			// Und jetzt die Planeten reintun
			for(int p = 0; p < _planetSprites.GetLength(0); p++)
			{
				_planetSprites[p].Draw(surface);
				if(_star.GetPlanet(p).OwnedBy != null)
				{
					surface.DrawText(_planetSprites[p].Position.X - 40, 240, _star.GetPlanet(p).OwnedBy.Name, false);
				}
			}
		}


		private void OnMouseClickEvent(MouseDownMsg msg)
		{
			// Planet angeklickt?
			// Planeten sind ein eigens Thema, daher erstmal die Liste der
			// Planeten 
			for(int i = 0; i < _planetSprites.GetLength(0); i++)
			{
				if(_planetSprites[i].HitTest(msg.MousePos))
				{
					Planet planet = _star.GetPlanet(i);
					if(_selectedSprite == null)
					{
						// Planet anzeigen
						if(planet.OwnedBy != null)
						{
							InputMng.AddGameMsg(new PlanetViewMsg(null, planet));
						}
						return;
					}
					else
					{
						if(planet.OwnedBy == null)
						{
							// Die Flotte kolonisiert den Planeten
							// Spr = Shipsprite mit UD = Fleet -> 1.Ship
							InputMng.AddGameMsg(new ColonizePlanetMsg(_selectedSprite.UserData as Ship.SpaceShip, planet));
						}
					}
				}
			}

			for(int f = 0; f < _colonyShipSprites.Count; f++)
			{
				Sprite sprite = _colonyShipSprites[f] as Sprite;

				if(sprite.HitTest(msg.MousePos))
				{
					// Andere Flotten darf der Benutzer nicht sehen, daher ist das
					// angeklickte Sprite immer eins des Spielers (Kolonieschiff)
					_selectedSprite = sprite;
					_selectedSprite.Run = true;
					return;
				}
			}
			
			if(_selectedSprite != null)
			{
				_selectedSprite.Run = false;
				_selectedSprite = null;
			}
		}
	}
}
