/*
 * Delegate type for handlers that receive a TurnReadyMsg and return nothing.
 */
namespace ExU.Input
{
	public delegate void TurnReadyEventHandler(TurnReadyMsg msg);
}
