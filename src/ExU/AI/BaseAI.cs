/*
 * Drives a computer-controlled civilisation once per turn: each planet with an empty production
 * queue gets a randomly chosen buildable item, and each idle fleet either colonizes a planet at
 * its current star or heads for the first star from GetNearStars that its civilisation cannot yet
 * see. Decisions are not applied here; they are queued as messages on InputManager and take effect
 * when its FireEvents runs. The _isTurnReady latch makes HandleAI act only once until TurnReady
 * clears it. SetUniverse must be called before HandleAI reaches an idle fleet that cannot
 * colonize, because TravelToStar reads the universe.
 */
using System;
using System.Collections;
using Microsoft.DirectX.DirectDraw;
using ExU.Simulation;
using ExU.Graphic;
using ExU.Ship;
using ExU.Science;
using ExU.Input;
using ExUAnimation;

namespace ExU.AI
{
	/// <summary>
	/// the brain of the computer playe 
	/// </summary>
	public class BaseAI
	{
		private Civilisation _civ = null;
		private Universe _universe = null;
		/// <summary>
		/// Set once this civilisation's orders for the current turn are queued and cleared only by
		/// TurnReady, so repeated HandleAI calls in between do nothing.
		/// </summary>
		private bool _isTurnReady = false;
		
		public BaseAI( Civilisation civ)
		{
            _civ = civ;
		}

		public void HandleAI()
		{
			if( _isTurnReady == false)
			{
                HandlePlanets();
                HandleFleets();

				_isTurnReady = true;
				// The turn-ready message is queued after the planet and fleet orders, so the FIFO
				// queue delivers it behind them.
				InputManager.Instance.AddGameMsg( new TurnReadyMsg( _civ));
			}
		}

		public void TurnReady()
		{
			_isTurnReady = false;
		}

        public void SetUniverse( Universe universe)
        {
            _universe = universe;
        }

        private void HandlePlanets()
        {
            ArrayList list = _civ.OwnedPlanets;
            for( int i=0; i < list.Count; i++)
            {
                Planet planet = list[i] as Planet;
                if( planet.IsProductionQueueEmpty == true)
                {
                    ArrayList buildList = planet.BuildList();
                    // Next(Count) returns an index from 0 to Count-1, e.g. 0 to 4 for five items;
                    // the build list must not be empty, since Next(0) gives 0 and indexing an
                    // empty list throws.
                    TechItem item = buildList[ExURandom.rand.Next( buildList.Count)] as TechItem;
                    planet.AddToProductionQueue( item);
                }
            }
        }

        private void HandleFleets()
        {
            ArrayList fleetList = _civ.Fleets;
            for( int i=0; i < fleetList.Count; i++)
            {
                Fleet fleet = fleetList[i] as Fleet;
                if( fleet.IsFlying == false)
                {
                    // A fleet that queued a colonize order this turn does not also move.
                    if( Colonize( fleet) == false)
                    {
                        //Sonst in ein neues System fliegen
                        TravelToStar( fleet);                        
                    }                    
                }
            }
        }

        private bool Colonize( Fleet fleet)
        {
            SpaceShip ship = null;
            int shipIndex = fleet.CanColonize();
            if( shipIndex >= 0)
            {
                ship = fleet[shipIndex];
            }
            else
            {
                return false;
            }

            // No colonizing when the home star already counts as colonized by the fleet's
            // civilisation, even if a ship qualifies.
            if( fleet.HomeStar.IsColonizedFromCiv( fleet.Civilisation) == true)                            
                return false;
            
            ArrayList planetList  = _civ.GetColonizablePlanets( fleet.HomeStar);
            if( planetList.Count > 0)
            {
                // Only the first colonizable planet in the list is targeted, and true means the
                // request was queued, not that colonization succeeded.
                Planet planet = planetList[0] as Planet;
                InputManager.Instance.AddGameMsg( new ColonizePlanetMsg( ship, planet));
                return true;
            }
            
            return false;
        }

        private void TravelToStar( Fleet fleet)
        {
            ArrayList starList = _universe.GetNearStars( fleet.HomeStar, 60);
            if( starList == null)
            {
                return;
            }

            Star star = null;
            for( int i=0; i < starList.Count; i++)
            {
                star = starList[i] as Star;
                if( _civ.IsStarVisible( star) == false)
                {
                    //Da jetzt alle näheren zum HomeSystem sichtbar bin wird  
                    //es jetzt angeflogen
                    break;
                }
                // Reset after each visible star so that, when every listed star is visible, star
                // ends up null and no flight is ordered.
                star = null;
            }


            if( star != null)
            {
                InputManager.Instance.AddGameMsg( new FleetFlyToMsg( fleet, star, false));
                return;
            }
        }
	}
}
