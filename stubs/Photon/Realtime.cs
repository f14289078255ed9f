// A plain stand-in for Photon PUN (and its server, in the same process), written for this project:
// players, rooms and room options. A Room is the server's own record of the room, shared with the
// client that is in it; a RoomInfo is a copy of a room as the lobby's room list shows it.
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Photon.Pun;

namespace Photon.Realtime
{
    /// <summary>
    /// One player: the local one (PhotonNetwork.LocalPlayer) or another. There is one object per
    /// player, so players can be compared by reference.
    /// </summary>
    public class Player
    {
        /// <summary>Number in the current room, from 1; -1 outside a room.</summary>
        public int ActorNumber { get; internal set; }
        public string NickName { get; set; }
        public Hashtable CustomProperties { get; internal set; }

        /// <summary>The server's room this player is in, or null.</summary>
        internal Room room;

        internal Player(string nickName)
        {
            ActorNumber = -1;
            NickName = nickName;
            CustomProperties = new Hashtable();
        }

        public bool IsMasterClient
        {
            get { return room != null && room.MasterClientId == ActorNumber; }
        }

        /// <summary>
        /// Merges the given properties into CustomProperties (a null value removes its key). In a
        /// room, every client there then hears of the change through OnPlayerPropertiesUpdate, a
        /// frame later; outside a room only the local copy changes.
        /// </summary>
        public bool SetCustomProperties(Hashtable propertiesToSet)
        {
            if (propertiesToSet == null || propertiesToSet.Count == 0)
            {
                return false;
            }
            Hashtable changed = new Hashtable();
            foreach (KeyValuePair<object, object> pair in propertiesToSet)
            {
                changed[pair.Key] = pair.Value;
            }
            Merge(changed);
            PhotonNetwork.PropertiesChanged(this, changed);
            return true;
        }

        internal void Merge(Hashtable changed)
        {
            foreach (KeyValuePair<object, object> pair in changed)
            {
                if (pair.Value == null)
                {
                    CustomProperties.Remove(pair.Key);
                }
                else
                {
                    CustomProperties[pair.Key] = pair.Value;
                }
            }
        }
    }

    /// <summary>A room as the lobby's room list shows it.</summary>
    public class RoomInfo
    {
        protected string name;
        protected int maxPlayers;
        protected bool isOpen = true;
        protected bool isVisible = true;
        int playerCount;

        protected RoomInfo(string name)
        {
            this.name = name;
        }

        internal RoomInfo(Room room)
        {
            name = room.Name;
            maxPlayers = room.MaxPlayers;
            isOpen = room.IsOpen;
            isVisible = room.IsVisible;
            playerCount = room.PlayerCount;
        }

        public string Name
        {
            get { return name; }
        }

        public virtual int PlayerCount
        {
            get { return playerCount; }
        }

        /// <summary>0 means no limit.</summary>
        public int MaxPlayers
        {
            get { return maxPlayers; }
        }

        public bool IsOpen
        {
            get { return isOpen; }
        }

        public bool IsVisible
        {
            get { return isVisible; }
        }
    }

    /// <summary>The room a client is in.</summary>
    public class Room : RoomInfo
    {
        /// <summary>The players by actor number.</summary>
        public Dictionary<int, Player> Players { get; private set; }
        public int MasterClientId { get; internal set; }

        internal int nextActorNumber = 1;
        /// <summary>The level its master last loaded with AutomaticallySyncScene on, or null.</summary>
        internal string level;

        internal Room(string name, RoomOptions options) : base(name)
        {
            Players = new Dictionary<int, Player>();
            maxPlayers = options.MaxPlayers;
            isOpen = options.IsOpen;
            isVisible = options.IsVisible;
        }

        public override int PlayerCount
        {
            get { return Players.Count; }
        }

        /// <summary>A closed room refuses joins.</summary>
        public new bool IsOpen
        {
            get { return isOpen; }
            set
            {
                if (isOpen != value)
                {
                    isOpen = value;
                    PhotonNetwork.RoomListChanged();
                }
            }
        }

        internal bool IsFull
        {
            get { return maxPlayers > 0 && Players.Count >= maxPlayers; }
        }

        internal int LowestActorNumber
        {
            get { return Players.Count == 0 ? 0 : Players.Keys.Min(); }
        }
    }

    public class RoomOptions
    {
        /// <summary>0 means no limit.</summary>
        public int MaxPlayers;
        public bool IsVisible = true;
        public bool IsOpen = true;
        public bool BroadcastPropsChangeToAll = true;
    }

    public class AppSettings
    {
        public string AppIdChat = "";
    }
}
