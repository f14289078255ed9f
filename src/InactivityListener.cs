/*
 * In multiplayer mode, kicks the player after 7 minutes (420 seconds) with no key or button held,
 * and ends the game if the room is lost outside the Lobby.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

public class InactivityListener : MonoBehaviour
{

    private float TimeElapsed;
    //Kick time 7 minutes
    private float KickTimer = 7 * 60;

    void Update()
    {
        if (SingleOrMultiSelect.SingleOrMulti == "Multiplayer")
        {

            // anyKey stays true while a key or button is held, so holding one keeps the timer at
            // zero.
            if (Input.anyKey)
            {
                TimeElapsed = 0;
            }

            TimeElapsed += Time.deltaTime;

            if(TimeElapsed >=  KickTimer)
            {
                // Clears any pause or slow-motion so the loaded scene runs at normal speed.
                Time.timeScale = 1;
                PhotonNetwork.AutomaticallySyncScene = false;
                if (PhotonNetwork.CurrentRoom != null)
                {
                    PhotonNetwork.LeaveRoom(); //if was in a room, leave it
                }
                PhotonNetwork.Disconnect(); //disconnect from photon
                Cursor.lockState = CursorLockMode.None;
                SceneManager.LoadScene("SingleOrMulti");
            }

            // In the Lobby there is no room yet, so a null room there is expected and not treated
            // as a disconnect.
            if (SceneManager.GetActiveScene().name != "Lobby")
            {
                if (PhotonNetwork.CurrentRoom == null)
                {
                    MultiplayerController.reasonForEnd = "Disconnect";
                    GameObject.Find("EventSystem").GetComponent<UIController>().EndGame();
                }
            }
        }
    }
}
