namespace ExU.Input
{
	/// <summary>
	/// Sobald fÃ¼r ein Objekt alle notwendigen Informationen zusammen sind,
	/// soll die Aufbauphase beginnen und dieser GameMessage
	/// ausgelÃ¶st werden.
	/// </summary>
	public delegate void ProductionReadyEventHandler(ProductionReadyMsg msg);
}
