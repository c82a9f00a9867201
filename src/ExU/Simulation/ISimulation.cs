/*
 * Contract for anything that advances one discrete step per NextStep call.
 */
namespace ExU.Simulation
{
	public interface ISimulation
	{
		void NextStep();
	}
}
