/*
 * Each test runs on a new game and plays it the way a player would. It posts the messages that the
 * buttons, the mouse and the views post, then waits until the shared window shows the result. The
 * helpers build on each other. OpenHomePlanet goes from the universe to the home planet, and
 * BuildColonyShip uses it and then comes back to the universe view. FreeUnexploredStar picks a
 * target for SendFleet, which clicks the fleet and then that star. Every message is handled on the
 * game thread, so each step waits on a visible state before the next one is posted.
 */
using System.Collections;
using System.Drawing;
using ExU.Input;
using ExU.Ship;
using ExU.Simulation;
using Xunit;

namespace ExU.Tests
{
	/// <summary>
	/// The jobs a player does, each in a new game, through the messages that the buttons, the
	/// mouse and the views post.
	/// </summary>
	[Collection("Game")]
	public class GameJobTests
	{
		private GameFixture _game;

		/// <summary>
		/// xUnit makes a new instance of this class for each test, so each test starts from a fresh
		/// game, while all tests share the one running window.
		/// </summary>
		public GameJobTests(GameFixture game)
		{
			_game = game;
			game.NewGame();
		}

		/// <summary>
		/// Where StarView puts its first colony ship and its planets.
		/// </summary>
		private static readonly Point ColonyShipSpot = new Point(310, 535);

		/// <summary>
		/// Index 0 gives (200, 300) and index 2 gives (360, 300), so planets are 80 pixels apart on
		/// one row.
		/// </summary>
		private static Point PlanetSpot(int index)
		{
			return new Point(200 + 80 * index, 300);
		}

		private void OpenHomePlanet()
		{
			// The star view comes first, so that a cancel from the planet view has a star to
			// return to.
			Planet home = _game.HomePlanet;
			_game.ShowView(new StarViewMsg(null, home.PlanetsStar), GameStateEnums.Star, home.PlanetsStar.StarName);
			_game.ShowView(new PlanetViewMsg(null, home), GameStateEnums.Planet, home.Name);
		}

		/// <summary>
		/// Builds a colony ship on the home planet and goes back to the universe view.
		/// </summary>
		private Fleet BuildColonyShip()
		{
			OpenHomePlanet();
			// The queue message is handled on the game thread, so the item is queued before the
			// first turn is run.
			GameFixture.Post(new AddToBuildQueueMsg(UniverseRuleTests.Tech("Colony Ship")));
			// The loop stops at the first fleet, or after 10 turns, in which case Assert.Single
			// below fails on the empty list.
			for (int turn = 0; turn < 10 && _game.Human.Fleets.Count == 0; turn++)
				_game.Turn();
			// Two cancels go back from planet to star to universe, and each is waited on, so later
			// clicks land on the universe map.
			_game.ShowView(new CancelMsg(), GameStateEnums.Star, _game.HomePlanet.PlanetsStar.StarName);
			_game.ShowView(new CancelMsg(), GameStateEnums.Universe, _game.Window.Text);
			return (Fleet)Assert.Single(_game.Human.Fleets);
		}

		/// <summary>
		/// An unexplored star with a free planet that a click on its centre finds.
		/// </summary>
		private Star FreeUnexploredStar()
		{
			Universe universe = _game.Universe;
			for (int i = 0; i < universe.GetStarCount(); i++)
			{
				Star star = universe.GetStar(i);
				// The star must be unexplored, must be the star a click on its centre finds, must
				// have no human fleet there that a click would take instead, and must have a
				// planet the human can colonise.
				if (!star.IsVisible && universe.FindStar(star.Pos) == star && _game.Human.FindFleet(star.Pos) == null
					&& _game.Human.GetColonizablePlanets(star).Count > 0)
					return star;
			}
			// Assert.Fail throws, so the return below never runs.
			Assert.Fail("no free unexplored star");
			return null;
		}

		/// <summary>
		/// Clicks the fleet's box and then the star on the map.
		/// </summary>
		private void SendFleet(Fleet fleet, Star star)
		{
			// The first click selects the fleet and the second sets its destination, which is read
			// back only after the game thread has handled both clicks.
			GameFixture.WaitForDrawing();
			GameFixture.Click(fleet.Pos);
			GameFixture.Click(star.Pos);
			GameFixture.WaitUntil(() => fleet.DestStar == star);
		}

		[Fact]
		public void NewGameShowsTheUniverseWithEveryPlayerOnAHomePlanet()
		{
			// One human and three computer players make four, and the star count is allowed to
			// vary around the 20 asked for.
			Assert.Equal(2300, _game.UI.Year);
			Assert.Equal(4, PlayerManager.Instance.Count);
			for (int i = 0; i < PlayerManager.Instance.Count; i++)
			{
				Assert.Single(PlayerManager.Instance[i].Civ.OwnedPlanets);
			}
			Assert.True(_game.Human.IsPlayersCiv);
			Assert.Same(_game.Human, _game.HomePlanet.OwnedBy);
			Assert.True(_game.HomePlanet.PlanetsStar.IsVisible);
			Assert.InRange(_game.Universe.GetStarCount(), 15, 25);
		}

		[Fact]
		public void NewGameDuringAGameLeavesNothingOfTheOldOne()
		{
			ArrayList oldCivs = new ArrayList();
			for (int i = 0; i < PlayerManager.Instance.Count; i++)
				oldCivs.Add(PlayerManager.Instance[i].Civ);

			_game.NewGame();

			Assert.Equal(4, PlayerManager.Instance.Count);
			for (int i = 0; i < PlayerManager.Instance.Count; i++)
				Assert.False(oldCivs.Contains(PlayerManager.Instance[i].Civ));
			// One handler each shows that the views of the dropped game no longer listen to these
			// events.
			Assert.Equal(1, GameFixture.Subscribers("MouseClickEvent"));
			Assert.Equal(1, GameFixture.Subscribers("FleetFlyToEvent"));
			Assert.Equal(1, GameFixture.Subscribers("ColonizePlanetEvent"));
			// A turn can still run, so no ready civilisation of the old game is left counting.
			_game.Turn();
			Assert.Equal(2301, _game.UI.Year);
		}

		[Fact]
		public void TurnAdvancesTheYear()
		{
			_game.Turn();
			Assert.Equal(2301, _game.UI.Year);
		}

		[Fact]
		public void ClickOnAStarOpensItsSystem()
		{
			Point pos = _game.HomePlanet.PlanetsStar.Pos;
			Star clicked = _game.Universe.FindStar(pos);

			GameFixture.Click(pos);

			GameFixture.WaitUntil(() => _game.UI.State == GameStateEnums.Star && _game.UI.HeadLabelText == clicked.StarName);
		}

		[Fact]
		public void ClickOnAnOwnPlanetOpensThePlanetView()
		{
			Planet home = _game.HomePlanet;
			_game.ShowView(new StarViewMsg(null, home.PlanetsStar), GameStateEnums.Star, home.PlanetsStar.StarName);
			GameFixture.WaitForDrawing();

			// The test expects the home planet to be drawn at the first planet spot of its star.
			GameFixture.Click(PlanetSpot(0));

			GameFixture.WaitUntil(() => _game.UI.State == GameStateEnums.Planet && _game.UI.HeadLabelText == home.Name);
			Assert.Same(home, _game.UI.Planet);
		}

		[Fact]
		public void QueuedTechsAreBuiltTurnsLater()
		{
			Planet home = _game.HomePlanet;
			OpenHomePlanet();

			GameFixture.Post(new AddToBuildQueueMsg(UniverseRuleTests.Tech("Factory")));
			GameFixture.Post(new AddToBuildQueueMsg(UniverseRuleTests.Tech("Colony Ship")));
			// Both items must be in the queue before any turn runs, or the order of production
			// would depend on timing.
			GameFixture.WaitUntil(() => home.GetProductionQueueItems().Length == 2);
			for (int turn = 0; turn < 20 && _game.Human.Fleets.Count == 0; turn++)
				_game.Turn();

			// The factory is built once and then leaves the build list.
			Assert.Equal(new object[] { UniverseRuleTests.Tech("Factory") }, home.Buidings.ToArray());
			Assert.False(home.BuildList().Contains(UniverseRuleTests.Tech("Factory")));
			// The colony ship is not a building, and it appears as a fleet at the home star.
			Fleet fleet = (Fleet)Assert.Single(home.PlanetsStar.GetFleets(_game.Human));
			Assert.True(fleet[0].CanColonize());
			// The head label keeps the announcement of the last item the human finished.
			Assert.Equal("Colony Ship built on " + home.Name, _game.UI.HeadLabelText);
		}

		[Fact]
		public void FleetFliesFourTurnsAndOpensTheStarOnArrival()
		{
			Fleet fleet = BuildColonyShip();
			Star star = FreeUnexploredStar();

			SendFleet(fleet, star);
			// After three turns the fleet is still on its way, and the view has not changed.
			for (int turn = 0; turn < 3; turn++)
				_game.Turn();
			Assert.True(fleet.IsFlying);
			Assert.Equal(GameStateEnums.Universe, _game.UI.State);

			_game.Turn();
			// The arrival on the fourth turn switches the view to the reached star.
			GameFixture.WaitUntil(() => _game.UI.State == GameStateEnums.Star && _game.UI.HeadLabelText == star.StarName);
			Assert.Same(star, fleet.HomeStar);
			Assert.True(star.IsVisible);
		}

		[Fact]
		public void ColonyShipColonisesAFreePlanet()
		{
			Fleet fleet = BuildColonyShip();
			Star star = FreeUnexploredStar();
			SendFleet(fleet, star);
			for (int turn = 0; turn < 4; turn++)
				_game.Turn();
			GameFixture.WaitUntil(() => _game.UI.State == GameStateEnums.Star && _game.UI.HeadLabelText == star.StarName);
			Planet planet = (Planet)_game.Human.GetColonizablePlanets(star)[0];
			int index = 0;
			// The planet's place among its star's planets decides where it is drawn and so where
			// to click.
			while (star.GetPlanet(index) != planet)
				index++;
			GameFixture.WaitForDrawing();

			// Clicking the colony ship and then the planet colonises it, and the view opens that
			// planet.
			GameFixture.Click(ColonyShipSpot);
			GameFixture.Click(PlanetSpot(index));

			GameFixture.WaitUntil(() => _game.UI.State == GameStateEnums.Planet && _game.UI.HeadLabelText == planet.Name);
			Assert.Same(_game.Human, planet.OwnedBy);
			Assert.Equal(2, _game.Human.OwnedPlanets.Count);
			// The ship is used up, so its fleet is gone from the civilisation and from the star.
			Assert.Empty(_game.Human.Fleets);
			Assert.Empty(star.GetFleets(_game.Human));
		}

		[Fact]
		public void EscapeGoesBackOneView()
		{
			OpenHomePlanet();

			_game.ShowView(new CancelMsg(), GameStateEnums.Star, _game.HomePlanet.PlanetsStar.StarName);
			_game.ShowView(new CancelMsg(), GameStateEnums.Universe, _game.Window.Text);
		}

		[Fact]
		public void ComputerPlayersBuildAndColonise()
		{
			bool colonised = false;
			// The player at index 0 is the human, because that player is added first, so only the
			// computer players are checked, for at most 60 turns.
			for (int turn = 0; turn < 60 && !colonised; turn++)
			{
				_game.Turn();
				for (int i = 1; i < PlayerManager.Instance.Count; i++)
					colonised |= PlayerManager.Instance[i].Civ.OwnedPlanets.Count > 1;
			}

			Assert.True(colonised);
			for (int i = 1; i < PlayerManager.Instance.Count; i++)
				Assert.False(((Planet)PlayerManager.Instance[i].Civ.OwnedPlanets[0]).IsProductionQueueEmpty);
			// The computer players' actions never change the human's view.
			Assert.Equal(GameStateEnums.Universe, _game.UI.State);
		}
	}
}
