namespace ExU.Simulation
{
	/// <summary>
	/// Specifies how big the universe is and how many
	/// stars should be simulated...
	/// </summary>
	public enum UniverseType
	{
		Young = 0,
		Medium,
		Old
	}
}
