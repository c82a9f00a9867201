/*
 * Holds the game's players in the order they were added, tracks the current player, and passes
 * per-step and AI calls on to each player. AddPlayer gives a BaseAI to every player that is both
 * computer-controlled and local. SetUniverse therefore only reaches those AIs if it is called
 * after the players are added.
 */
using System.Collections;
using ExU.Input;
using ExU.Simulation;
using ExU.AI;
using System.Windows.Forms;

namespace ExU
{
	public class PlayerManager : ISimulation
	{
        static PlayerManager s_instance = new PlayerManager();

        public Player CurPlayer
        {
            get 
            { 
                return _currentPlayer; 
            }

        }
        public int Count
        {
            get { return _playerList.Count; }
        }

        /// <summary>
        /// The index is the position that AddPlayer returned.
        /// </summary>
        public Player this[int index]
        {
            get { return _playerList[index] as Player; }
        }

        public static PlayerManager Instance
        {
            get { return s_instance; }
        }

        Player _currentPlayer = null;
        ArrayList _playerList = new ArrayList(8);

        public PlayerManager()
        {


        }

        public void NextStep()
        {
            for (int i=0; i<_playerList.Count; i++)
                ((Player) _playerList[i]).NextStep();
        }

        public void HandleAI()
        {
            for (int i = 0; i < _playerList.Count; i++)
            {
                Player player = (Player)_playerList[i];
                // Human players and remote computer players are skipped.
                if (player.IsComputerPlayer && player.IsLocalPlayer)
                {
                    player.HandleAI();
                }
            }
        }

        public int AddPlayer(Player player, bool isCurPlayer)
        {
            // ArrayList.Add returns the new element's index, which becomes the id; a later call
            // with isCurPlayer true replaces the current player.
            int id = _playerList.Add(player);
            if (isCurPlayer)
            {
                _currentPlayer = player;
            }
            if (player.IsComputerPlayer && player.IsLocalPlayer)
            {
                player.Civ.AI = new BaseAI(player.Civ);
            }
            return id;
        }

        public void RemoveAllPlayers()
        {
            _playerList.Clear();
            _currentPlayer = null;
        }

        public void SetUniverse(Universe universe)
        {
            for (int i = 0; i < _playerList.Count; i++)
            {
                if (((Player)_playerList[i]).Civ.AI != null)
                    ((Player)_playerList[i]).Civ.AI.SetUniverse(universe);
            }
        }

        /// <summary>
        /// Sets one bit for each local player, at the position of its civ ID: local civs 0 and 2
        /// give 1 | 4 = 5. An empty list gives 0.
        /// </summary>
        public int GetLocalPlayerMask()
        {
            int mask = 0;
            for (int i=0; i<_playerList.Count; i++)
            {
                Player player = _playerList[i] as Player;

                if (player.IsLocalPlayer)
                {
                    mask = mask | (1 << player.Civ.ID);
                }
            }
            return mask;
        }

    }
}
