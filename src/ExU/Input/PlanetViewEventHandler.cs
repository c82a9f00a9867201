/*
 * Delegate type for handlers that receive a PlanetViewMsg and return nothing.
 */
namespace ExU.Input
{
	public delegate void PlanetViewEventHandler(PlanetViewMsg msg);
}
