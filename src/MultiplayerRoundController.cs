/*
 * Times the rounds of an online match on each player's object. The master client starts the game
 * and each new round by RPC, so both clients count rounds in step. Each round resets the bloon's
 * abilities, health and position and pays both sides more money. The bloon also has a per-round
 * time limit, and running out of it sets its health to zero. It shares round and timer state with
 * the UI and trigger scripts through static and public fields.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.SceneManagement;

public class MultiplayerRoundController : MonoBehaviour
{
    /// <summary>
    /// Static, so the UI and MultiplayerController read the same round number.
    /// </summary>
    public static int MultiplayerRoundCounter;
    public float timerAmountLeft;
    float preGameTimer = 30f;
    public bool isGameStarted;
    PhotonView view;
    public bool newRoundTriggered;
    /// <summary>
    /// A very large default, so the limit only matters on Level4, where Awake sets it to 240
    /// seconds; on other levels Awake sets the default back.
    /// </summary>
    public static float bloonTimePerRound = 100000000000000;
    public static float bloonTimeRemaining;

    private void Awake()
    {
        if(SceneManager.GetActiveScene().name == "Level4")
        {
            bloonTimePerRound = 240;
        }
        else
        {
            bloonTimePerRound = 100000000000000;
        }
        bloonTimeRemaining = bloonTimePerRound;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            // Disabled in single player, so Update, and with it the timer and RPCs, never runs.
            this.enabled = false;
        }

        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            view = GetComponent<PhotonView>();

            if (MultiplayerController.currentPlayerType == "bloon")
            {
                UpgradeShop.dollars = 100000000000;
            }
            if (MultiplayerController.currentPlayerType == "monkey")
            {
                UpgradeShop.dollars = 500; //Monkey instead rushes to first round and jumps ahead
            }
        }

        isGameStarted = false;
        newRoundTriggered = false;
        // The countdown starts at 30 seconds and keeps counting down after the game starts.
        timerAmountLeft = preGameTimer;
        MultiplayerRoundCounter = 1;
    }

    // Update is called once per frame
    void Update()
    {
        timerAmountLeft -= Time.deltaTime;
        if (isGameStarted)
        {
            bloonTimeRemaining -= Time.deltaTime;
        }
        // Only the master client sends the RPCs, so each start or round is broadcast once.
        if (PhotonNetwork.IsMasterClient)
        {
            // Holds once the 30-second countdown has run out, until the StartTheGame RPC sets
            // isGameStarted.
            if (timerAmountLeft <= 0 && !isGameStarted)
            {
                view.RPC("StartTheGame", RpcTarget.All);
            }

            if (newRoundTriggered)
            {
                view.RPC("StartNewRound", RpcTarget.All);
                // Cleared after sending, so one trigger starts one round.
                newRoundTriggered = false;
            }
        }

        // Running out of per-round time puts the bloon's health to zero, which the health code
        // treats as losing.
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer" && MultiplayerController.currentPlayerType == "bloon" && bloonTimeRemaining <= 0)
        {
            PlayerHealth.Health = 0; //lose the game
        }
    }

    [PunRPC]
    void StartNewRound()
    {
        // The counter rises first, so the first payout uses round 2.
        MultiplayerRoundCounter++;

        DestroySingleRoundObjects();
        // The bloon's time limit starts again each round.
        bloonTimeRemaining = bloonTimePerRound;
        if (MultiplayerController.currentPlayerType == "bloon")
        {
            //Reset abilities so the other player can use theirs
            BloonAbilityController.regenAmpUsedThisRound = false;
            BloonAbilityController.speedBoostUsedThisRound = false;
            BloonAbilityController.fortificationUsedThisRound = false;
            BloonAbilityController.empUsedThisRound = false;

            //Reset health, and reset corrosive
            PlayerHealth.FortificationHealth = 0;
            PlayerHealth.Health = PlayerHealth.PlayerMaxHealth;
            PlayerHealth.MOABHealth = PlayerHealth.MOABMaxHealth;
            PlayerHealth.playerCorrosiveTimeRemaining = 0f;

            //Teleport to the start
            GameObject.Find("Player").GetComponent<CharacterController>().enabled = false;
            GameObject.Find("Player").GetComponent<CharacterController>().transform.position = GameObject.Find("StartPoint").transform.position;
            GameObject.Find("Player").GetComponent<CharacterController>().enabled = true;
        }
        if (MultiplayerController.currentPlayerType == "bloon")
        {
            // Bloon income grows with the square of the round: round 2 pays (150 + 10) × 2 = 320,
            // and round 10 pays (150 + 50) × 10 = 2000.
            UpgradeShop.dollars += (150 + 5 * MultiplayerRoundCounter) * MultiplayerRoundCounter;
        }
        if (MultiplayerController.currentPlayerType == "monkey")
        {
            // Monkey income is linear: round 2 pays 200.
            UpgradeShop.dollars += 100 * MultiplayerRoundCounter;
        }
    }

    [PunRPC]
    void StartTheGame()
    {
        // The RPC can run on either player's object, so the flag is set on the local player's own
        // controller, the one left enabled.
        MultiplayerRoundController mrc = GetComponent<MultiplayerRoundController>(); //In order to specify which script to modify
        if (MultiplayerController.currentPlayerType == "bloon")
        {
            mrc = GameObject.Find("Player").GetComponent<MultiplayerRoundController>();
        }
        if (MultiplayerController.currentPlayerType == "monkey")
        {
            mrc = GameObject.Find("MonkeyPlayer(Clone)").GetComponent<MultiplayerRoundController>();
        }
        mrc.isGameStarted = true;
    }
    /// <summary>
    /// Flags every EndOfRoundDestroy in the scene through DestroyFlag, not by destroying it here.
    /// </summary>
    private void DestroySingleRoundObjects()
    {
        foreach (EndOfRoundDestroy automaticallyDestroyObject in FindObjectsOfType<EndOfRoundDestroy>())
        {
            automaticallyDestroyObject.DestroyFlag = true;
        }
    }

}
