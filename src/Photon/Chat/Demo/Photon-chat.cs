/*
 * Chat helpers: a clickable label that asks the scene's ChatGui to show its channel, and a label
 * that warns until a chat app id is set.
 */
namespace Photon.Chat.Demo
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    public class ChannelSelector : MonoBehaviour, IPointerClickHandler
    {
        public string Channel;

        /// <summary>
        /// Keeps the stored name and the child label text in step.
        /// </summary>
        public void SetChannel(string channel)
        {
            this.Channel = channel;
            this.GetComponentInChildren<Text>().text = this.Channel;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Uses the first active ChatGui found; if there is none, this throws.
            FindObjectOfType<ChatGui>().ShowChannel(this.Channel);
        }
    }

    /// <summary>
    /// Update also runs in the editor, so the warning shows while editing and clears once an id
    /// exists.
    /// </summary>
    [ExecuteInEditMode]
    public class ChatAppIdCheckerUI : MonoBehaviour
    {
        public Text Description;

        public bool WizardOpenedOnce;

        public void Update()
        {
            string msg = string.Empty;
            if (string.IsNullOrEmpty(Photon.Pun.PhotonNetwork.PhotonServerSettings.AppSettings.AppIdChat))
            {
                msg = "<Color=Red>WARNING:</Color>\nPlease setup a Chat AppId in the PhotonServerSettings file.";

            }
            this.Description.text = msg;
        }
    }
}
