using UnityEngine;
using Photon.Pun;

public class Loading : MonoBehaviourPunCallbacks
{
    // Start is called before the first frame update
    void Start()
    {
        // Connects with the project's PhotonServerSettings; the room calls in the other scripts
        // need this connection first.
        PhotonNetwork.ConnectUsingSettings();
    }
}
