/*
 * Tests of star generation, planet counts, name generation, technology XML reading and sprite file
 * loading, run against the shared game fixture. Some tests build universes, stars and tech items
 * directly. Others read the game's loaded singletons: the technology list, the sprite cache and
 * the name generator.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using ExU.Science;
using ExU.Simulation;
using ExUAnimation;
using Xunit;

namespace ExU.Tests
{
	/// <summary>
	/// Stars take their surfaces from the running program's caches, and random draws wait until
	/// the game thread is idle.
	/// </summary>
	[Collection("Game")]
	public class UniverseRuleTests
	{
		public UniverseRuleTests(GameFixture game)
		{
			// xUnit creates a new class instance for every test, so this wait runs before each
			// test.
			game.WaitForComputerPlayers();
		}

		/// <summary>
		/// The universe's own message handler is disconnected at once, so that the game's
		/// universe alone takes the messages.
		/// </summary>
		internal static Universe MakeUniverse(int blue, int orange, int red, int green, int yellow)
		{
			// The five percentages set the bands used to pick each star's type.
			UniversumTypeInfo info = new UniversumTypeInfo();
			info.StarCount = 40;
			info.PersentBlueStars = blue;
			info.PersentOrangeStars = orange;
			info.PersentRedStars = red;
			info.PersentGreenStars = green;
			info.PersentYellowStars = yellow;
			Universe universe = new Universe(info);
			universe.Disconnect();
			return universe;
		}

		private static void AssertAllStars(Universe universe, params StarType[] types)
		{
			// The universe is asked for 40 stars, but the check allows anywhere from 30 to 50.
			Assert.InRange(universe.GetStarCount(), 30, 50);
			for (int i = 0; i < universe.GetStarCount(); i++)
			{
				// Only membership in the allowed types is checked, not how the stars are split
				// between them.
				Assert.Contains(universe.GetStar(i).Type, types);
			}
		}

		[Fact]
		public void StarTypesFollowThePercentBands()
		{
			AssertAllStars(MakeUniverse(0, 0, 0, 100, 0), StarType.GreenStar);
			// A 50/50 split may yield blue, orange or both, and either outcome passes.
			AssertAllStars(MakeUniverse(50, 50, 0, 0, 0), StarType.BlueStar, StarType.OrangeStar);
			AssertAllStars(MakeUniverse(0, 0, 100, 0, 0), StarType.RedStar);
			// Rolls outside every band become yellow stars.
			AssertAllStars(MakeUniverse(0, 0, 0, 0, 0), StarType.YellowStar);
		}

		[Fact]
		public void PlanetCountsAreNeverNegative()
		{
			bool sawEmptyStar = false;
			// With 200 stars, the test also fails if no star ever gets zero planets.
			for (int i = 0; i < 200; i++)
			{
				Star star = new Star(StarType.GreenStar);
				Assert.True(star.PlanetCount >= 0);
				sawEmptyStar |= star.PlanetCount == 0;
			}
			Assert.True(sawEmptyStar);
		}

		[Fact]
		public void NamesMixVowelsAndConsonants()
		{
			for (int i = 0; i < 100; i++)
			{
				string name = NameGen.Instance().GetName(10);
				// Asking for 10 letters may return 4 to 10 uppercase letters.
				Assert.Matches("^[A-Z]{4,10}$", name);
				int vowels = 0;
				foreach (char c in name)
					if ("AEIOU".IndexOf(c) >= 0)
						vowels++;
				// For a 10-letter name, 2.5 to 5.5 means 3 to 5 vowels.
				Assert.InRange((double)vowels / name.Length, 0.25, 0.55);
			}

			// The one-letter request runs on a task with a five-second limit, so a hang fails the
			// test instead of stalling the run.
			Task<string> letter = Task.Run(() => NameGen.Instance().GetName(1));
			Assert.True(letter.Wait(5000), "a one-letter name never came");
			Assert.Matches("^[A-Z]$", letter.Result);
		}

		internal static TechItem ReadTechItem(string xml)
		{
			XmlTextReader reader = new XmlTextReader(new StringReader(xml));
			// Moves the reader onto the TechItem start element before the item reads its children.
			reader.Read();
			TechItem item = new TechItem();
			item.ReadTechItem(reader);
			return item;
		}

		[Fact]
		public void TechItemsReadTheirFieldsAndCombinedCategories()
		{
			// The pipe-separated category text must parse into the combined flags.
			TechItem item = ReadTechItem("<TechItem><Name>Factory</Name><Kategorie>CanBeBuild|ProductionModificator</Kategorie>"
				+ "<Value>20</Value><Production>5</Production><Science>3</Science></TechItem>");
			Assert.Equal("Factory", item.Name);
			Assert.Equal(TechKategorie.CanBeBuild | TechKategorie.ProductionModificator, item.Kategorie);
			Assert.Equal(20, item.Value);
			Assert.Equal(5, item.Production);
			Assert.Equal(3, item.Science);

			Assert.Equal(TechKategorie.None, ReadTechItem("<TechItem><Name>X</Name><Kategorie></Kategorie></TechItem>").Kategorie);
		}

		/// <summary>
		/// A technology the game has loaded.
		/// </summary>
		internal static TechItem Tech(string name)
		{
			// Exact-name linear search returns null when nothing matches, so a missing technology
			// makes the caller throw NullReferenceException.
			for (int i = 0; i < TechnologyManager.Instance.Count; i++)
				if (TechnologyManager.Instance[i].Name == name)
					return TechnologyManager.Instance[i];
			return null;
		}

		[Fact]
		public void TheGameLoadsAColonyShipThatCanBeBuilt()
		{
			Assert.Equal(TechKategorie.IsShip | TechKategorie.CanBeBuild, Tech("Colony Ship").Kategorie);
		}

		[Fact]
		public void SpriteFilesThatCannotBeLoadedFailTheLoad()
		{
			string file = Path.GetTempFileName();
			try
			{
				// Unclosed elements must make the load throw XmlException.
				File.WriteAllText(file, "<sprites><surface id=\"90\" fileName=\"colonyship.bmp\">");
				Assert.Throws<XmlException>(() => SpriteCache.Cache.CreateSpritesFromFile(file));

				// This XML is well formed but names a missing bitmap, and any exception except
				// NullReferenceException passes.
				File.WriteAllText(file, "<sprites><surface id=\"91\" fileName=\"missing.bmp\"></surface></sprites>");
				Exception missing = Record.Exception(() => SpriteCache.Cache.CreateSpritesFromFile(file));
				Assert.NotNull(missing);
				Assert.IsNotType<NullReferenceException>(missing);
			}
			finally
			{
				// Runs even when an assertion fails, so the temporary file is always removed.
				File.Delete(file);
			}
		}
	}
}
