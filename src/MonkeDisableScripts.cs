/*
 * Strips a networked monkey player down to its role on each client. In a room, only the owner of
 * the object keeps its controller, character controller, UI, tower placer, camera object, canvas,
 * and round and UI scripts, so the remote copy is only moved by its Photon views. Outside a room,
 * the Photon views themselves are disabled.
 */
using UnityEngine;
using Photon.Pun;
using Photon.Realtime;

public class MonkeDisableScripts : MonoBehaviour
{
    PhotonView view;
    public PhotonTransformView transformView;
    public PhotonAnimatorView animatorView;
    public MonkeyPlayerController MonkeyControllerCode;
    public MonkeyUIController MonkeyUIController;
    public CharacterController MonkeyCharacterController;
    public TowerPlacer towerPlacer;
    public GameObject MonkeyCM;
    public GameObject MonkeyCanvas;

    // Start is called before the first frame update
    void Start()
    {
        //Fetching the PhotonView in the player´s prefab
        view = GetComponent<PhotonView>();
        // Replaces any inspector value with the PhotonTransformView found on this object.
        transformView = GetComponent<PhotonTransformView>();

        //In a room, disable the local-only scripts on the other player's copy; outside a room, disable the network views
        if (PhotonNetwork.CurrentRoom != null)
        {
            if (!view.IsMine)
            {
                MonkeyControllerCode.enabled = false;
                MonkeyCharacterController.enabled = false;
                this.MonkeyUIController.enabled = false;
                towerPlacer.enabled = false;
                // The camera object is destroyed, not disabled, so the remote copy's camera cannot
                // render.
                Destroy(MonkeyCM);
                MonkeyCanvas.SetActive(false);
                // Turning off the remote copy's round and UI scripts means only the local player's
                // MultiplayerRoundController runs its timers and sends the RPCs.
                GetComponent<MultiplayerRoundController>().enabled = false;
                GetComponent<MultiplayerUIController>().enabled = false;
            }
        }
        else
        {
            view.enabled = false;
            transformView.enabled = false;
            animatorView.enabled = false;
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
