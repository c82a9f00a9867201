/*
 * Mutable holder for the game state, year, header text and planet. Each property reads or writes
 * its field with no checks.
 */
namespace ExU
{
	/// <summary>
	/// Parameter für die Funktion UpdateUI des MainForms - zusammengefasst
	/// als ein Objekt.
	/// </summary>
	public class UpdateUIParams
	{
		/// <summary>
		/// Defaults are state None, year 0, no planet, and the fixed header text until set.
		/// </summary>
		private GameStateEnums _state = GameStateEnums.None;
		private int _year = 0;
		private string _headLabelText = "Explorer of the Universe";
		private ExU.Simulation.Planet _planet = null;

		public UpdateUIParams()
		{
		}

		public GameStateEnums State
		{
			get { return _state; }
			set { _state = value; }
		}

		public int Year
		{
			get { return _year; }
			set { _year = value; }
		}

		public string HeadLabelText
		{
			get { return _headLabelText; }
			set { _headLabelText = value; }
		}

		public ExU.Simulation.Planet Planet
		{
			get { return _planet; }
			set { _planet = value; }
		}

	}
}
