namespace ExU.Simulation
{
	/// <summary>
	/// Art bzw. Farbe eines Sterns.
	/// </summary>
	public enum StarType
	{
		BlueStar,
		YellowStar,			// unsere
		RedStar,			// erwachsen
		GreenStar,
		OrangeStar
	}
}
