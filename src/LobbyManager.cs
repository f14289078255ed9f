/*
 * Runs the room-browser lobby. It lists open rooms as clickable items, lets a player create a
 * two-seat room or join one, and shows who is in the current room. Room and player lists are
 * rebuilt from scratch on every refresh, not patched. Photon callbacks switch between the lobby
 * and room panels, and Update polls the room each frame. Only the master client sees the level
 * drop-down, and it sees the play button only once two players hold opposite avatars.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using UnityEngine.UI;
using Photon.Realtime;
using UnityEngine.SceneManagement;

public class LobbyManager : MonoBehaviourPunCallbacks
{
    public InputField roomInputField;
    public GameObject lobbyPanel;
    public GameObject roomPanel;
    public Text roomName;
    public GameObject playButton;
    public GameObject levelDropDown;
    public Text dropDownLabel;

    public RoomItem roomItemPrefab;
    List<RoomItem> roomItemsList = new List<RoomItem>();
    public Transform contentObject;

    public float timeBetweenUpdates = 1.5f;
    float nextUpdateTime;

    public PlayerItem playerItemPrefab;
    public Transform playerItemParent;
    public List<PlayerItem> playerItemsList = new List<PlayerItem>();

    private void Start()
    {
        // Joining the lobby is what makes Photon deliver OnRoomListUpdate, so the room list stays
        // empty until this completes.
        PhotonNetwork.JoinLobby();
    }

    public void OnClickCreate()
    {
        // An empty name creates nothing, so the click is ignored.
        if(roomInputField.text.Length >= 1)
        {
            // BroadcastPropsChangeToAll lets every client see player property changes such as
            // "playerAvatar", which IsOneOfEachPlayerAvailable reads for both players.
            PhotonNetwork.CreateRoom(roomInputField.text, new RoomOptions() { MaxPlayers = 2, BroadcastPropsChangeToAll = true });
        }
    }

    public override void OnJoinedRoom()
    {
        lobbyPanel.SetActive(false);
        roomPanel.SetActive(true);
        roomName.text = "Room Name: " + PhotonNetwork.CurrentRoom.Name;
        UpdatePlayerList();
    }

    public override void OnRoomListUpdate(List<RoomInfo> roomList)
    {
        // Throttles refreshes: with timeBetweenUpdates at 1.5, an update at 10.0s is drawn and any
        // update before 11.5s is dropped, so a burst of updates does not rebuild the list every
        // frame.
        if (Time.time >= nextUpdateTime)
        {
            UpdateRoomList(roomList);
            nextUpdateTime = Time.time + timeBetweenUpdates;
        }
    }
    void UpdateRoomList(List<RoomInfo> list)
    {
        // Old items are destroyed before the new list is drawn, so a room never appears twice.
        foreach(RoomItem item in roomItemsList)
        {
            Destroy(item.gameObject);
        }

        roomItemsList.Clear();

        foreach(RoomInfo room in list)
        {
            RoomItem newRoom = Instantiate(roomItemPrefab, contentObject);
            newRoom.SetRoomName(room.Name);
            roomItemsList.Add(newRoom);
        }
    }

    public void JoinRoom(string roomName)
    {
        PhotonNetwork.JoinRoom(roomName);
    }

    public void OnCLickLeaveRoom()
    {
        PhotonNetwork.LeaveRoom();       
    }

    public override void OnLeftRoom()
    {
        roomPanel.SetActive(false);
        lobbyPanel.SetActive(true);
    }

    /// <summary>
    /// After leaving a room the client returns to the master server, so the lobby is joined again
    /// to keep receiving room lists.
    /// </summary>
    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinLobby();
    }

    void UpdatePlayerList()
    {
        foreach(PlayerItem item in playerItemsList)
        {
            Destroy(item.gameObject);
        }
        playerItemsList.Clear();

        // After the old items are cleared, a null room leaves the list empty.
        if (PhotonNetwork.CurrentRoom == null)
        {
            return;
        }
        foreach (KeyValuePair<int, Player> player in PhotonNetwork.CurrentRoom.Players)
        {
            PlayerItem newPlayerItem = Instantiate(playerItemPrefab, playerItemParent);
            newPlayerItem.SetPlayerInfo(player.Value);
            // Only the local player's entry gets ApplyLocalChanges, so each client can edit only
            // its own row.
            if (player.Value == PhotonNetwork.LocalPlayer)
            {
                newPlayerItem.ApplyLocalChanges();
            }
            playerItemsList.Add(newPlayerItem);
        }
    }

    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        UpdatePlayerList();
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        UpdatePlayerList();
    }

    public void Update()
    {
        // Outside a room CurrentRoom is null and reading PlayerCount throws, so the catch keeps
        // this per-frame poll from stopping the frame; a player without a "playerAvatar" property
        // throws the same way and also leaves the buttons as they were.
        try
        {
            if (PhotonNetwork.IsMasterClient)
            {
                levelDropDown.SetActive(true);
            }
            else
            {
                levelDropDown.SetActive(false);
            }

            // The play button needs the master client, at least two players, and exactly one
            // avatar of each kind.
            if (PhotonNetwork.IsMasterClient && PhotonNetwork.CurrentRoom.PlayerCount >= 2 && IsOneOfEachPlayerAvailable())
            {
                playButton.SetActive(true);
            }
            else
            {
                playButton.SetActive(false);
            }
        }
        catch{ }
    }

    /// <summary>
    /// Counts avatar value 1 as a monkey and 0 as a bloon; other values count as neither. With two
    /// players, avatars 1 and 0 give true, while 1 and 1 give two monkeys and false.
    /// </summary>
    public bool IsOneOfEachPlayerAvailable()
    {
        int numOfBloons = 0;
        int numOfMonkeys = 0;
        foreach (KeyValuePair<int, Player> player in PhotonNetwork.CurrentRoom.Players)
        {
            if ((int)player.Value.CustomProperties["playerAvatar"] == 1)
            {
                numOfMonkeys++;
            }
            if ((int)player.Value.CustomProperties["playerAvatar"] == 0)
            {
                numOfBloons++;
            }
        }

        if (numOfMonkeys == 1 && numOfBloons == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void OnClickPlayButton()
    {
        // Maps the drop-down's visible label to a scene name, so labels must match these strings
        // exactly; any other label loads Level1.
        switch(dropDownLabel.text)
        {
            default:
                PhotonNetwork.LoadLevel("Level1");
                break;
            case "Monkey Meadow":
                PhotonNetwork.LoadLevel("Level1");
                break;
            case "Hedge":
                PhotonNetwork.LoadLevel("Level2");
                break;
            case "Town Center":
                PhotonNetwork.LoadLevel("Level3");
                break;
            case "Park Path":
                PhotonNetwork.LoadLevel("Level4");
                break;
            case "Cornfield":
                PhotonNetwork.LoadLevel("Level5");
                break;

        }
    }
}
