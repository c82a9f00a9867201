/*
 * Delegate type for handlers that receive a NewGameMsg and return nothing.
 */
namespace ExU.Input
{
	public delegate void NewGameEventHandler(NewGameMsg msg);
}
