/*
 * Builds the universe: a random number of stars is created from the counts and percentages in a
 * type description, and stars can then be looked up by index, by position or by nearness. The
 * universe also counts the years, picks a home planet for a civilisation and holds the current
 * star and planet selection. Creating it also sets up the handler that turns fleet and
 * colonisation messages into changes to the game state.
 */
using System.Drawing;
using System.Collections;

namespace ExU.Simulation
{
	/// <summary>
	/// Star type shares are given as whole percentages. Together they should not exceed 100, and
	/// any share left over becomes yellow stars.
	/// </summary>
	public class UniversumTypeInfo
	{
		public int PersentBlueStars = 0;
		public int PersentYellowStars = 0;
		public int PersentGreenStars = 0;
		public int PersentOrangeStars = 0;
		public int PersentRedStars = 0;
		public int StarCount = 0;
	}

	public class Universe : Document, ISimulation
	{
		private Star[] _stars = null;
		/// <summary>
		/// Turn counter, advanced by one per call to NextStep.
		/// </summary>
		private int _year = 2300;
		/// <summary>
		/// The star and planet currently selected; this class only stores them.
		/// </summary>
		private Star _currentStar = null;
		private Planet _currentPlanet = null;
		private SimulationEventHandler _simulationEventHandler = null;

		public Universe( UniversumTypeInfo typeInfo)
		{
			_simulationEventHandler = new SimulationEventHandler( this);
			// The star count is drawn from a Gaussian around StarCount with deviation 1 and
			// truncated, so a StarCount of 20 usually gives about 19 to 21 stars.
			_stars = new Star[(int)ExURandom.rand.NextGaussDouble(typeInfo.StarCount, 1)];
			for ( int i=0; i<_stars.GetLength(0); i++)
				_stars[i] = new Star( GetStarType( typeInfo));
		}

		/// <summary>
		/// Maps a roll from 0 to 99 onto consecutive bands in the order blue, orange, red, green,
		/// yellow. For example, with blue 20, orange 30 and red 10, rolls 0 to 19 give blue, 20 to
		/// 49 orange and 50 to 59 red.
		/// </summary>
		private StarType GetStarType( UniversumTypeInfo typeInfo)
		{
			int ranNo = ExURandom.rand.Next(100);
			int curOffset = 0;

			if( ranNo>= curOffset && ranNo < (curOffset+typeInfo.PersentBlueStars))
				return StarType.BlueStar;

			curOffset += typeInfo.PersentBlueStars;
			if( ranNo>= curOffset && ranNo < (curOffset+typeInfo.PersentOrangeStars))
				return StarType.OrangeStar;
			
			curOffset += typeInfo.PersentOrangeStars;
			if( ranNo>= curOffset && ranNo < (curOffset+typeInfo.PersentRedStars))
				return StarType.RedStar;
			
			curOffset += typeInfo.PersentRedStars;
			if( ranNo>= curOffset && ranNo < (curOffset+typeInfo.PersentGreenStars))
				return StarType.GreenStar;
			
			curOffset += typeInfo.PersentGreenStars;
			if( ranNo>= curOffset && ranNo < (curOffset+typeInfo.PersentYellowStars))
				return StarType.YellowStar;

			// Any roll that falls outside every band becomes a yellow star.
			return StarType.YellowStar;
		}

		/// <summary>
		/// Stops this universe's handler from taking messages, when the game is dropped.
		/// </summary>
		public void Disconnect()
		{
			_simulationEventHandler.Disconnect();
		}

		public int GetStarCount()
		{
			return _stars.GetLength( 0);
		}
			
		public Star GetStar( int index)
		{
			return _stars[index];
		}

		public void NextStep()
		{
			_year++;
		}

		public int GetDistance( Star star1, Star star2)
		{
			return GetDistance( star1.Pos, star2.Pos);
		}

		public int GetDistance( Point pos1, Point pos2)
		{
			return 50;
		}

		/// <summary>
		/// Returns null, not an empty list, when no star is within the radius, so callers must
		/// check for null.
		/// </summary>
		public ArrayList GetNearStars( Point pos, int radius)
		{
			ArrayList starsArray = null;

			for ( int i=0; i<_stars.GetLength(0); i++)
			{
				if( GetDistance( pos, _stars[i].Pos) <= radius)
				{
					if( starsArray == null)
						starsArray = new ArrayList( 20);

					starsArray.Add( _stars[i]);
				}
			}

			return starsArray;
		}
	
		/// <summary>
		/// The centre star itself is removed from the result.
		/// </summary>
		public ArrayList GetNearStars( Star star, int radius)
		{
			ArrayList starsArray = GetNearStars( star.Pos, radius);
			if( starsArray != null)
				starsArray.Remove( star);

			return starsArray;
		}

		/// <summary>
		/// Gives the civilisation the first star, in array order, whose planet 0 has no owner.
		/// Stars without planets are skipped because the inner loop does not run. If every such
		/// planet is taken, nothing happens.
		/// </summary>
		public void AssignFirstPlanet( Civilisation civ)
		{
			for ( int i=0; i<_stars.GetLength(0); i++)
			{
				for ( int j=0; j<_stars[i].PlanetCount; j++)
				{
					Planet planet = _stars[i].GetPlanet(0);
					if( planet.OwnedBy == null)
					{
						civ.ColonisePlanet( planet);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Returns the first star whose sprite hit test contains pos, or null.
		/// </summary>
		public Star FindStar( Point pos)
		{
			for ( int i=0; i<_stars.Length; i++)
				if( _stars[i].Sprite.HitTest(pos) == true)
					return _stars[i];

			return null;
		}

		//------------------------------------ Properties ------------------------------------

		public int Year
		{
			get
			{
				return _year;
			}
		}

		public Star CurrentStar
		{
			get
			{
				return _currentStar;
			}
			set
			{
				_currentStar = value;
			}
		}

		public Planet CurrentPlanet
		{
			get
			{
				return _currentPlanet;
			}
			set
			{
				_currentPlanet = value;
			}
		}


	}
}
