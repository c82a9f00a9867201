namespace ExU.Input
{
	/// <summary>
	/// Sobald für ein Objekt alle notwendigen Informationen zusammen sind,
	/// soll die Aufbauphase beginnen und dieser GameMessage
	/// ausgelöst werden.
	/// </summary>
	public delegate void ProductionReadyEventHandler(ProductionReadyMsg msg);
}
