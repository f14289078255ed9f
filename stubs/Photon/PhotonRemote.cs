// A plain stand-in for Photon PUN (and its server, in the same process), written for this project:
// the other side, for the host program and tests. It plays the other players, one at a time (see
// OtherPlayer): they create, join and leave rooms, set their properties, load a level as master,
// spawn objects they own and send RPCs. This client hears of each as it would from PUN, a frame
// later; spawns and RPCs arrive at once.
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;

namespace Photon.Pun
{
    public static class PhotonRemote
    {
        // The other player last made by CreateRoom or Join.
        static Player other;

        /// <summary>
        /// The other player the methods below act for: the one in this client's room (the last to
        /// come, if there are several), else the last one made by CreateRoom or Join; null if none.
        /// </summary>
        public static Player OtherPlayer
        {
            get
            {
                Room room = PhotonNetwork.ServerRoom;
                if (room != null && (other == null || other.room != room))
                {
                    Player last = null;
                    foreach (Player player in room.Players.Values)
                    {
                        if (player != PhotonNetwork.LocalPlayer && (last == null || player.ActorNumber > last.ActorNumber))
                        {
                            last = player;
                        }
                    }
                    if (last != null)
                    {
                        return last;
                    }
                }
                return other;
            }
        }

        /// <summary>
        /// Another player makes a room and waits in it, as its master and actor 1. False (with an
        /// error) when the name is taken.
        /// </summary>
        public static bool CreateRoom(string roomName, bool visible = true, int maxPlayers = 2, string nickName = "Other")
        {
            Room room = PunServer.Create(roomName, new RoomOptions { MaxPlayers = maxPlayers, IsVisible = visible });
            if (room == null)
            {
                Debug.LogError("The other player cannot create room '" + roomName + "': the name is taken.");
                return false;
            }
            other = new Player(nickName);
            PunServer.AddPlayer(room, other);
            return true;
        }

        /// <summary>
        /// Another player joins the room this client is in, with the next actor number; this client
        /// gets OnPlayerEnteredRoom. Null (with an error) when this client is in no room or the
        /// room refuses the join.
        /// </summary>
        public static Player Join(string nickName)
        {
            Room room = PhotonNetwork.ServerRoom;
            short code;
            string message;
            if (room == null)
            {
                Debug.LogError("The other player cannot join: this client is in no room.");
                return null;
            }
            if (PunServer.Refuses(room, out code, out message))
            {
                Debug.LogError("The other player cannot join room '" + room.Name + "': " + message);
                return null;
            }
            Player player = new Player(nickName);
            PunServer.AddPlayer(room, player);
            other = player;
            PhotonNetwork.InRoomLater(room, callbacks => callbacks.OnPlayerEnteredRoom(player));
            return player;
        }

        /// <summary>
        /// The other player sets one of their custom properties (null removes it); this client
        /// gets OnPlayerPropertiesUpdate when it shares their room.
        /// </summary>
        public static bool SetProperty(object key, object value)
        {
            Player player = OtherPlayer;
            if (player == null)
            {
                Debug.LogError("There is no other player to set a property.");
                return false;
            }
            Hashtable changed = new Hashtable();
            changed[key] = value;
            player.Merge(changed);
            PhotonNetwork.PropertiesChanged(player, changed);
            return true;
        }

        /// <summary>
        /// The other player leaves their room: this client gets OnPlayerLeftRoom when it shares
        /// it, and becomes master if they were. A room left empty is gone.
        /// </summary>
        public static bool Leave()
        {
            Player player = OtherPlayer;
            if (player == null || player.room == null)
            {
                Debug.LogError("The other player is in no room.");
                return false;
            }
            Room room = player.room;
            PunServer.RemovePlayer(player);
            PhotonNetwork.InRoomLater(room, callbacks => callbacks.OnPlayerLeftRoom(player));
            return true;
        }

        /// <summary>
        /// The other player, as master of their room, loads a level: this client, when in that
        /// room with AutomaticallySyncScene on, loads it too (a frame later), and so does a client
        /// joining later. False (with an error) when they are not the master.
        /// </summary>
        public static bool LoadLevel(string levelName)
        {
            Player player = OtherPlayer;
            if (player == null || player.room == null || !player.IsMasterClient)
            {
                Debug.LogError("The other player is not the master of a room, so their level is not synced.");
                return false;
            }
            player.room.level = levelName;
            PhotonNetwork.MasterLoadedLevel(player.room, levelName);
            return true;
        }

        /// <summary>
        /// This client's copy of an object the other player spawned with PhotonNetwork.Instantiate:
        /// a clone of the prefab registered under that name, whose PhotonViews they own (IsMine is
        /// false). Null (with an error) when there is no other player or no such prefab.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
        {
            Player player = OtherPlayer;
            if (player == null)
            {
                Debug.LogError("There is no other player to instantiate " + prefabName + ".");
                return null;
            }
            return PhotonNetwork.InstantiateOwned(prefabName, position, rotation, player.ActorNumber);
        }

        /// <summary>
        /// An RPC the other player sent to the target's PhotonView: runs at once on this client's
        /// copy, as PhotonView.RPC runs its own. False (with an error) when the target has no
        /// PhotonView or no such [PunRPC] method.
        /// </summary>
        public static bool Rpc(GameObject target, string methodName, params object[] parameters)
        {
            PhotonView view = target == null ? null : target.GetComponent<PhotonView>();
            if (view == null)
            {
                Debug.LogError("The other player's RPC " + methodName + " has no PhotonView to go to.");
                return false;
            }
            return view.RunRpc(methodName, parameters);
        }

        /// <summary>
        /// Clears the server's rooms, the other player and this client's state and settings
        /// (disconnected, no room, a new LocalPlayer, AutomaticallySyncScene off, no chat app id);
        /// answers still on their way are dropped.
        /// </summary>
        public static void Reset()
        {
            other = null;
            PhotonNetwork.Reset();
        }
    }
}
