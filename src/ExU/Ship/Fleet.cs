/*
 * A fleet groups ships of one civilisation, moves them from a home star to a destination star over
 * a set number of turns, and removes itself from its civilisation when destroyed. Movement is a
 * fixed per-turn step that the TurnsToTravel setter computes from the two star positions.
 * CalcNewPosition is then called once per turn until IsFlying turns false.
 */
using System.Drawing;
using System.Collections;
using ExUAnimation;
using Microsoft.DirectX.DirectDraw;
using ExU.Simulation;
using ExU.AI;

namespace ExU.Ship
{
	public class Fleet
	{
		//x and y distance per turn to fly to destStar
		private int _xDistPerTurn = 0;
		/// <summary>
		/// Both step fields are recomputed whenever TurnsToTravel is assigned and are zero while
		/// the fleet is parked.
		/// </summary>
		private int _yDistPerTurn = 0;
		private int _turnsToTravel = 0;

		/// <summary>
		/// Map position of the fleet's 3 by 3 box; it is used both for drawing and for mouse hit
		/// tests.
		/// </summary>
		private Point _pos;
		private Star _destStar = null;
		private Star _homeStar = null;
		private Civilisation _civ = null;
		private ArrayList _shipList = new ArrayList( 10);

		/// <summary>
		/// The fleet belongs to the ship's civilisation, starts at the star and joins its
		/// civilisation's fleet list, which Destroy takes it off again.
		/// </summary>
		public Fleet( Star homeStar, SpaceShip ship)
		{
			_homeStar = homeStar;
			_civ = ship.Civilisation;
			_pos = homeStar.Pos;
			Add( ship);
			_civ.AddFleet( this);
		}

		/// <summary>
		/// Civilisation must be set, because the fleet first takes itself off that civilisation's
		/// fleet list and then drops all its ships.
		/// </summary>
		public void Destroy()
		{
			//take me off the list
			_civ.RemoveFleet( this);
			_shipList.Clear();
		}

		/// <summary>
		/// Returns the index of the first ship that can colonise, or -1 when there is none. Callers
		/// test for a value of 0 or more.
		/// </summary>
		public int CanColonize()
		{
			for( int i = 0; i<_shipList.Count; i++)
			{
				if( ((SpaceShip)_shipList[i]).CanColonize())
					return i;
			}
			return -1;

		}
		
		public void Add( SpaceShip ship)
		{
			_shipList.Add( ship);
		}

		public void Remove( SpaceShip ship)
		{
			_shipList.Remove( ship);
		}

		/// <summary>
		/// Advances the fleet one step and counts down one turn. Callers check TurnsToTravel
		/// afterwards to detect arrival.
		/// </summary>
		public void CalcNewPosition()
		{
			_pos.X += _xDistPerTurn;
			_pos.Y += _yDistPerTurn;
			_turnsToTravel--;
		}

		public bool IsFlying
		{
			get
			{
				return _turnsToTravel>0;
			}
		}

		public int Count
		{
			get
			{
				return _shipList.Count;
			}
		}

		public SpaceShip this[int index]
		{
			get
			{
				return _shipList[index] as SpaceShip;
			}
		}

		public Civilisation Civilisation
		{
			get
			{
				return _civ;
			}
		}

		public Star HomeStar
		{
			get
			{
				return _homeStar;
			}

			set
			{
				_homeStar = value;
			}
		}

		public Star DestStar
		{
			get
			{
				return _destStar;
			}

			set
			{
				_destStar = value;
			}
		}

		public Point Pos
		{
			get
			{
				return _pos;
			}
			set
			{
				_pos = value;
			}
		}

		public int TurnsToTravel
		{
			get
			{
				return _turnsToTravel;
			}
			// DestStar and HomeStar must be set before a positive value is assigned, because the
			// step is computed from their positions. Integer division drops the remainder: a home
			// star at X 100 and a destination at X 301 over 4 turns give a step of 201/4 = 50, so
			// the fleet reaches X 300. Assigning zero or less clears both steps without reading
			// the stars.
			set
			{
				_turnsToTravel = value;
				if( _turnsToTravel>0)
				{
					_xDistPerTurn = (_destStar.Pos.X - _homeStar.Pos.X) / _turnsToTravel;
					_yDistPerTurn = (_destStar.Pos.Y - _homeStar.Pos.Y) / _turnsToTravel;
				}
				else
				{
					_xDistPerTurn = 0;
					_yDistPerTurn = 0;
				}
			}
		}
	}
}
