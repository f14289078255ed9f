/*
 * Drives the shared match HUD from the local MultiplayerRoundController: the pre-game countdown,
 * its caption and the round number. It also shows the free-play offer at round 21 and moves the
 * money display for the monkey side. In single player, it hides the shared canvas.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerUIController : MonoBehaviour
{
    public Text roundTimerText;
    public Text roundDescriptionText;
    public Text roundCountText;
    public GameObject freePlayCanvas;
    public MultiplayerRoundController multiplayerRoundController;

    // Start is called before the first frame update
    void Start()
    {
        // The canvas is found before it is hidden, because GameObject.Find cannot find inactive
        // objects; the stored reference is what later shows it again.
        freePlayCanvas = GameObject.Find("FreePlayCanvas");
        freePlayCanvas.SetActive(false);

        if (SingleOrMultiSelect.SingleOrMulti == "Singleplayer")
        {
            GameObject.Find("MultiplayerSharedCanvas").SetActive(false);
        }
        else
        {
            roundTimerText = GameObject.Find("MultiplayerRoundTimer").GetComponent<Text>();
            roundDescriptionText = GameObject.Find("MultiplayerRoundDescription").GetComponent<Text>();
            multiplayerRoundController = GetComponent<MultiplayerRoundController>();
            roundCountText = GameObject.Find("RoundCountText").GetComponent<Text>();
        }

        // The monkey side has no lives display, so money and coin are moved up to y = 24.
        if (MultiplayerController.currentPlayerType == "monkey")
        {
            GameObject.Find("DollarsText").GetComponent<RectTransform>().anchoredPosition = new Vector2(GameObject.Find("DollarsText").GetComponent<RectTransform>().anchoredPosition.x, 24);
            GameObject.Find("Coin").GetComponent<RectTransform>().anchoredPosition = new Vector2(GameObject.Find("Coin").GetComponent<RectTransform>().anchoredPosition.x, 24);
        }

    }

    // Update is called once per frame
    void Update()
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            // Stays shown every frame at round 21 until FreePlaySelected sets inFreePlay and hides
            // it.
            if(MultiplayerRoundController.MultiplayerRoundCounter == 21 && !MultiplayerController.inFreePlay)
            {
                freePlayCanvas.SetActive(true);
            }
            // Rounds the remaining seconds, so 12.6 shows as 13.
            roundTimerText.text = Mathf.RoundToInt(multiplayerRoundController.timerAmountLeft).ToString();

            if (!multiplayerRoundController.isGameStarted)
            {
                roundDescriptionText.text = "Game starts in:";
            }
            else
            {
                roundDescriptionText.text = "";
                // Once the game starts, the timer text is turned off and never turned back on
                // here.
                roundTimerText.enabled = false;
            }

            roundCountText.text = MultiplayerRoundController.MultiplayerRoundCounter.ToString();
        }
    }
}
