/*
 * Lists the game states, from None through intro, universe, star, planet and combat.
 */
namespace ExU
{
	public enum GameStateEnums
	{
		None,
		Intro,
		Universe,
		Star,
		Planet,
		Combat
	}
}
