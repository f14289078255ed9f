/*
 * Runs the in-game HUD. It caches scene UI objects by name, copies static game state into them
 * each frame (money, lives, round, end reason, slow effects and ability availability), pauses
 * while a menu is open outside a Photon room, and writes the sound toggles back to
 * SoundController. Awake must run before Start and Update, since both use the cached references.
 * EndGame and ReturnToMenu are public entry points that freeze the game on finish and leave for
 * the SingleOrMulti scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Image = UnityEngine.UI.Image;
using Photon.Pun;

public class UIController : MonoBehaviour
{
    /// <summary>
    /// Cached once in Awake. GameObject.Find returns only active objects, so these references are
    /// what keep hidden panels such as EndCanvas reachable later.
    /// </summary>
    GameObject RoundCountText, DollarsText, UpgradeMenu, EndMenu, EndText, LivesCountText, ThirdPersonCm, EffectsToggle, SoundToggle, IceOverlay, GlueOverlay, BloonTimeRemaining, BloonTimeRemainingText, SpeedBoostAvailable, RegenBoostAvailable, FortificationAvailable;
    /// <summary>
    /// White at full and zero alpha, the two targets the overlays fade toward.
    /// </summary>
    Color fadeInColor, fadeOutColor;
    /// <summary>
    /// Shop visibility, flipped by the E key; it starts hidden.
    /// </summary>
    bool UpgradeMenuActive = false;
    void Awake()
    {
        RoundCountText = GameObject.Find("RoundCountText");
        DollarsText = GameObject.Find("DollarsText");
        UpgradeMenu = GameObject.Find("ShopCanvas");
        EndMenu = GameObject.Find("EndCanvas");
        LivesCountText = GameObject.Find("LivesCount");
        EndText = GameObject.Find("EndText");
        ThirdPersonCm = GameObject.Find("3rdPersonCm");
        EffectsToggle = GameObject.Find("Effects");
        SoundToggle = GameObject.Find("Music");
        SpeedBoostAvailable = GameObject.Find("SpeedBoostAvailability");
        RegenBoostAvailable = GameObject.Find("RegenBoostAvailability");
        FortificationAvailable = GameObject.Find("FortificationAvailability");
        // Hidden only after it has been found, since Find could not locate it once inactive.
        EndMenu.SetActive(false);
        IceOverlay = GameObject.Find("IceOverlay");
        GlueOverlay = GameObject.Find("GlueOverlay");
        fadeInColor = new Color(1, 1, 1, 1);
        fadeOutColor = new Color(1, 1, 1, 0);
        BloonTimeRemaining = GameObject.Find("BloonTimeRemaining");
        BloonTimeRemainingText = GameObject.Find("BloonTimeRemainingText");
    }

    // Start is called before the first frame update
    void Start()
    {
        // The bloon timer is shown only in multiplayer.
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            BloonTimeRemaining.SetActive(false);
            BloonTimeRemainingText.SetActive(false);
        }
        // The toggles start from the stored settings, so the write-back at the end of Update keeps
        // those settings.
        if (SoundController.effectsOn == false)
        {
            EffectsToggle.GetComponent<Toggle>().isOn = false;
        }
        if (SoundController.musicOn == false)
        {
            SoundToggle.GetComponent<Toggle>().isOn = false;
        }
        UpgradeMenu.SetActive(UpgradeMenuActive);
        // Both overlays start fully transparent.
        IceOverlay.GetComponent<Image>().color = fadeOutColor;
        GlueOverlay.GetComponent<Image>().color = fadeOutColor;
    }

    // Update is called once per frame
    void Update()
    {
        

        //Pauses game if in singleplayer when player opens up mneu
        if (PhotonNetwork.CurrentRoom == null)
        {
            // With no Photon room, an open UI sets the time scale to 0, which also stops
            // WaitForSeconds timers and makes Time.deltaTime 0, so the overlay fades below hold
            // still.
            if (CursorController.UIopen == true)
            {
                Time.timeScale = 0f;
                ThirdPersonCm.SetActive(false);
            }
            else
            {
                Time.timeScale = 1f;
                ThirdPersonCm.SetActive(true);
            }
        }



        //checks for end and displays end menu
        if (RoundController.GameFinished == true)
        {
            // Called every frame while the game is finished. It runs after the pause block, so its
            // zero time scale wins even when that block has just set 1.
            EndGame();
        }

        //Fade elements in/out based on slowingReason variable in the player move class
        if (MultiplayerController.currentPlayerType == "bloon")
        {
            if (PlayerMove.slowingReason == "ice" || PlayerMove.isPlayerFrozen == true)
            {
                // Each frame closes deltaTime × 10 of the remaining gap. At 60 fps that is about a
                // sixth, so alpha goes 0, 0.17, 0.31 and approaches 1 without overshooting.
                IceOverlay.GetComponent<Image>().color = Color.Lerp(IceOverlay.GetComponent<Image>().color, fadeInColor, Time.deltaTime * 10f);
            }
            else
            {
                IceOverlay.GetComponent<Image>().color = Color.Lerp(IceOverlay.GetComponent<Image>().color, fadeOutColor, Time.deltaTime * 10f);
            }
            if (PlayerMove.slowingReason == "glue")
            {
                GlueOverlay.GetComponent<Image>().color = Color.Lerp(GlueOverlay.GetComponent<Image>().color, fadeInColor, Time.deltaTime * 10f);
            }
            else
            {
                GlueOverlay.GetComponent<Image>().color = Color.Lerp(GlueOverlay.GetComponent<Image>().color, fadeOutColor, Time.deltaTime * 10f);
            }

            //when the e button is pressed it will open/close the shop menu depending on whether they are open or closed
            if (Input.GetKeyDown("e"))
            {
                UpgradeMenuActive = !UpgradeMenuActive;
                UpgradeMenu.SetActive(UpgradeMenuActive);
            }
            // An exception in any of the three checks is swallowed, and the indicators after it
            // keep their state from the previous frame.
            try
            {
                if (BloonAbilityController.speedBoostUsedThisRound == false && BloonAbilityController.speedBoostPurchased)
                {
                    SpeedBoostAvailable.SetActive(true);
                }
                else
                {
                    SpeedBoostAvailable.SetActive(false);
                }
                if (BloonAbilityController.regenAmpUsedThisRound == false && BloonAbilityController.regenAmpPurchased)
                {
                    RegenBoostAvailable.SetActive(true);
                }
                else
                {
                    RegenBoostAvailable.SetActive(false);
                }
                if (BloonAbilityController.fortificationUsedThisRound == false && BloonAbilityController.fortificationPurchased)
                {
                    FortificationAvailable.SetActive(true);
                }
                else
                {
                    FortificationAvailable.SetActive(false);
                }
            }
            catch
            {

            }
        }
        if (MultiplayerController.currentPlayerType == "bloon")
        {
            // Lives are shown only to the bloon player.
            LivesCountText.GetComponent<Text>().text = PlayerHealth.PlayerLives.ToString();
        }
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            RoundCountText.GetComponent<Text>().text = RoundController.RoundCounter.ToString();
        }
        // Mathf.RoundToInt sends halves to the even neighbour, so 12.5 dollars shows as "$12" and
        // 13.5 as "$14".
        DollarsText.GetComponent<Text>().text = "$" + Mathf.RoundToInt(UpgradeShop.dollars).ToString();

        //checks reasonForEnd variable in round controller and determines what the text should display at the end
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            // Any end reason other than "win", including an unset one, reads as Game Over.
            if (RoundController.reasonForEnd == "win")
            {
                EndText.GetComponent<Text>().text = "You Won!";
            }
            else
            {
                EndText.GetComponent<Text>().text = "Game Over";
            }
        }
        
        //checks reasonForEnd variable in round controller and determines what the text should display at the end
        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            if (RoundController.reasonForEnd == "win")
            {
                EndText.GetComponent<Text>().text = "You Won!";
            }
            else
            {
                EndText.GetComponent<Text>().text = "Game Over";
            }
        }
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            //displays game timer at top of screen in multiplayer
            BloonTimeRemaining.GetComponent<Text>().text = Mathf.RoundToInt(MultiplayerRoundController.bloonTimeRemaining).ToString();
            // A reason matching none of the four strings leaves the text as it was.
            if (MultiplayerController.reasonForEnd == "PlayerLeft")
            {
                EndText.GetComponent<Text>().text = "Player Left";

            }
            if (MultiplayerController.reasonForEnd == "YouWon")
            {
                EndText.GetComponent<Text>().text = "You Won!";
            }
            if (MultiplayerController.reasonForEnd == "YouLost")
            {
                EndText.GetComponent<Text>().text = "You Lost";
            }
            if (MultiplayerController.reasonForEnd == "Disconnect")
            {
                EndText.GetComponent<Text>().text = "Disconnected";
            }
        }
        // After Start, the on-screen toggles are the source of the settings and are copied into
        // SoundController every frame.
        if (SoundToggle.GetComponent<Toggle>().isOn)
        {
            SoundController.musicOn = true;
        }
        else
        {
            SoundController.musicOn = false;
        }
        if (EffectsToggle.GetComponent<Toggle>().isOn)
        {
            SoundController.effectsOn = true;
        }
        else
        {
            SoundController.effectsOn = false;
        }
    }
    /// <summary>
    /// In multiplayer, scene syncing is switched off before leaving, so the room no longer loads
    /// scenes for this client; then it leaves the room and disconnects.
    /// </summary>
    public void ReturnToMenu()
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            PhotonNetwork.AutomaticallySyncScene = false;
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.Disconnect();
        }
        // Time.timeScale persists across scene loads, so the zero left by a pause or EndGame is
        // cleared here.
        Time.timeScale = 1f;
        SceneManager.LoadScene("SingleOrMulti");
        // LoadScene finishes at the next frame, so the current scene's Button Press source can
        // still be found and played.
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
    }
    /// <summary>
    /// Freezes time, hides the shop and shows the end canvas through cached references, since both
    /// panels may be inactive and so cannot be found by name.
    /// </summary>
    public void EndGame()
    {
        Time.timeScale = 0;
        UpgradeMenu.SetActive(false);
        EndMenu.SetActive(true);
    }
}
