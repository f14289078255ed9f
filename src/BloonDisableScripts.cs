using UnityEngine;
using Photon.Pun;

public class BloonDisableScripts : MonoBehaviour
{
    PhotonView view;
    PhotonTransformView transformView;

    public PlayerMove playerMove;
    public PlayerHealth playerHealth;
    public MOABTurn moabTurn1;
    public MOABTurn moabTurn2;

    public GameObject bloonCM;

    // Start is called before the first frame update
    void Start()
    {
        view = GetComponent<PhotonView>();
        transformView = GetComponent<PhotonTransformView>();
        if (PhotonNetwork.CurrentRoom != null) // If in room, disable others
        {
            if (!view.IsMine)
            {
                playerMove.enabled = false;

                moabTurn1.enabled = false; //moab turn script on both must be turned off for the MOAB to stay still in base.
                moabTurn2.enabled = false;//

                Destroy(bloonCM); //we already have camera for self, this removes camera to stop multiple cameras showing at once
                GetComponent<MultiplayerRoundController>().enabled = false; // prevent extra round controllers being on to reduce lag

                //All UI elements being destroyed - We already have our own, just destroy theirs. We don't need it.
                GetComponent<MultiplayerUIController>().enabled = false ;
                Destroy(GameObject.Find("ConsumablesCanvas"));
            }
        }
        //If not in Room, i.e. singleplayer, disable the view and transformview, its not needed.
        else
        {
            view.enabled = false;
            transformView.enabled = false;
        }
   
    }

    
    void Update()
    {

    }
}
