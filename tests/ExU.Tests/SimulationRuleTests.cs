/*
 * Checks the rules of turns, production, fleets, growth, input filtering and the computer players
 * on stars, planets and civilisations that the tests make themselves. Most tests call NextStep or
 * HandleAI directly and read the state straight away. Where an action posts a message, the running
 * game's handlers apply it on the game thread, so the test waits for the result. All tests share
 * the running game and the one random generator.
 */
using System.Collections;
using System.Drawing;
using ExU.AI;
using ExU.Input;
using ExU.Science;
using ExU.Ship;
using ExU.Simulation;
using Xunit;

namespace ExU.Tests
{
	/// <summary>
	/// The rules that turns, production, fleets and the computer players rest on, on objects of
	/// the tests' own. Messages they post go to the running game's handlers.
	/// </summary>
	[Collection("Game")]
	public class SimulationRuleTests
	{
		private GameFixture _game;

		public SimulationRuleTests(GameFixture game)
		{
			_game = game;
			// The game thread must have stopped drawing random numbers before these tests draw
			// their own from the same generator.
			game.WaitForComputerPlayers();
		}

		/// <summary>
		/// The planet count of a new star is random, so stars are made until one has enough; a
		/// count of 0 takes the first one made.
		/// </summary>
		private static Star StarWithPlanets(int count)
		{
			Star star;
			do
			{
				star = new Star(StarType.YellowStar);
			}
			while (star.PlanetCount < count);
			return star;
		}

		/// <summary>
		/// A planet of a new computer civilisation, at the population cap, so it neither grows
		/// nor draws random numbers.
		/// </summary>
		private static Planet FullPlanet(Civilisation civ)
		{
			Planet planet = StarWithPlanets(1).GetPlanet(0);
			civ.ColonisePlanet(planet);
			// 10 people is the cap that PeopleGrowUpToTheCap reaches.
			planet.People = 10;
			return planet;
		}

		[Fact]
		public void ItemsFinishWhenTheirPointsSufficeWithModifierAndNoSurplusCarried()
		{
			Planet planet = FullPlanet(new Civilisation("Test", false));
			// Both items are read from the same XML form as the technology file, and the factory's
			// Value feeds the production modifier.
			TechItem factory = UniverseRuleTests.ReadTechItem("<TechItem><Name>Big Factory</Name>"
				+ "<Kategorie>CanBeBuild|ProductionModificator</Kategorie><Value>100</Value><Production>4</Production></TechItem>");
			TechItem dome = UniverseRuleTests.ReadTechItem("<TechItem><Name>Dome</Name>"
				+ "<Kategorie>CanBeBuild</Kategorie><Production>6</Production></TechItem>");
			planet.AddToProductionQueue(factory);
			planet.AddToProductionQueue(dome);

			// 10 people give 3 points: 4 points are reached on the second turn, leaving 2 over.
			planet.NextStep();
			Assert.Empty(planet.Buidings);
			planet.NextStep();
			Assert.Equal(new object[] { factory }, planet.Buidings.ToArray());

			// The factory doubles that to 6 points, and the dome starts from nothing.
			planet.NextStep();
			Assert.Single(planet.Buidings);
			planet.NextStep();
			Assert.Equal(new object[] { factory, dome }, planet.Buidings.ToArray());
			// With both items finished, nothing is left in the queue.
			Assert.True(planet.IsProductionQueueEmpty);
		}

		[Fact]
		public void AColonyShipWaitsAtTheStarAndStaysBuildable()
		{
			Civilisation civ = new Civilisation("Test", false);
			Planet planet = FullPlanet(civ);
			TechItem colonyShip = UniverseRuleTests.Tech("Colony Ship");
			planet.AddToProductionQueue(colonyShip);

			planet.NextStep();
			planet.NextStep();

			// Two steps at 3 points finish the colony ship, which turns into a fleet at the
			// planet's star instead of a building.
			Fleet fleet = (Fleet)Assert.Single(planet.PlanetsStar.GetFleets(civ));
			Assert.True(fleet[0].CanColonize());
			Assert.Same(fleet, Assert.Single(civ.Fleets));
			Assert.Empty(planet.Buidings);
			// Unlike the factory, the colony ship stays in the build list and can be built again.
			Assert.Contains(colonyShip, planet.BuildList().ToArray());
		}

		[Fact]
		public void PeopleGrowUpToTheCap()
		{
			Civilisation civ = new Civilisation("Test", false);
			Planet planet = StarWithPlanets(1).GetPlanet(0);
			civ.ColonisePlanet(planet);

			int people = planet.People;
			for (int turn = 0; turn < 100; turn++)
			{
				planet.NextStep();
				// In each turn the population grows by at most one and never falls.
				Assert.InRange(planet.People, people, people + 1);
				people = planet.People;
			}
			Assert.Equal(10, people);
		}

		[Fact]
		public void FleetStepsEachTurnAndArrivesOnTheFourth()
		{
			Civilisation civ = new Civilisation("Test", false);
			Star home = StarWithPlanets(0), star = StarWithPlanets(0);
			home.AddShip(new ColonyShip(civ));
			Fleet fleet = (Fleet)civ.Fleets[0];
			Point start = fleet.Pos;
			fleet.DestStar = star;
			// The fleet is given its destination and travel time directly, without going through a
			// message.
			fleet.TurnsToTravel = 4;

			for (int turn = 0; turn < 3; turn++)
			{
				civ.NextStep();
				Assert.True(fleet.IsFlying);
			}
			civ.NextStep();

			// Each step covers a quarter of the distance, rounded down. For a distance of 10 the
			// step is 2, so the fleet ends at start.X + 8.
			Assert.Equal(start.X + 4 * ((star.Pos.X - home.Pos.X) / 4), fleet.Pos.X);
			Assert.Equal(start.Y + 4 * ((star.Pos.Y - home.Pos.Y) / 4), fleet.Pos.Y);
			// The change of home star is applied by the game thread, so it is waited for.
			GameFixture.WaitUntil(() => fleet.HomeStar == star);
			Assert.Null(fleet.DestStar);
			Assert.Empty(home.GetFleets(civ));
			Assert.Same(fleet, Assert.Single(star.GetFleets(civ)));
			Assert.True(civ.IsStarVisible(star));
			Assert.True(star.IsVisible);
		}

		[Fact]
		public void AUsedUpShipLeavesItsFleetAndAnEmptyFleetIsDestroyed()
		{
			Civilisation civ = new Civilisation("Test", false);
			Star star = StarWithPlanets(0);
			SpaceShip first = new ColonyShip(civ), second = new ColonyShip(civ);
			star.AddShip(first);
			star.AddShip(second);
			Fleet fleet = (Fleet)Assert.Single(civ.Fleets);
			Assert.Equal(2, fleet.Count);

			star.RemoveShip(first);
			// The ship left over moves up to the first place, and the fleet stays while it has a
			// ship.
			Assert.Same(second, fleet[0]);
			Assert.Single(civ.Fleets);

			star.RemoveShip(second);
			Assert.Empty(civ.Fleets);
			Assert.Empty(star.GetFleets(civ));
		}

		[Fact]
		public void InputManagerDropsOtherPlayersLocalMessages()
		{
			// A separate InputManager keeps these messages away from the running game.
			InputManager input = new InputManager();
			Civilisation human = new Civilisation("Human", true), other = new Civilisation("Other", false);
			input.SetPlayerInfo(human, 1);
			ArrayList fired = new ArrayList();
			input.StarViewEvent += msg => fired.Add(msg);
			input.TurnReadyEvent += msg => fired.Add(msg);
			GameMsg own = new StarViewMsg(null, null), othersView = new StarViewMsg(other, null), othersTurn = new TurnReadyMsg(other);

			input.AddGameMsg(own);
			input.AddGameMsg(othersView);
			input.AddGameMsg(othersTurn);
			input.FireEvents();

			// A message with no civilisation is filled in with the local player's civilisation.
			// The other civilisation's view message is dropped, but its turn message passes.
			Assert.Equal(new object[] { own, othersTurn }, fired.ToArray());
			Assert.Same(human, own.Civ);

			// Turn pressed before any game has started
			InputManager noGame = new InputManager();
			noGame.TurnReadyEvent += msg => fired.Add(msg);
			noGame.AddGameMsg(new TurnReadyMsg(null));
			noGame.FireEvents();
			// Without player info the turn message fires nothing, so the count stays at 2.
			Assert.Equal(2, fired.Count);
		}

		/// <summary>
		/// The game thread takes the AI's messages while it runs here, so each call has one fleet.
		/// </summary>
		[Fact]
		public void ComputerPlayerColonisesAStarItHasNotYetColonisedAndFliesOnFromItsOwn()
		{
			Universe universe = UniverseRuleTests.MakeUniverse(0, 0, 0, 0, 100);
			Civilisation civ = new Civilisation("Test", false);
			BaseAI ai = new BaseAI(civ);
			ai.SetUniverse(universe);
			// The first two stars with planets become the home star and the target star.
			Star home = null, other = null;
			for (int i = 0; i < universe.GetStarCount(); i++)
			{
				Star star = universe.GetStar(i);
				if (star.PlanetCount == 0)
					continue;
				if (home == null)
					home = star;
				else if (other == null)
					other = star;
			}
			civ.ColonisePlanet(home.GetPlanet(0));
			other.AddShip(new ColonyShip(civ));

			ai.HandleAI();

			// The colonisation message is handled on the game thread, and the fleet is gone once
			// its one ship is used.
			GameFixture.WaitUntil(() => other.GetPlanet(0).OwnedBy == civ && civ.Fleets.Count == 0);
			Assert.False(home.GetPlanet(0).IsProductionQueueEmpty);

			home.AddShip(new ColonyShip(civ));
			Fleet fleet = (Fleet)civ.Fleets[0];
			Star unexplored = null;
			for (int i = 0; i < universe.GetStarCount() && unexplored == null; i++)
				if (universe.GetStar(i) != home && !civ.IsStarVisible(universe.GetStar(i)))
					unexplored = universe.GetStar(i);
			// TurnReady comes before the second HandleAI call, as it would between turns.
			ai.TurnReady();
			ai.HandleAI();

			// The expected target is the first star that is not the home star and that the
			// civilisation cannot see.
			GameFixture.WaitUntil(() => fleet.DestStar == unexplored);
			Assert.Equal(1, fleet.Count);
		}

		[Fact]
		public void TurnRunsOnceEveryPlayerIsReadyAndCountsEachPlayerOnce()
		{
			Civilisation remote = new Civilisation("Remote", false);
			// A fifth player that never ends a turn on its own holds the turn back until the test
			// sends its message.
			PlayerManager.Instance.AddPlayer(new Player("Remote", remote, false, false), false);
			int handled = 0;
			TurnReadyEventHandler count = msg => handled++;
			InputManager.Instance.TurnReadyEvent += count;
			int year = _game.UI.Year;
			try
			{
				GameFixture.Post(new TurnReadyMsg(null));
				GameFixture.Post(new TurnReadyMsg(null));
				// The human's two messages are both handled, but they count once, and the turn
				// waits for the remote player.
				GameFixture.WaitUntil(() => handled == 2);
				Assert.Equal(year, _game.UI.Year);

				GameFixture.Post(new TurnReadyMsg(remote));
				GameFixture.WaitUntil(() => _game.UI.Year == year + 1);
				_game.WaitForComputerPlayers();
				GameFixture.Post(new TurnReadyMsg(remote));
				// Two human messages and one remote message make 3, the three computer players'
				// messages in the new year make 6, and the second remote message makes 7. The year
				// does not change, because the human has not ended the new turn.
				GameFixture.WaitUntil(() => handled == 7);
				Assert.Equal(year + 1, _game.UI.Year);
			}
			finally
			{
				InputManager.Instance.TurnReadyEvent -= count;
				// A new game drops the extra player for the tests that follow.
				_game.NewGame();
			}
		}
	}
}
