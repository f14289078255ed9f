/*
 * Runs quick and private matchmaking for two-player matches. Quick match tries a random room and
 * creates a visible one when none is free. A private match creates a hidden room under the typed
 * name, or joins it if the name is taken, and keeps retrying the join every three seconds while
 * searching. When the second player arrives, the master client closes the room and loads one of
 * five levels at random. Each action swaps which buttons and status texts are shown.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MatchmakingLobbyManager : MonoBehaviourPunCallbacks
{
    public GameObject FindMatchButton;
    public GameObject StopSearchButton;
    public GameObject SearchingForMatchText;
    public GameObject SearchingForPrivateMatchPlayerText;
    public GameObject CreatePrivateMatchButton;
    public GameObject CancelPrivateMatchButton;
    public GameObject BackButton;
    /// <summary>
    /// While true, Update keeps retrying to join the room named in roomNameInput.
    /// </summary>
    public bool isSearchingForPrivateMatch;
    /// <summary>
    /// Time of the last join attempt, used to space the retries.
    /// </summary>
    public float lastAttemptedJoin;
    public InputField roomNameInput;

    private void Start()
    {
        isSearchingForPrivateMatch = false;
        // Resets the shared lives count before a new match begins.
        PlayerHealth.PlayerLives = 5;
    }

    public void FindMatch()
    {
        FindMatchButton.SetActive(false);
        StopSearchButton.SetActive(true);
        SearchingForMatchText.SetActive(true);
        CreatePrivateMatchButton.SetActive(false);
        roomNameInput.gameObject.SetActive(false);
        // If no open room exists, Photon calls OnJoinRandomFailed, which creates one for others to
        // find.
        PhotonNetwork.JoinRandomRoom();
    }

    public override void OnJoinRandomFailed(short returnCode, string message)
    {
        MakeRoom();
    }

    public void MakeRoom()
    {
        // The integer overload returns 0 to 999999, so the room name is "RoomName_" plus up to six
        // digits.
        int randomNumber = Random.Range(0, 1000000);
        RoomOptions roomOptions = new RoomOptions { IsVisible = true, IsOpen = true, MaxPlayers = 2 };
        PhotonNetwork.CreateRoom("RoomName_" + randomNumber, roomOptions);
    }

    //if room is full
    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        // Only the master client acts, once the room holds both players, so the level is chosen
        // once.
        if (PhotonNetwork.CurrentRoom.PlayerCount == 2 && PhotonNetwork.IsMasterClient)
        {
            // The integer Random.Range excludes its upper bound, so this yields 0 to 4, one for
            // each level case.
            int randomNumber = Mathf.RoundToInt(Random.Range(0, 5));
            // Closing the room keeps a third player from joining it through a random join.
            PhotonNetwork.CurrentRoom.IsOpen = false;
            switch (randomNumber)
            {
                default:
                    PhotonNetwork.LoadLevel("Level1");
                    break;
                case 0:
                    PhotonNetwork.LoadLevel("Level1");
                    break;
                case 1:
                    PhotonNetwork.LoadLevel("Level2");
                    break;
                case 2:
                    PhotonNetwork.LoadLevel("Level3");
                    break;
                case 3:
                    PhotonNetwork.LoadLevel("Level4");
                    break;
                case 4:
                    PhotonNetwork.LoadLevel("Level5");
                    break;


            }
        }
    }

    /// <summary>
    /// Leaves the room that was created or joined while searching and restores the idle buttons.
    /// </summary>
    public void StopSearch()
    {
        PhotonNetwork.LeaveRoom();
        FindMatchButton.SetActive(true);
        StopSearchButton.SetActive(false);
        SearchingForMatchText.SetActive(false);
        CreatePrivateMatchButton.SetActive(true);
        roomNameInput.gameObject.SetActive(true);
    }

    public void GoBack()
    {
        // Disconnects from Photon before going back to the mode-select scene.
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("SingleOrMulti");
    }

    public void CreateOrJoinPrivateRoom()
    {
        // IsVisible false keeps the room off room lists and out of random joins, so only players
        // who type the same name can reach it.
        RoomOptions roomOptions = new RoomOptions { IsVisible = false, IsOpen = true, MaxPlayers = 2 };
        isSearchingForPrivateMatch = true;
        lastAttemptedJoin = Time.time;
        PhotonNetwork.CreateRoom(roomNameInput.text, roomOptions);
        FindMatchButton.SetActive(false);
        SearchingForPrivateMatchPlayerText.SetActive(true);
        CancelPrivateMatchButton.SetActive(true);
        CreatePrivateMatchButton.SetActive(false);
    }

    /// <summary>
    /// Creation fails when the name is already taken, and the client then joins that room, so one
    /// button both hosts and joins.
    /// </summary>
    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        PhotonNetwork.JoinRoom(roomNameInput.text);
    }

    /// <summary>
    /// In the room, whether created or joined, so the private search and its retries stop.
    /// </summary>
    public override void OnJoinedRoom()
    {
        isSearchingForPrivateMatch = false;
    }

    public void CancelPrivateMatch()
    {
        isSearchingForPrivateMatch = false;
        PhotonNetwork.LeaveRoom();
        CreatePrivateMatchButton.SetActive(true);
        CancelPrivateMatchButton.SetActive(false);
        FindMatchButton.SetActive(true);
        SearchingForPrivateMatchPlayerText.SetActive(false);
        CancelPrivateMatchButton.SetActive(false);

    }

    private void Update()
    {
        if (isSearchingForPrivateMatch)
        {
            // Retries every three seconds: a join at 5.0s is followed by the next at the first
            // frame after 8.0s.
            if (Time.time - lastAttemptedJoin > 3)
            {
                lastAttemptedJoin = Time.time;
                PhotonNetwork.JoinRoom(roomNameInput.text);
            }
        }
    }
}
