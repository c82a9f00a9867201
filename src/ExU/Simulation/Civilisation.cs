/*
 * Holds one civilisation's state: its owned planets, the stars it has seen, its known technologies
 * and its fleets. Each turn, NextStep moves every fleet that has a destination and posts an
 * arrival message when the last travel turn is used up. It then advances every owned planet and
 * finally tells the AI, if one is set, that the turn is done. Colonising sets the planet's owner
 * and population and records the planet's star as visited.
 */
using System;
using System.Drawing;
using System.Collections;
using ExU.Ship;
using ExU.AI;
using ExU.Input;
using ExU.Science;

namespace ExU.Simulation
{
	public class Civilisation : ISimulation
	{
		private bool _isPlayersCiv = false;
		private string _name = null;
		private int _id = 0;
		private int _startPeople = 5;

		/// <summary>
		/// Shared by all instances, so civilisations receive IDs 0, 1, 2 and so on in the order
		/// they are created.
		/// </summary>
		private static int s_nextID = 0; 

		/// <summary>
		/// A star can appear here more than once, because ColonisePlanet adds the star without
		/// checking. IsStarVisible only tests whether the star is in the list, so duplicates do not
		/// change its answer.
		/// </summary>
		private ArrayList _visitedStars = new ArrayList( 100);
		private ArrayList _ownedPlanets = new ArrayList( 20);
		private ArrayList _techList = new ArrayList( 100);
		private ArrayList _fleetList = new ArrayList( 20);

		private BaseAI _ai = null;

		public Civilisation( string name, bool isPlayersCiv)
		{
			_id = s_nextID++;
			_isPlayersCiv = isPlayersCiv;
			_name = name;

			// A new civilisation starts knowing every technology whose Science value is 0.
			for( int i = 0; i<TechnologyManager.Instance.Count; i++)
			{
				if( TechnologyManager.Instance[i].Science == 0)
				{
					_techList.Add( TechnologyManager.Instance[i]);
				}
			}

		}

		public void NextStep()
		{
			for( int i=0; i<_fleetList.Count; i++)
			{
				Fleet fleet = (Fleet) _fleetList[i];

				// Only fleets with a destination move; parked fleets are skipped.
				if( fleet.DestStar != null)
				{
					fleet.CalcNewPosition();
					// Arrival is reported by posting a message rather than by handling it here.
					// The message handler later moves the fleet to the destination star and clears
					// its destination.
					if( fleet.TurnsToTravel == 0)
					{
						InputManager.Instance.AddGameMsg( 
							new FleetFlyToMsg( fleet, fleet.DestStar, true));
					}
				}
			}

			for( int i=0; i<_ownedPlanets.Count; i++)
			{
				((Planet)_ownedPlanets[i]).NextStep();
			}

			// The AI is told after fleets and planets have been advanced, so it sees this turn's
			// results.
			if( _ai != null)
				_ai.TurnReady();
		}

		/// <summary>
		/// Returns every planet of the star that has no owner, whichever civilisation asks. The
		/// list is empty when none are free.
		/// </summary>
		public ArrayList GetColonizablePlanets( Star star)
		{
			ArrayList planets = new ArrayList( 10);

			for( int i=0; i<star.PlanetCount; i++)
			{
				Planet planet = star.GetPlanet( i);

				if( planet.OwnedBy == null)
				{
					planets.Add( planet);
				}
			}
	
			return planets;
		}

		public bool IsStarColonized( Star star)
		{
			return star.IsColonizedFromCiv( this);
		}

		public void ColonisePlanet( Planet planet)
		{
			// The owner is set first, because the OwnedBy setter marks the star visible when the
			// owner is the player's civilisation.
			planet.OwnedBy = this;
			planet.People = StartPeople;
			_ownedPlanets.Add( planet);
			_visitedStars.Add( planet.PlanetsStar);
		}

		public bool IsStarVisible( Star star)
		{
			return _visitedStars.Contains( star);
		}

		public void AddVisitedStar( Star star)
		{
			_visitedStars.Add( star);
		}

		public void AddFleet( Fleet fleet)
		{
			_fleetList.Add( fleet);
		}

		public void RemoveFleet( Fleet fleet)
		{
			_fleetList.Remove( fleet);
		}

		/// <summary>
		/// Returns the first fleet whose 3 by 3 box contains pos, or null. The test is half-open: a
		/// fleet at (107,93) matches X from 107 to 109 and Y from 93 to 95.
		/// </summary>
		public Fleet FindFleet( Point pos)
		{
			for( int i=0; i<_fleetList.Count; i++)
			{
				Fleet fleet = (Fleet) _fleetList[i];

				if( pos.X>=fleet.Pos.X)
					if( pos.X<fleet.Pos.X+3)
						if( pos.Y>=fleet.Pos.Y)
							if( pos.Y<fleet.Pos.Y+3)
								return fleet;
			}
			return null;
		}

		//------------------------ properties ------------------------

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public int StartPeople
		{
			get
			{
				return _startPeople;
			}
		}

		public bool IsPlayersCiv
		{
			get
			{
				return _isPlayersCiv;
			}
		}

		public ArrayList KnownTechnologies
		{
			get
			{
				return _techList;
			}
		}

		public BaseAI AI
		{
			get
			{
				return _ai;
			}

			set
			{
				_ai = value;
			}
		}

		public ArrayList OwnedPlanets
		{
			get
			{
				return _ownedPlanets;
			}
		}

		public ArrayList Fleets
		{
			get
			{
				return _fleetList;
			}
		}

		public int ID
		{
			get
			{
				return _id;
			}
		}

	}
}
