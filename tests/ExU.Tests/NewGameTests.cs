using ExU.Simulation;
using Xunit;

namespace ExU.Tests
{
	[Collection("Game")]
	public class NewGameTests
	{
		private GameFixture _game;

		public NewGameTests(GameFixture game)
		{
			_game = game;
		}

		[Fact]
		public void NewGameShowsTheUniverseWithEveryPlayerOnAHomePlanet()
		{
			_game.NewGame();

			Assert.Equal(2300, _game.UI.Year);
			Assert.Equal(4, PlayerManager.Instance.Count);
			Assert.True(_game.Human.IsPlayersCiv);
			for (int i = 0; i < PlayerManager.Instance.Count; i++)
			{
				Assert.Single(PlayerManager.Instance[i].Civ.OwnedPlanets);
			}
			Planet home = (Planet)_game.Human.OwnedPlanets[0];
			Assert.Same(_game.Human, home.OwnedBy);
			Assert.True(home.PlanetsStar.IsVisible);
		}
	}
}
