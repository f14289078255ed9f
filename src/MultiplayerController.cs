/*
 * Sets up each side of an online match and watches for its end. On scene load in a room, the
 * master client spawns one player prefab at EndPoint and the other client spawns the second at
 * StartPoint, replacing the scene's own player and round controller. It then decides whether the
 * local player is the monkey or the bloon, which other scripts read from static fields. The game
 * ends when the other player leaves or when lives run out.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class MultiplayerController : MonoBehaviourPunCallbacks
{
    public GameObject[] playerPrefabs;
    public Transform[] spawnPoints;
    /// <summary>
    /// Either "monkey" or "bloon".
    /// </summary>
    public static string currentPlayerType;
    /// <summary>
    /// Set before UIController.EndGame is called: "PlayerLeft", "YouWon" or "YouLost".
    /// </summary>
    public static string reasonForEnd;
    /// <summary>
    /// Stays false until the free-play choice is taken at round 21.
    /// </summary>
    public static bool inFreePlay;

    private void Awake()
    {
        inFreePlay = false;
        if (PhotonNetwork.CurrentRoom != null)
        {
            Transform startPoint = GameObject.Find("StartPoint").transform;
            Transform endPoint = GameObject.Find("EndPoint").transform;

            // The round controller on EndPoint is turned off in a room, since
            // MultiplayerRoundController runs the rounds there instead.
            GameObject.Find("EndPoint").GetComponent<RoundController>().enabled = false;
            RoundController.GameFinished = false;
            GameObject.Find("Player").SetActive(false);

            if (PhotonNetwork.IsMasterClient)
            {
                PhotonNetwork.Instantiate(playerPrefabs[0].name, endPoint.position, Quaternion.identity, 0);
            }
            else
            {
                PhotonNetwork.Instantiate(playerPrefabs[1].name, startPoint.position, Quaternion.identity, 0);

            }
        }

        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            currentPlayerType = "bloon";
        }
        else if (GameObject.Find("MonkeyPlayer(Clone)") != null)
        {
            if (GameObject.Find("MonkeyPlayer(Clone)").GetComponent<PhotonView>().IsMine)
            {
                currentPlayerType = "monkey";
            }
            else
            {
                currentPlayerType = "bloon";
            }

        }
        else
        {
            currentPlayerType = "bloon";
        }

        if (currentPlayerType == "monkey")
        {
            // The monkey has no lives or upgrade prompt, so those HUD elements are hidden for it.
            GameObject.Find("Heart").SetActive(false);
            GameObject.Find("LivesCount").SetActive(false);
            GameObject.Find("EToUpgrade").SetActive(false);
        }
    }

    public override void OnPlayerLeftRoom(Player otherPlayer)
    {
        reasonForEnd = "PlayerLeft";
        // Losing the opponent ends the match at once for the player who remains.
        GameObject.Find("EventSystem").GetComponent<UIController>().EndGame();
    }

    // Update is called once per frame
    void Update()
    {
            if (PhotonNetwork.CurrentRoom != null)
            {
                if (GameObject.Find("Player(Clone)") != null)
                {
                    // Other scripts find the local bloon by the name "Player", so the spawned
                    // clone is renamed to match.
                    GameObject.Find("Player(Clone)").name = "Player"; //Not sure why I need to do this
                }

                // Lives at or below zero mean the bloon has run out, so the monkey side wins and
                // the bloon side loses.
                if(PlayerHealth.PlayerLives <= 0)
                {
                    if (currentPlayerType == "monkey")
                    {
                        reasonForEnd = "YouWon";
                    }
                    if (currentPlayerType == "bloon")
                    {
                        reasonForEnd = "YouLost";
                    }
                    GameObject.Find("EventSystem").GetComponent<UIController>().EndGame();
                }

                // At round 21 without free play, only the reason is set here;
                // MultiplayerUIController shows the free-play canvas at that round.
                if (MultiplayerRoundController.MultiplayerRoundCounter == 21 && !inFreePlay)
                {
                    reasonForEnd = "PlayerLeft";
                }
            }
    }

    /// <summary>
    /// Once inFreePlay is true, round 21 no longer sets an end reason or shows the canvas.
    /// </summary>
    public void FreePlaySelected()
    {
        inFreePlay = true;
        GameObject.Find("FreePlayCanvas").SetActive(false);
    }
}
