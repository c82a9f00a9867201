/*
 * Defines the base ship type and its colony variant: each ship records the civilisation that owns
 * it and answers capability queries, which fleets use to decide what a ship can do.
 */
namespace ExU.Ship
{
	public class SpaceShip
	{
		private Simulation.Civilisation _civ = null;
		private int _id = 0;

		public SpaceShip( Simulation.Civilisation civilisation)
		{
			_civ = civilisation;
		}


		/// <summary>
		/// The base ship can do nothing, so each capability answers false unless a subclass
		/// overrides it, as ColonyShip does for colonising.
		/// </summary>
		public virtual bool CanColonize()
		{
			return false;
		}

		public virtual bool CanFight()
		{
			return false;
		}

		public int ID
		{
			get
			{
				return _id;
			}
		}

		public Simulation.Civilisation Civilisation
		{
			get
			{
				return _civ;
			}
		}

	}

	public class ColonyShip : SpaceShip
	{
		public ColonyShip( Simulation.Civilisation civilisation) : base( civilisation)
		{
		}

		public override bool CanColonize()
		{
			return true;
		}
	}
}
