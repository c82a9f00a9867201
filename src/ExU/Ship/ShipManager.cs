/*
 * Keeps the fleets at one star, grouped by the civilisation that owns them. New ships join an
 * existing fleet of their civilisation or start a new one. Removing a ship also destroys any fleet
 * it leaves empty. Drawing snaps each parked fleet to a fixed spot beside the star and writes that
 * spot back into the fleet, so later clicks are hit-tested against the place it was drawn.
 */
using System.Collections;
using System.Drawing;
using ExUAnimation;
using Microsoft.DirectX.DirectDraw;
using ExU.Simulation;
using ExU.AI;

namespace ExU.Ship
{
	public class ShipManager
	{
		/// <summary>
		/// Maps each civilisation to an ArrayList of its fleets at this star. A list is created the
		/// first time that civilisation adds a fleet.
		/// </summary>
		Hashtable _fleetsPerCiv = new Hashtable( 8);
	
		public ShipManager()
		{
		}

		public void AddFleet( Fleet fleet)
		{
			ArrayList list = _fleetsPerCiv[ fleet.Civilisation] as ArrayList;

			if( list == null)
			{
				list = new ArrayList( 20);
				_fleetsPerCiv[ fleet.Civilisation] = list;
			}

			list.Add( fleet);
		}

		/// <summary>
		/// The ship is removed from every fleet of its civilisation, not only from the one that
		/// holds it. Any fleet left with no ships is destroyed, which also takes it off the
		/// civilisation's own list, and then it is dropped here.
		/// </summary>
		public void RemoveShip( SpaceShip ship)
		{
			ArrayList list = _fleetsPerCiv[ ship.Civilisation] as ArrayList;

			for( int i=0;i<list.Count;i++)
			{
				//first remove this ship from a fleet
				Fleet fleet = list[i] as Fleet;

				fleet.Remove( ship);

				//then if this fleet has nothing to do, remove it
				if( fleet.Count == 0)
				{
					fleet.Destroy();
					list.Remove( fleet);
					i--;
				}
			}
		}

		public void RemoveFleet( Fleet fleet)
		{
			ArrayList list = _fleetsPerCiv[ fleet.Civilisation] as ArrayList;

			list.Remove( fleet);
		}

		/// <summary>
		/// Returns the first fleet of the ship's civilisation at this star, so every new ship of
		/// that civilisation joins the same fleet. Returns null when the civilisation has no fleet
		/// here.
		/// </summary>
		public Fleet GetFleetForShip( SpaceShip ship)
		{
			ArrayList list = _fleetsPerCiv[ ship.Civilisation] as ArrayList;

			if( list == null)
				return null;

			if( list.Count>0)
				return (Fleet)list[ 0];

			return null;
		}

		/// <summary>
		/// Fleets of every civilisation are drawn as 3 by 3 pixel boxes.
		/// </summary>
		public void DrawFleets( Surface surface, Point pos, int radius)
		{
			IDictionaryEnumerator enumerator = _fleetsPerCiv.GetEnumerator();
			
			while( enumerator.MoveNext()==true)
			{
				DictionaryEntry entry = (DictionaryEntry) enumerator.Current;
				
				for( int j = 0; j<((ArrayList)entry.Value).Count; j++)
				{
					Fleet fleet = (Fleet)((ArrayList)entry.Value)[j];

					// A fleet with no destination is parked, so it is drawn just above and to the
					// right of the star. With pos (100,100) and radius 5 the box starts at
					// (107,93), and that point is stored as the fleet's Pos so that
					// Civilisation.FindFleet can hit it.
					if( fleet.DestStar == null)
					{
						int tmpX = (pos.X + radius + 2), tmpY = (pos.Y - radius - 2);
				
						surface.DrawBox( tmpX, tmpY, tmpX+3, tmpY+3);
						fleet.Pos = new Point( tmpX, tmpY);
					}
					else
					{
						surface.DrawBox( fleet.Pos.X, fleet.Pos.Y,
							fleet.Pos.X+3, fleet.Pos.Y+3);
					}
				}
			}
		}

		/// <summary>
		/// Returns null, not an empty list, for a civilisation with no fleets at this star.
		/// </summary>
		public ArrayList this[ Civilisation civ]
		{
			get
			{
				return _fleetsPerCiv[ civ] as ArrayList;
			}
		}


	}
}
