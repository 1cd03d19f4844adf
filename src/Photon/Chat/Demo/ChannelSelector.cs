using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Photon.Chat.Demo
{
    public class ChannelSelector : MonoBehaviour, IPointerClickHandler
    {
        public string Channel;

        public void SetChannel(string channel)
        {
            this.Channel = channel;
            // The label is taken from the first Text component among the children.
            this.GetComponentInChildren<Text>().text = this.Channel;
        }

        /// <summary>We want to switch channels, so we find skip to the next channel. Easy as this demo only has two.</summary>
        /// <param name="eventData">Not used.</param>
        public void OnPointerClick(PointerEventData eventData)
        {
            // ChatGui is looked up on each click, and the stored channel name is passed to it.
            FindObjectOfType<ChatGui>().ShowChannel(this.Channel);
        }
    }
}
