/*
 * Keeps the sound and effects toggles in step with the static SoundController flags and starts the
 * Photon connection for multiplayer. Start copies the flags onto the toggles once, then Update
 * writes the toggles back into the flags every frame. Clicking connect sets the nickname and
 * multiplayer mode, and a successful master connection loads the Lobby scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using UnityEngine.SceneManagement;

public class ConnectToServer : MonoBehaviourPunCallbacks
{

    public InputField usernameInput;
    public Text buttonText;
    public GameObject SoundToggle;
    public GameObject EffectsToggle;

    private void Start()
    {
        Time.timeScale = 1;

        // This must run before the first Update; otherwise the toggles' scene defaults would
        // overwrite the stored flags.
        if(!SoundController.effectsOn)
        {
            EffectsToggle.GetComponent<Toggle>().isOn = false;
        }

        if(!SoundController.musicOn)
        {
            SoundToggle.GetComponent<Toggle>().isOn = false;
        }
          
    }

    private void Update()
    {
        //Toggling of audio/music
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
    public void OnClickConnect()
    {
        PhotonNetwork.NickName = usernameInput.text;
        buttonText.text = "Connecting...";
        SingleOrMultiSelect.SingleOrMulti = "Multiplayer";
        // Lets the other clients follow the master client's scene loads once in a room.
        PhotonNetwork.AutomaticallySyncScene = true;
        PhotonNetwork.ConnectUsingSettings();
    }
    public override void OnConnectedToMaster()
    {
        SceneManager.LoadScene("Lobby");
    }

}
