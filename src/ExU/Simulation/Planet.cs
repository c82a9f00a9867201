/*
 * Simulates one planet per turn: its population grows towards a cap, and it builds the items in
 * its production queue with points derived from that population. A finished item either places a
 * colony ship at the planet's star or is recorded as a building, which may raise the planet's
 * production percentage. Every finished item is announced with a message. NextStep always runs
 * growth before production, so the new population already counts towards this turn's output.
 */
using System;
using ExU.Input;
using ExU.Science;
using System.Text;
using System.Collections;

namespace ExU.Simulation
{
	public class Planet : ISimulation
	{
		private string _name;
		private Star _star;		
		private Civilisation _ownedBy;
		private int _maxPeople;
		private int _curPeople;
		/// <summary>
		/// Countdown until the next population increase. A new value is drawn when it reaches zero
		/// or less.
		/// </summary>
		private int _turnsToNextPeople = 0;

		private TechItem _curProduction = null;
		private int _timeToFinishProduction = 0;
		private int _accumulatedProduction = 0;
		/// <summary>
		/// Production percentage: 100 means unchanged output, and finished production modifier
		/// items add their Value to it.
		/// </summary>
		private int _productionModificator = 100;
		
		/// <summary>
		/// Items already finished that are not ships. Ships are never added, so they stay buildable
		/// again and again.
		/// </summary>
		ArrayList _allreadyBuild = new ArrayList( 100);
		/// <summary>
		/// The head of the queue is the item in progress. It is only dequeued when it finishes, so
		/// GetProductionQueueItems still lists it.
		/// </summary>
		Queue _productionQueue = new Queue( 10);

		public Planet( Star star, int index)
		{
			_star = star;
			// The planet's name is the star name followed by its 1-based index, so index 0 appends
			// "1".
			StringBuilder name = new StringBuilder( star.StarName);
			name.Append( index+1);
			_name = name.ToString();
			_maxPeople = 10;
			_ownedBy = null;
		}

		public void NextStep()
		{
			SimPeopleGrowth();
			SimProduction();
		}

		/// <summary>
		/// Growth stops at the cap. With a draw of 5, the countdown falls to 4 on the same turn and
		/// reaches 0 four turns later, so the population rises by one every 5 turns. A draw of 1
		/// adds a person on that same turn.
		/// </summary>
		private void SimPeopleGrowth()
		{
			if( _curPeople >= _maxPeople)
				return;
			
			// The Gaussian draw is truncated to an int and raised to at least 1, so a draw of 0 or
			// less does not stall growth.
			if( _turnsToNextPeople <= 0)
			{
				_turnsToNextPeople = (int)ExURandom.rand.NextGaussDouble( 5.0, 1.0);
				if( _turnsToNextPeople <= 0)
					_turnsToNextPeople = 1;
			}

			_turnsToNextPeople--;

			if( _turnsToNextPeople <= 0)
				_curPeople++;
		}

		private void SimProduction()
		{
			// A new item is taken from the queue only when nothing is in progress. Its progress
			// starts from zero, so any surplus from the previous item is lost.
			if( _curProduction == null && _productionQueue.Count > 0)
			{
				_curProduction = _productionQueue.Peek() as TechItem;
				_accumulatedProduction = 0;
			}

			// For example, 7 people at 100 percent give 7/3 = 2 points per turn, and 9 people at
			// 120 percent give 3*120/100 = 3. Fewer than 3 people give 0, which is raised to 1.
			int productionPerTurn = (_curPeople/3) * _productionModificator / 100;
			if( productionPerTurn <= 0)
				 productionPerTurn = 1;

			if( _curProduction != null)
			{
				// The remaining turns are computed before this turn's points are added. With
				// Production 5 and 2 points per turn, the values are (5-0)/2 = 2, then (5-2)/2 =
				// 1, then (5-4)/2 = 0, so the item finishes on the third turn with 6 points
				// accumulated.
				_timeToFinishProduction = (_curProduction.Production - _accumulatedProduction ) / productionPerTurn;

				_accumulatedProduction += productionPerTurn;

				if( _timeToFinishProduction <= 0)
				{
					_productionQueue.Dequeue();

					// The points beyond the item's cost are kept; in that example 6 - 5 leaves 1.
					_accumulatedProduction -= _curProduction.Production;
					_timeToFinishProduction = 0;
					ProductionFinished( _curProduction);
					_curProduction = null;
				}
			}
		}

		/// <summary>
		/// Only ship items named "Colony Ship" place a ship at the star, and the new ship belongs
		/// to the planet's owner. Other ship items only produce the message.
		/// </summary>
		private void ProductionFinished( TechItem techItem)
		{
			if( (techItem.Kategorie & TechKategorie.IsShip) == TechKategorie.IsShip)
			{
				if( techItem.Name == "Colony Ship")
				{
					_star.AddShip( new Ship.ColonyShip( _ownedBy));
				}
			}
			else
			{
				if( (techItem.Kategorie & TechKategorie.ProductionModificator) == TechKategorie.ProductionModificator)
				{
					// For example, a modifier with Value 20 raises 100 to 120, giving 1.2 times
					// the base output from then on.
					_productionModificator += techItem.Value;
				}

				_allreadyBuild.Add( techItem);
			}

			InputManager.Instance.AddGameMsg( new ProductionReadyMsg( this, techItem));
		}

		//------------------------------------ Properties ------------------------------------

		public Civilisation OwnedBy
		{
			get
			{
				return _ownedBy;
			}
			// The value must not be null, because IsPlayersCiv is read from it straight away.
			set
			{
				_ownedBy = value;
				if( _ownedBy.IsPlayersCiv)
				{
					_star.IsVisible = true;
				}
			}
		}

		public int People
		{
			get
			{
				return _curPeople;
			}
			set
			{
				_curPeople = value;
			}
		}

		/// <summary>
		/// Lists the owner's known technologies that are flagged CanBeBuild and have not already
		/// been built here. Items still in the queue are not excluded.
		/// </summary>
		public ArrayList BuildList()
		{
			ArrayList list = new ArrayList( 100);

			ArrayList knownTechs = _ownedBy.KnownTechnologies;

			TechItem techItem = null;

			for( int i=0; i<knownTechs.Count; i++)
			{
				techItem = (TechItem) knownTechs[i];

				if ((techItem.Kategorie & TechKategorie.CanBeBuild) == TechKategorie.CanBeBuild && 
					!_allreadyBuild.Contains( techItem))
				{
					list.Add( techItem);
				}
			}

			return list;

		}

		public object[] GetProductionQueueItems()
		{
			return _productionQueue.ToArray();
		}

		public void AddToProductionQueue( TechItem techItem)
		{
			_productionQueue.Enqueue( techItem);
		}

		/// <summary>
		/// True only when the queue is empty and nothing is in progress.
		/// </summary>
		public bool IsProductionQueueEmpty
		{
			get
			{
				return _productionQueue.Count == 0 && _curProduction == null;
			}
		}

		public ArrayList Buidings
		{
			get
			{
				return _allreadyBuild;
			}
		}

		public Star PlanetsStar
		{
			get
			{
				return _star;
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
		}


	}
}
