// Stand-in for ChatGui, the GUI of Photon's chat demo (outside code): it only shows the channel it is asked to.
using UnityEngine;

public class ChatGui : MonoBehaviour
{
    public string selectedChannelName;

    public void ShowChannel(string channelName)
    {
        selectedChannelName = channelName;
        Debug.Log("Chat: showing channel " + channelName);
    }
}
