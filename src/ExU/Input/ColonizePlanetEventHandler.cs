/*
 * Delegate type for handlers that receive a ColonizePlanetMsg and return nothing.
 */
namespace ExU.Input
{
	public delegate void ColonizePlanetEventHandler(ColonizePlanetMsg msg);
}
