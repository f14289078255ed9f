// A plain stand-in for Photon PUN (and its server, in the same process), written for this project:
// the client's side. Requests go to the in-process server at once; the answers come as PUN's do, a
// frame later, to every enabled MonoBehaviourPunCallbacks on an active object.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Photon.Pun
{
    public class ServerSettings
    {
        public AppSettings AppSettings = new AppSettings();
    }

    public static class PhotonNetwork
    {
        enum ClientState { Disconnected, ConnectingToMaster, ConnectedToMaster, Joining, Joined, Leaving }

        static ClientState state;
        static bool inLobby;
        // The server's room this client is in (joining or joined); CurrentRoom is set only with
        // the join callback.
        static Room serverRoom;
        static Room currentRoom;
        static Player localPlayer = new Player("");
        // Raised whenever the client leaves a room or disconnects, so answers still on their way
        // from before are dropped.
        static int epoch;
        static bool roomListPending;
        static string lastRoomList;

        public static bool AutomaticallySyncScene { get; set; }
        public static ServerSettings PhotonServerSettings { get; private set; } = new ServerSettings();

        public static Player LocalPlayer
        {
            get { return localPlayer; }
        }

        public static string NickName
        {
            get { return localPlayer.NickName; }
            set { localPlayer.NickName = value; }
        }

        /// <summary>The room this client is in, or null.</summary>
        public static Room CurrentRoom
        {
            get { return currentRoom; }
        }

        public static bool InRoom
        {
            get { return currentRoom != null; }
        }

        public static bool IsMasterClient
        {
            get { return currentRoom != null && currentRoom.MasterClientId == localPlayer.ActorNumber; }
        }

        public static bool ConnectUsingSettings()
        {
            if (state != ClientState.Disconnected)
            {
                Fail("ConnectUsingSettings() failed. Can only connect while in state 'Disconnected'. Current state: " + state);
                return false;
            }
            state = ClientState.ConnectingToMaster;
            Answer(() =>
            {
                state = ClientState.ConnectedToMaster;
                Deliver(callbacks => callbacks.OnConnectedToMaster());
            });
            return true;
        }

        public static bool JoinLobby()
        {
            if (state != ClientState.ConnectedToMaster)
            {
                Fail("JoinLobby() failed. Can only join a lobby when connected to the Master Server. Current state: " + state);
                return false;
            }
            Answer(() =>
            {
                if (state != ClientState.ConnectedToMaster)
                {
                    return;
                }
                inLobby = true;
                lastRoomList = RoomListKey();
                List<RoomInfo> roomList = PunServer.VisibleRooms();
                Deliver(callbacks => callbacks.OnRoomListUpdate(roomList));
            });
            return true;
        }

        /// <summary>
        /// Creates a room and enters it as its master and first player; a taken name gives
        /// OnCreateRoomFailed. An empty name gets a made-up unique one.
        /// </summary>
        public static bool CreateRoom(string roomName, RoomOptions roomOptions = null)
        {
            if (state != ClientState.ConnectedToMaster)
            {
                Fail("CreateRoom failed. Client is not on Master Server or not yet ready to call operations. Current state: " + state);
                return false;
            }
            if (string.IsNullOrEmpty(roomName))
            {
                roomName = Guid.NewGuid().ToString();
            }
            Room room = PunServer.Create(roomName, roomOptions ?? new RoomOptions());
            if (room == null)
            {
                Answer(() => Deliver(callbacks => callbacks.OnCreateRoomFailed(32766, "A game with the specified id already exist.")));
                return true;
            }
            EnterRoom(room);
            return true;
        }

        public static bool JoinRoom(string roomName)
        {
            if (state != ClientState.ConnectedToMaster)
            {
                Fail("JoinRoom failed. Client is not on Master Server or not yet ready to call operations. Current state: " + state);
                return false;
            }
            if (string.IsNullOrEmpty(roomName))
            {
                Fail("JoinRoom failed. A roomname is required.");
                return false;
            }
            Room room = PunServer.Find(roomName);
            short code;
            string message;
            if (PunServer.Refuses(room, out code, out message))
            {
                // PUN would answer with OnJoinRoomFailed, which no script here listens to.
                return true;
            }
            EnterRoom(room);
            return true;
        }

        /// <summary>Joins a visible, open room with a free place, or gives OnJoinRandomFailed.</summary>
        public static bool JoinRandomRoom()
        {
            if (state != ClientState.ConnectedToMaster)
            {
                Fail("JoinRandomRoom failed. Client is not on Master Server or not yet ready to call operations. Current state: " + state);
                return false;
            }
            Room room = PunServer.FindRandom();
            if (room == null)
            {
                Answer(() => Deliver(callbacks => callbacks.OnJoinRandomFailed(32760, "No match found")));
                return true;
            }
            EnterRoom(room);
            return true;
        }

        /// <summary>
        /// Leaves the room at once (CurrentRoom is null from here); OnLeftRoom and then
        /// OnConnectedToMaster follow, as the client goes back to the master server.
        /// </summary>
        public static bool LeaveRoom()
        {
            if (state != ClientState.Joined && state != ClientState.Joining)
            {
                Fail("LeaveRoom() failed. Not in a room. Current state: " + state);
                return false;
            }
            ExitRoom();
            state = ClientState.Leaving;
            Answer(() =>
            {
                int sent = epoch;
                Deliver(callbacks => callbacks.OnLeftRoom());
                if (sent == epoch && state == ClientState.Leaving)
                {
                    state = ClientState.ConnectedToMaster;
                    Deliver(callbacks => callbacks.OnConnectedToMaster());
                }
            });
            return true;
        }

        /// <summary>
        /// Leaves any room at once and disconnects; OnLeftRoom follows when it was in or leaving a
        /// room. Answers still on their way are dropped.
        /// </summary>
        public static void Disconnect()
        {
            if (state == ClientState.Disconnected)
            {
                return;
            }
            bool leftRoom = state == ClientState.Joined || state == ClientState.Joining || state == ClientState.Leaving;
            ExitRoom();
            inLobby = false;
            state = ClientState.Disconnected;
            epoch++;
            if (leftRoom)
            {
                Answer(() => Deliver(callbacks => callbacks.OnLeftRoom()));
            }
        }

        /// <summary>
        /// Loads the scene. Done by the master with AutomaticallySyncScene on, the room's other
        /// clients load it too.
        /// </summary>
        public static void LoadLevel(string levelName)
        {
            if (AutomaticallySyncScene && IsMasterClient)
            {
                currentRoom.level = levelName;
            }
            SceneManager.LoadScene(levelName);
        }

        /// <summary>
        /// A clone of the prefab registered under that name in Engine.Prefabs, whose PhotonViews
        /// the local player owns; null (with an error) outside a room or for an unknown name.
        /// </summary>
        public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group = 0, object[] data = null)
        {
            if (currentRoom == null)
            {
                Fail("Failed to Instantiate prefab: " + prefabName + ". Client should be in a room. Current state: " + state);
                return null;
            }
            return InstantiateOwned(prefabName, position, rotation, localPlayer.ActorNumber);
        }

        // ---- for the rest of the stand-in ----

        internal static GameObject InstantiateOwned(string prefabName, Vector3 position, Quaternion rotation, int ownerActorNumber)
        {
            GameObject prefab;
            if (prefabName == null || !Engine.Prefabs.TryGetValue(prefabName, out prefab) || prefab == null)
            {
                Fail("Failed to Instantiate prefab: " + prefabName + ". No prefab is registered under that name.");
                return null;
            }
            // The owner is set on the prefab's views for the copy, so that the clone's Awake
            // already sees it, and set again on the clone in case it was not copied.
            List<PhotonView> prefabViews = ViewsIn(prefab);
            int[] owners = new int[prefabViews.Count];
            GameObject clone;
            try
            {
                for (int i = 0; i < prefabViews.Count; i++)
                {
                    owners[i] = prefabViews[i].OwnerActorNr;
                    prefabViews[i].OwnerActorNr = ownerActorNumber;
                }
                clone = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
            }
            finally
            {
                for (int i = 0; i < prefabViews.Count; i++)
                {
                    prefabViews[i].OwnerActorNr = owners[i];
                }
            }
            foreach (PhotonView view in ViewsIn(clone))
            {
                view.OwnerActorNr = ownerActorNumber;
            }
            return clone;
        }

        /// <summary>The server room this client is in or joining, for the other side.</summary>
        internal static Room ServerRoom
        {
            get { return serverRoom; }
        }

        /// <summary>Runs the action a frame later, unless the client has left or disconnected since.</summary>
        internal static void Answer(Action action)
        {
            int sent = epoch;
            Engine.Later(() =>
            {
                if (sent == epoch)
                {
                    action();
                }
            });
        }

        /// <summary>
        /// Calls the callback on every enabled MonoBehaviourPunCallbacks on an active object; an
        /// exception in one is logged, as Unity would, and the others still hear of it.
        /// </summary>
        internal static void Deliver(Action<MonoBehaviourPunCallbacks> callback)
        {
            foreach (MonoBehaviourPunCallbacks target in UnityEngine.Object.FindObjectsOfType<MonoBehaviourPunCallbacks>())
            {
                if (target == null || !target.enabled || !target.gameObject.activeInHierarchy)
                {
                    continue;
                }
                try
                {
                    callback(target);
                }
                catch (Exception exception)
                {
                    Debug.LogError(exception.ToString());
                }
            }
        }

        /// <summary>
        /// Called by the server after any change to its rooms: the lobby hears of the new room list a
        /// frame later, if the list of visible rooms is not what it last heard.
        /// </summary>
        internal static void RoomListChanged()
        {
            if (!inLobby || roomListPending)
            {
                return;
            }
            roomListPending = true;
            Engine.Later(() =>
            {
                roomListPending = false;
                if (!inLobby || state != ClientState.ConnectedToMaster)
                {
                    return;
                }
                string key = RoomListKey();
                if (key == lastRoomList)
                {
                    return;
                }
                lastRoomList = key;
                List<RoomInfo> roomList = PunServer.VisibleRooms();
                Deliver(callbacks => callbacks.OnRoomListUpdate(roomList));
            });
        }

        /// <summary>
        /// A player's properties changed: if this client is in that room, OnPlayerPropertiesUpdate
        /// follows a frame later.
        /// </summary>
        internal static void PropertiesChanged(Player player, Hashtable changed)
        {
            InRoomLater(player.room, callbacks => callbacks.OnPlayerPropertiesUpdate(player, changed));
        }

        /// <summary>
        /// Something happened in that room (a player entered, left or changed properties): if it is
        /// this client's room, the callback follows a frame later.
        /// </summary>
        internal static void InRoomLater(Room room, Action<MonoBehaviourPunCallbacks> callback)
        {
            if (room == null || room != serverRoom)
            {
                return;
            }
            Answer(() =>
            {
                if (currentRoom == room)
                {
                    Deliver(callback);
                }
            });
        }

        /// <summary>The master of this client's room loaded a level: with AutomaticallySyncScene on, this client follows.</summary>
        internal static void MasterLoadedLevel(Room room, string levelName)
        {
            if (room == null || room != serverRoom)
            {
                return;
            }
            Answer(() =>
            {
                if (currentRoom == room && AutomaticallySyncScene)
                {
                    SceneManager.LoadScene(levelName);
                }
            });
        }

        internal static void Reset()
        {
            PunServer.Reset();
            state = ClientState.Disconnected;
            inLobby = false;
            serverRoom = null;
            currentRoom = null;
            localPlayer = new Player("");
            epoch++;
            roomListPending = false;
            lastRoomList = null;
            AutomaticallySyncScene = false;
            PhotonServerSettings = new ServerSettings();
        }

        static void EnterRoom(Room room)
        {
            state = ClientState.Joining;
            inLobby = false;
            serverRoom = room;
            PunServer.AddPlayer(room, localPlayer);
            Answer(() =>
            {
                state = ClientState.Joined;
                currentRoom = room;
                int sent = epoch;
                Deliver(callbacks => callbacks.OnJoinedRoom());
                // A client joining after the master loaded a level follows it there.
                if (sent == epoch && AutomaticallySyncScene && room.level != null
                    && room.level != SceneManager.GetActiveScene().name)
                {
                    SceneManager.LoadScene(room.level);
                }
            });
        }

        static void ExitRoom()
        {
            if (serverRoom != null)
            {
                PunServer.RemovePlayer(localPlayer);
            }
            serverRoom = null;
            currentRoom = null;
            localPlayer.ActorNumber = -1;
            epoch++;
        }

        static string RoomListKey()
        {
            List<string> parts = new List<string>();
            foreach (RoomInfo room in PunServer.VisibleRooms())
            {
                parts.Add(room.Name + "/" + room.PlayerCount + "/" + room.MaxPlayers + "/" + room.IsOpen);
            }
            return string.Join("|", parts);
        }

        static List<PhotonView> ViewsIn(GameObject root)
        {
            List<PhotonView> views = new List<PhotonView>();
            AddViews(root.transform, views);
            return views;
        }

        static void AddViews(Transform transform, List<PhotonView> views)
        {
            views.AddRange(transform.gameObject.GetComponents<PhotonView>());
            for (int i = 0; i < transform.childCount; i++)
            {
                AddViews(transform.GetChild(i), views);
            }
        }

        static void Fail(string message)
        {
            Debug.LogError(message);
        }
    }
}
