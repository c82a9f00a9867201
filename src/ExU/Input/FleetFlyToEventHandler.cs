/*
 * Delegate type for handlers of FleetFlyToMsg, which UniverseView queues when ordering fleets.
 */
namespace ExU.Input
{
	public delegate void FleetFlyToEventHandler(FleetFlyToMsg msg);
}
