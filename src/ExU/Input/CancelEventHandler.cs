/*
 * Delegate type for handlers that take no arguments and return nothing.
 */
namespace ExU.Input
{
	public delegate void CancelEventHandler();
}
