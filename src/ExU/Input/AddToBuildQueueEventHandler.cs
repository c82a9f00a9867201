namespace ExU.Input
{
	/// <summary>
	/// Handles the event of building something new in a queue...
	/// </summary>
	public delegate void AddToBuildQueueEventHandler(AddToBuildQueueMsg msg);
}
