/*
 * Delegate type for handlers of StarViewMsg, which UniverseView queues on star clicks.
 */
namespace ExU.Input
{
	public delegate void StarViewEventHandler(StarViewMsg msg);
}
