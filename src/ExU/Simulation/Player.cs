/*
 * Ties a named player to a civilisation and records whether the player is a computer or a local
 * player. Each turn is passed on to the civilisation, and AI handling goes to the civilisation's
 * AI object.
 */
using ExU.AI;

namespace ExU.Simulation
{
	public class Player : ISimulation
	{
		private string _name = null;
		private Civilisation _civ = null;
		private bool _isComputerPlayer = false;
		private bool _isLocalPlayer = false;

		public Player( string name, Civilisation civ, bool isComputerPlayer, bool isLocalPlayer)
		{
			_name = name;
			_civ = civ;
			_isComputerPlayer = isComputerPlayer;
			_isLocalPlayer = isLocalPlayer;
		}

		public void NextStep()
		{
			_civ.NextStep();
		}

		/// <summary>
		/// The civilisation's AI must be set first. Civilisation starts with no AI, and this call
		/// does not check for one.
		/// </summary>
		public void HandleAI()
		{
			_civ.AI.HandleAI();
		}

		//-------------------------------------------------------------

		public string Name
		{
			get
			{
				return _name;
			}
		}

		public Civilisation Civ
		{
			get
			{
				return _civ;
			}
		}

		public bool IsLocalPlayer
		{
			get
			{
				return _isLocalPlayer;
			}
		}


		public bool IsComputerPlayer
		{
			get
			{
				return _isComputerPlayer;
			}
		}
	}
}
