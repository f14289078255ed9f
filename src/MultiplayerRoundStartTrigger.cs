/*
 * Lets the bloon start the next round by touching the object named EndPoint. The touch is
 * broadcast to all clients, and only the master client acts on it. The master sets
 * newRoundTriggered on its local round controller, whose Update then sends StartNewRound to
 * everyone.
 */
using UnityEngine;
using Photon.Pun;

public class MultiplayerRoundStartTrigger : MonoBehaviour
{
    PhotonView view;
    // Start is called before the first frame update
    void Start()
    {
        view = GetComponent<PhotonView>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider collider)
    {
        // Only the bloon side in multiplayer reports reaching EndPoint, so one touch sends one
        // RPC.
        if (MultiplayerController.currentPlayerType == "bloon" && SingleOrMultiSelect.SingleOrMulti == "Multiplayer" && collider.name == "EndPoint")
        {
            view.RPC("TriggerNewRound", RpcTarget.All);
        }
    }

    [PunRPC]
    void TriggerNewRound()
    {
        // Every client receives the RPC, but only the master sets the flag, since only its round
        // controller broadcasts rounds.
        if (PhotonNetwork.IsMasterClient)
        {
            if (MultiplayerController.currentPlayerType == "bloon")
            {
                GetComponent<MultiplayerRoundController>().newRoundTriggered = true;
            }
            if (MultiplayerController.currentPlayerType == "monkey")
            {
                GameObject.Find("MonkeyPlayer(Clone)").GetComponent<MultiplayerRoundController>().newRoundTriggered = true;
            }
        }
    }
}
