// A plain stand-in for Photon PUN (and its server, in the same process), written for this project:
// the chat demo's panel, as far as the channel labels use it.
using UnityEngine;
using UnityEngine.UI;

namespace Photon.Chat.Demo
{
    public class ChatGui : MonoBehaviour
    {
        /// <summary>The channel last selected.</summary>
        public string selectedChannelName;
        /// <summary>Shows the selected channel's name.</summary>
        public Text CurrentChannelText;

        /// <summary>Selects the channel and shows its name; an empty name is ignored.</summary>
        public void ShowChannel(string channelName)
        {
            if (string.IsNullOrEmpty(channelName))
            {
                return;
            }
            selectedChannelName = channelName;
            if (CurrentChannelText != null)
            {
                CurrentChannelText.text = channelName;
            }
        }
    }
}
