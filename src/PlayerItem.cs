/*
 * A player-list entry in the room panel: it shows a player's nickname and chosen avatar. On the
 * local player's own row it also shows the avatar button, which switches that player's avatar
 * between bloon and monkey; every client's rows follow the change.
 */
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using ExitGames.Client.Photon;

public class PlayerItem : MonoBehaviourPunCallbacks
{
    public Text playerName;
    public Text playerAvatar;
    public GameObject avatarButton;

    Player player;

    private void Awake()
    {
        // Hidden on every row until ApplyLocalChanges shows it on the local player's.
        avatarButton.SetActive(false);
    }

    public void SetPlayerInfo(Player _player)
    {
        player = _player;
        playerName.text = _player.NickName;
        UpdatePlayerItem(_player);
    }

    public void ApplyLocalChanges()
    {
        avatarButton.SetActive(true);
    }

    /// <summary>
    /// Switches the local player's "playerAvatar" between 0 (bloon) and 1 (monkey); an unset
    /// avatar becomes the bloon. The row itself changes when OnPlayerPropertiesUpdate arrives.
    /// </summary>
    public void OnClickAvatar()
    {
        Hashtable properties = new Hashtable();
        if (PhotonNetwork.LocalPlayer.CustomProperties["playerAvatar"] is 0)
        {
            properties["playerAvatar"] = 1;
        }
        else
        {
            properties["playerAvatar"] = 0;
        }
        PhotonNetwork.LocalPlayer.SetCustomProperties(properties);
    }

    public override void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps)
    {
        if (player == targetPlayer)
        {
            UpdatePlayerItem(targetPlayer);
        }
    }

    void UpdatePlayerItem(Player _player)
    {
        object avatar = _player.CustomProperties["playerAvatar"];
        if (avatar is 0)
        {
            playerAvatar.text = "Bloon";
        }
        else if (avatar is 1)
        {
            playerAvatar.text = "Monkey";
        }
        else
        {
            playerAvatar.text = "";
        }
    }
}
