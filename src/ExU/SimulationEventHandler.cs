/*
 * Reacts to game messages from the input manager. A fleet departing gets its destination and a
 * fixed travel time. A fleet arriving is moved from its old star to the new one. A colony ship
 * founds a colony and is then removed from its star. The handlers subscribe when Universe
 * creates this object, and keep their delegates in fields so that Disconnect can unsubscribe them.
 */
using ExU.Input;
using ExU.Simulation;
using ExUAnimation;
using ExU.Ship;

namespace ExU
{
	public class SimulationEventHandler
	{
		private InputManager _inputManager = null;
		private Universe _universe = null;
		private FleetFlyToEventHandler _fleetFlyToHandler = null;
		private ColonizePlanetEventHandler _colonizePlanetHandler = null;

		public SimulationEventHandler( Universe universe)
		{
			_universe = universe;
			_inputManager = InputManager.Instance;
			_fleetFlyToHandler = new FleetFlyToEventHandler( FleetFlyToHandler);
			_inputManager.FleetFlyToEvent += _fleetFlyToHandler;
			_colonizePlanetHandler = new ColonizePlanetEventHandler( ColonizePlanetHandler);
			_inputManager.ColonizePlanetEvent += _colonizePlanetHandler;

		}

		public void Disconnect()
		{
			_inputManager.FleetFlyToEvent -= _fleetFlyToHandler;
			_inputManager.ColonizePlanetEvent -= _colonizePlanetHandler;
		}
		
		/// <summary>
		/// A single message type is used both to start a flight and to report its end; IsArrival
		/// tells the two cases apart.
		/// </summary>
		private void FleetFlyToHandler( FleetFlyToMsg msg)
		{
			if( msg.IsArrival == true)
			{
				//this fleet has arrived at destination star
				msg.Fleet.HomeStar.RemoveFleet( msg.Fleet);
				// The fleet must be removed from its old star before this call, because AddFleet
				// overwrites HomeStar with the destination.
				msg.DestinationStar.AddFleet( msg.Fleet);
				// DestStar is cleared before TurnsToTravel is set to 0, so the setter resets the
				// steps and the fleet counts as parked from now on.
				msg.Fleet.DestStar = null;
				msg.Fleet.TurnsToTravel = 0;
					
				//is there shomething I can do for the player?
				if( msg.Fleet.CanColonize() >= 0)
				{
					// A fleet that carries a colony ship asks for the star view, so its
					// civilisation can pick a planet to colonise.
					_inputManager.AddGameMsg( new StarViewMsg( msg.Fleet.Civilisation, msg.DestinationStar));
				}
			}
			else
			{
				// The destination is set before TurnsToTravel, because the setter reads DestStar
				// and HomeStar to compute the step per turn.
				msg.Fleet.DestStar = msg.DestinationStar;
				msg.Fleet.TurnsToTravel = 4;
			}
		}

		/// <summary>
		/// The planet is colonised and the view message is posted before the colony ship is used
		/// up. Removing the ship also destroys its fleet if the fleet becomes empty.
		/// </summary>
		private void ColonizePlanetHandler( ColonizePlanetMsg msg)
		{
			msg.ColonyShip.Civilisation.ColonisePlanet( msg.Planet);

			_inputManager.AddGameMsg( new PlanetViewMsg( msg.Civ, msg.Planet));

			// The ship is looked up among the fleets at the planet's own star.
			msg.Planet.PlanetsStar.RemoveShip( msg.ColonyShip);
		}
	}
}
