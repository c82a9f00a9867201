/*
 * Defines the game's message types and a single queue that carries them from producers such as the
 * GUI and the AI to event handlers. Every message records the civilisation it belongs to and
 * whether it is a network message. AddGameMsg gives civ-less messages the local human player and
 * drops local-only messages of other civilisations before enqueuing. FireEvents later drains the
 * queue on the caller's thread and raises the event matching each message's concrete type. Until
 * SetPlayerInfo is called, messages created without a civilisation stay civ-less.
 */
using System.Drawing;
using Microsoft.DirectX.DirectDraw;
using ExU.Simulation;
using ExU.Science;
using ExU.Ship;

namespace ExU.Input
{
    public abstract class GameMsg
    {
        /// <summary>
        /// A const of a reference type can only be null; passing it as the civilisation lets
        /// AddGameMsg substitute the local human player.
        /// </summary>
        public const Civilisation LocalPlayer = null; //to set a local message. This is a constant

        protected Civilisation _civ;
        protected bool _isNetworkMsg;

        public GameMsg( Civilisation civ, bool isNetworkMsg)
        {
            _civ = civ;
            _isNetworkMsg = isNetworkMsg;
        } 
       
        public bool IsNetworkMsg
        {
            get
            {
                return _isNetworkMsg;
            }
        }

        /// <summary>
        /// sets the civ witch the msg belongs to only in local mode. in networkmode there must be no change
        /// in GameMsg-class tree.
        /// </summary>
        public Civilisation Civ
        {
            // AddGameMsg uses this setter to stamp civ-less messages with the local human player.
            set
            {
                _civ = value;
            }

            get
            {
                return _civ;
            }
        }
    }


    public class AddToBuildQueueMsg : GameMsg
    {
        /// <summary>
        /// Created without a civilisation and as a local message, so AddGameMsg assigns it to the
        /// local human player.
        /// </summary>
        public AddToBuildQueueMsg( ExU.Science.TechItem techItem)
            : base( null, false)
        {
            _techItem = techItem;
        }

        public TechItem Technology
        {
            get
            {
                return _techItem;
            }
        }

        TechItem _techItem;
    }

    public class CancelMsg : GameMsg
    {
        public CancelMsg( )
            : base( null, false)
        {
        }
    }

    public class ColonizePlanetMsg : GameMsg
    {
        /// <summary>
        /// Takes its civilisation from the ship's owner, so ship must not be null; being a network
        /// message with a civilisation, it passes AddGameMsg's filter whichever player owns it.
        /// </summary>
        public ColonizePlanetMsg( SpaceShip ship, Planet planet) 
            : base( ship.Civilisation, true)
        {
            _ship  = ship;
            _planet = planet;
        }
        public SpaceShip ColonyShip
        {
            get
            {
                return _ship;
            }
        }

        public Planet Planet
        {
            get
            {
                return _planet;
            }
        }

        private Planet _planet;
        private SpaceShip _ship;
    }

    public class FleetFlyToMsg : GameMsg
    {
        public FleetFlyToMsg( Fleet fleet, Star destinationStar, bool isArrival) 
            : base( fleet.Civilisation, true)
        {
            _fleet = fleet;
            _destinationStar = destinationStar;
            _isArrival = isArrival;
        }

        public Fleet Fleet
        {
            get
            {
                return _fleet;
            }
        }

        public Star DestinationStar
        {
            get
            {
                return _destinationStar;
            }
        }

        public bool IsArrival
        {
            get
            {
                return _isArrival;
            }
        }


        bool _isArrival = false;
        Star _destinationStar = null;
        Fleet _fleet = null;
    }


    /// <summary>
    /// Summary description for InputManager.
    /// </summary>
    public class InputManager
    {
        /// <summary>
        /// The synchronized wrapper serializes Enqueue and Dequeue between threads; 100 is only the
        /// initial capacity.
        /// </summary>
        System.Collections.Queue _msgQueue = System.Collections.Queue.Synchronized(new System.Collections.Queue(100)); 
        int _localPlayerBitMask = 0; //stored which bits are the local players
        Civilisation _localHumanPlayer = null;

        private static InputManager _instance = new InputManager();

        public InputManager()
        {            
        }

        public void SetPlayerInfo( Civilisation localHumanPlayer, int localPlayerBitMask)
        {
            _localHumanPlayer = localHumanPlayer;
            _localPlayerBitMask = localPlayerBitMask;
        }

        /// <summary>
        /// Order matters: the null check runs first so that a civ-less local message belongs to the
        /// local player before the ownership filter compares it. Example: a PlanetViewMsg built for
        /// another civilisation is dropped, while a TurnReadyMsg from an AI civilisation is
        /// network-flagged and queued.
        /// </summary>
        public void AddGameMsg( GameMsg msg)
        {
            //setting the local player civ. Because the local player has to set the current civ.
            //if set a network msg its civ must not be null
            if( msg.Civ == null)
            {
                msg.Civ = _localHumanPlayer;
            }
            
            if( ! msg.IsNetworkMsg && msg.Civ != _localHumanPlayer)
            {
                //do not enqueue player moves from other players          
                return;
            }

            // A network message still without a civilisation here had none and no local player to
            // fill in, so it is dropped.
            if( msg.IsNetworkMsg)
            {
                //no game yet, so there is no local player whose move this is
                if( msg.Civ == null)
                {
                    return;
                }
                int civBit = _localPlayerBitMask & (1 << msg.Civ.ID);
            }
                        
            _msgQueue.Enqueue( msg);
        }

        //must be called in timerjob
        public void FireEvents()
        {
            // Count is checked on every pass, so messages that handlers enqueue during this loop
            // are also delivered in the same call.
            while( _msgQueue.Count > 0)
            {
                // Each message is raised on the event for its concrete type; a message whose event
                // has no subscribers is dequeued and discarded.
                GameMsg msg = (GameMsg)_msgQueue.Dequeue();

                //system msgs                
                if( msg is MouseDownMsg && MouseClickEvent != null)
                {
                    MouseClickEvent( (MouseDownMsg)msg);
                }

                if( msg is TurnReadyMsg && TurnReadyEvent != null)
                {
                    TurnReadyEvent( (TurnReadyMsg)msg);
                }

                //gui msgs
                if( msg is StarViewMsg && StarViewEvent != null)
                {
                    StarViewEvent( (StarViewMsg)msg);
                }
                if( msg is PlanetViewMsg && PlanetViewEvent != null)
                {
                    PlanetViewEvent( (PlanetViewMsg)msg);
                }
                if( msg is CancelMsg && CancelEvent != null)
                {
                    CancelEvent();
                }
                if( msg is NewGameMsg && NewGameEvent != null)
                {
                    NewGameEvent( (NewGameMsg)msg);
                }
                if( msg is AddToBuildQueueMsg && AddToBuildQueueEvent != null)
                {
                    AddToBuildQueueEvent( (AddToBuildQueueMsg)msg);
                }

                //exploration msgs
                if( msg is ProductionReadyMsg && ProductionReadyEvent != null)
                {
                    ProductionReadyEvent( (ProductionReadyMsg)msg);
                }
                if( msg is FleetFlyToMsg && FleetFlyToEvent != null)
                {
                    FleetFlyToEvent( (FleetFlyToMsg)msg);
                }
                if( msg is ColonizePlanetMsg && ColonizePlanetEvent != null)
                {
                    ColonizePlanetEvent( (ColonizePlanetMsg)msg);
                }                
            }
        }

        #region handle input event
        public event MouseClickEventHandler MouseClickEvent;
        public event TurnReadyEventHandler TurnReadyEvent;

        #region GUI Events                
        public event StarViewEventHandler StarViewEvent;
        public event PlanetViewEventHandler PlanetViewEvent;
        public event CancelEventHandler CancelEvent;
        public event NewGameEventHandler NewGameEvent;
        public event AddToBuildQueueEventHandler AddToBuildQueueEvent;
        #endregion GUI Events

        #region Exploration        
        public event ProductionReadyEventHandler ProductionReadyEvent;
        public event FleetFlyToEventHandler FleetFlyToEvent;
        public event ColonizePlanetEventHandler ColonizePlanetEvent;
        #endregion Exploration

        /// <summary>
        /// One shared instance created when the type loads; the public constructor still allows
        /// separate managers that code using Instance would not reach.
        /// </summary>
        public static InputManager Instance
        {
            get
            {
                return _instance;
            }
        }
        #endregion handle input event        
    }

    public class MouseDownMsg : GameMsg
    {        
        private Point _mousePos;

        public MouseDownMsg( Point mousePos)
            : base( null, false)
        {
            _mousePos = mousePos;
        }

        public Point MousePos
        {
            get
            {
                return _mousePos;
            }
        }
    }
    
    public class NewGameMsg : GameMsg
    {
        public NewGameMsg()
            : base( null, false)
        {
        }
    }

    public class PlanetViewMsg : GameMsg
    {
        private Planet _planet;

        /// <summary>
        /// A local message with an explicit civilisation: AddGameMsg drops it unless civ is null or
        /// the local human player.
        /// </summary>
        public PlanetViewMsg(Civilisation civ, Planet planet)
            : base( civ, false)
        {
            _planet = planet;
        }

        public Planet ToPlanet
        {
            get
            {
                return _planet;
            }
        }
    }

    public class ProductionReadyMsg : GameMsg
    {
        /// <summary>
        /// The message belongs to the planet's owner, so planet must not be null.
        /// </summary>
        public ProductionReadyMsg( Planet planet, TechItem technology)
            : base(planet.OwnedBy, true)
        {
            _planet = planet;
            _techItem = technology;
        }
        
        public TechItem Technology
        {
            get
            {
                return _techItem;
            }
        }
        public Planet ToPlanet
        {
            get
            {
                return _planet;
            }
        }
       
        private Planet _planet;
        TechItem _techItem = null;
    }

    public class StarViewMsg : GameMsg
    {
        private Star _star;

        public StarViewMsg(Civilisation civ, Star star)
            : base(civ, false)
        {
            _star = star;
        }

        public Star ToStar
        {
            get
            {
                return _star;
            }
        }
    }

    public class TurnReadyMsg : GameMsg 
    {
        /// <summary>
        /// Network-flagged with an explicit civilisation, so an AI civilisation's turn-ready
        /// message passes AddGameMsg's local-player filter.
        /// </summary>
        public TurnReadyMsg(Civilisation civ)
            : base( civ, true)
        {
        }
    }
}
