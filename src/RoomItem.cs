/*
 * A room-list entry: it shows a room's name and, when clicked, asks the scene's LobbyManager to
 * join that room by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoomItem : MonoBehaviour
{
    public Text roomName;

    LobbyManager manager;

    public void SetRoomName(string _roomName)
    {
        roomName.text = _roomName;
    }

    public void OnClickItem()
    {
        manager = FindObjectOfType<LobbyManager>();
        manager.JoinRoom(roomName.text);
    }
}
