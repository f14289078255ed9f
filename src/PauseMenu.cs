/*
 * Runs the in-game pause menu, toggled with Escape. Time stops only when not in an online room,
 * because an online match keeps running for both players. It also handles restarting, leaving to
 * the mode-select menu, quitting and toggling fullscreen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Photon.Pun;

public class PauseMenu : MonoBehaviour
{
    public GameObject PauseMenuCanvas;
    public GameObject GameUI;
    public static bool isPaused;

    private void Start()
    {
        // Looked up by name, so the HUD must be active when the scene starts.
        GameUI = GameObject.Find("GameUI");
        PauseMenuCanvas.SetActive(false);
        GameUI.SetActive(true);
    }

    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(isPaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }

    public void ResumeGame()
    {
        PauseMenuCanvas.SetActive(false);
        GameUI.SetActive(true);
        Time.timeScale = 1;
        isPaused = false;
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
    }
    public void PauseGame()
    {
        PauseMenuCanvas.SetActive(true);
        GameUI.SetActive(false);
        // Only offline play freezes time; online, the menu opens while the match goes on.
        if(PhotonNetwork.CurrentRoom == null)
        {
            Time.timeScale = 0;
        }
        isPaused = true;
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
    }
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        PauseMenuCanvas.SetActive(false);
        GameUI.SetActive(true);
        if (PhotonNetwork.CurrentRoom == null)
        {
            Time.timeScale = 1;
        }
        isPaused = false;
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void ReturnToMenu()
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {
            // Scene syncing is turned off, then the client leaves the room and disconnects, so
            // this client loads the menu scene on its own.
            PhotonNetwork.AutomaticallySyncScene = false;
            PhotonNetwork.LeaveRoom();
            PhotonNetwork.Disconnect();
        }
        // Restores normal time, since an offline pause set it to zero.
        Time.timeScale = 1;
        isPaused = false;
        SceneManager.LoadScene("SingleOrMulti");
        GameObject.Find("Button Press").GetComponent<AudioSource>().Play();
    }

    public void toggleFullscreen()
    {
        // Sets the display's native resolution first, then flips the fullscreen flag.
        Screen.SetResolution(Display.main.systemWidth, Display.main.systemHeight, Screen.fullScreen); //toggle fullscreen
        Screen.fullScreen = !Screen.fullScreen;
    }
}
