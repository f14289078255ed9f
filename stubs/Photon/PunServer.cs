// A plain stand-in for Photon PUN (and its server, in the same process), written for this project:
// the server's side, which keeps the rooms. A room name is taken once, the first player in a room
// is its master, and a room whose last player leaves is gone.
using System.Collections.Generic;
using Photon.Realtime;

namespace Photon.Pun
{
    internal static class PunServer
    {
        // In order of creation, so room lists and random joins are repeatable.
        static readonly List<Room> rooms = new List<Room>();

        internal static Room Find(string roomName)
        {
            return rooms.Find(room => room.Name == roomName);
        }

        /// <summary>Makes an empty room, or gives null when the name is taken.</summary>
        internal static Room Create(string roomName, RoomOptions options)
        {
            if (Find(roomName) != null)
            {
                return null;
            }
            Room room = new Room(roomName, options);
            rooms.Add(room);
            return room;
        }

        /// <summary>Why a join of this room is refused, or false when it can be joined.</summary>
        internal static bool Refuses(Room room, out short code, out string message)
        {
            code = 0;
            message = null;
            if (room == null)
            {
                code = 32758;
                message = "Game does not exist";
            }
            else if (!room.IsOpen)
            {
                code = 32764;
                message = "Game closed";
            }
            else if (room.IsFull)
            {
                code = 32765;
                message = "Game full";
            }
            return code != 0;
        }

        /// <summary>The first visible, open room with a free place, or null.</summary>
        internal static Room FindRandom()
        {
            return rooms.Find(room => room.IsVisible && room.IsOpen && !room.IsFull);
        }

        internal static void AddPlayer(Room room, Player player)
        {
            player.ActorNumber = room.nextActorNumber++;
            player.room = room;
            room.Players[player.ActorNumber] = player;
            if (room.MasterClientId == 0)
            {
                room.MasterClientId = player.ActorNumber;
            }
            PhotonNetwork.RoomListChanged();
        }

        /// <summary>
        /// Takes the player out; the master passes to the lowest actor number left, and an empty
        /// room is removed.
        /// </summary>
        internal static void RemovePlayer(Player player)
        {
            Room room = player.room;
            if (room == null)
            {
                return;
            }
            room.Players.Remove(player.ActorNumber);
            player.room = null;
            if (room.Players.Count == 0)
            {
                rooms.Remove(room);
            }
            else if (room.MasterClientId == player.ActorNumber)
            {
                room.MasterClientId = room.LowestActorNumber;
            }
            PhotonNetwork.RoomListChanged();
        }

        /// <summary>The lobby's room list: copies of the visible rooms.</summary>
        internal static List<RoomInfo> VisibleRooms()
        {
            List<RoomInfo> list = new List<RoomInfo>();
            foreach (Room room in rooms)
            {
                if (room.IsVisible)
                {
                    list.Add(new RoomInfo(room));
                }
            }
            return list;
        }

        internal static void Reset()
        {
            rooms.Clear();
        }
    }
}
