/*
 * A star has a sprite that holds its map position, a random set of planets and its own ShipManager
 * for the fleets stationed there. New ships of a civilisation join the first fleet it has at the
 * star. A fleet that arrives becomes based at the star and marks it visited for its civilisation.
 * The star's name and fleets are only drawn once the star is visible.
 */
using System;
using System.Drawing;
using System.Collections;
using ExUAnimation;
using Microsoft.DirectX.DirectDraw;
using ExU.Ship;

namespace ExU.Simulation
{
	public class Star : ISimulation
	{
		private StarType _type;
		private string _Name;
		private Planet[] _planets;
		private bool _isVisible = false;
		/// <summary>
		/// The sprite's position is the star's map position, and Pos reads it from here.
		/// </summary>
		private Sprite _sprite = null;
		/// <summary>
		/// Fleets stationed at this star, grouped by civilisation.
		/// </summary>
		private ShipManager _shipManager = new ShipManager();
	    
		public Star( StarType starType)
		{
			_type = starType;
			_Name = NameGen.Instance().GetName(10);

			_sprite = new Sprite( GetAnimation( starType));
			// The position is drawn at random inside 790 by 590, and the hot spot sets the
			// sprite's reference point.
			_sprite.Position = ExURandom.rand.NextPoint(790, 590);
			_sprite.HotSpot = new Size( 13, 12);

			_planets = new Planet[GetAveragePlanetCount( starType)];
			for ( int i=0; i<_planets.GetLength(0); i++)
			{
				_planets[i] = new Planet( this, i);
			}
		}


		/// <summary>
		/// Each star type selects its own static animation frame. A type that is not listed leaves
		/// the result null.
		/// </summary>
		private IAnimation GetAnimation( StarType starType)
		{
			StaticAnimation sAniStar = null;
			switch( starType)
			{
				case StarType.GreenStar:
					sAniStar = new StaticAnimation( 6);
					break;
				case StarType.RedStar:
					sAniStar = new StaticAnimation( 7);
					break;
				case StarType.YellowStar:
					sAniStar = new StaticAnimation( 8);
					break;
				case StarType.BlueStar:
					sAniStar = new StaticAnimation( 9);
					break;
				case StarType.OrangeStar:
					sAniStar = new StaticAnimation( 10);
					break;
			}

			return sAniStar;
		}

		/// <summary>
		/// Each type has its own mean planet count, and the actual count is drawn from a Gaussian
		/// around that mean.
		/// </summary>
		private int GetAveragePlanetCount( StarType starType)
		{
			int planetCount = 0;
			switch( starType)
			{
				case StarType.BlueStar:
					planetCount = 4;
					break;
				case StarType.OrangeStar:
					planetCount = 5;
					break;
				case StarType.RedStar:
					planetCount = 3;
					break;
				case StarType.GreenStar:
					planetCount = 2;
					break;
				case StarType.YellowStar:
					planetCount = 6;
					break;
			}
			// A standard deviation of 3 spreads counts widely: a green star with mean 2 can draw
			// -1, which is clamped to 0 planets.
			planetCount = ExURandom.rand.NextGaussInt( planetCount, 3);

			if( planetCount < 0)
				planetCount = 0;

			return planetCount;
		}

		/// <summary>
		/// The sprite is always drawn, so unseen stars still appear on the map without a name or
		/// fleets.
		/// </summary>
		public void Draw( Surface surface)
		{
			_sprite.Draw(surface);

			//Only draw name and fleets, if visible
			if( IsVisible == true)
			{
				surface.ForeColor = Color.White;

				// The name is written 25 pixels left of and 10 pixels below the star's position.
				surface.DrawText( Pos.X-25, Pos.Y+10, _Name, false);

				// A radius of 5 places parked fleets at Pos plus (7,-7).
				_shipManager.DrawFleets(surface, Pos, 5);
			}
		}


		public void NextStep()
		{
		}

		public bool IsColonizedFromCiv( Civilisation civ)
		{
			for ( int i=0; i<_planets.GetLength(0); i++)
				if( _planets[i].OwnedBy == civ)
					return true;

			return false;

		}

		/// <summary>
		/// A ship joins the first fleet of its civilisation at this star. If there is none, a new
		/// fleet is created for it here.
		/// </summary>
		public void AddShip( SpaceShip ship)
		{
			Fleet fleet = _shipManager.GetFleetForShip( ship);

			if( fleet == null)
			{
				_shipManager.AddFleet( new Fleet( this, ship));
			}
			else
			{
				fleet.Add( ship);
			}
		}

		public void RemoveShip( SpaceShip ship)
		{
			_shipManager.RemoveShip( ship);
		}

		/// <summary>
		/// An arriving fleet takes this star as its new home, which later departures use as their
		/// starting point.
		/// </summary>
		public void AddFleet( Fleet fleet)
		{
			fleet.HomeStar = this;
			_shipManager.AddFleet( fleet);

			//NOTE: Only visit a star because of a visiting fleet!
			if( fleet.Civilisation.IsStarVisible( this) == false)
			{
				// The star's own visible flag is set on a civilisation's first visit, whichever
				// civilisation that is.
				fleet.Civilisation.AddVisitedStar( this);
				_isVisible = true;
			}
		}

		public void RemoveFleet( Fleet fleet)
		{
			_shipManager.RemoveFleet( fleet);
		}

		/// <summary>
		/// Returns null when the civilisation has no fleets here.
		/// </summary>
		public ArrayList GetFleets( Civilisation civ)
		{
			return _shipManager[ civ];
		}

		//------------------------------------ Properties ------------------------------------

		public string StarName
		{
			get
			{
				return _Name;
			}
		}
	    
		public int PlanetCount
		{
			get
			{
				return _planets.GetLength(0);
			}
		}
	    
		public Planet GetPlanet( int index)
		{
			return _planets[index];
		}
	    
		public Sprite Sprite
		{
			get
			{
				return _sprite;
			}
		}
		
		public Point Pos
		{
			get
			{
				return _sprite.Position;
			}
		}

		public bool IsVisible
		{
			get
			{
				return _isVisible;
			}
			set
			{
				_isVisible = value;
			}
		}
	    
		public StarType Type
		{
			get
			{
				return _type;
			}
		}
	    
	}
}
