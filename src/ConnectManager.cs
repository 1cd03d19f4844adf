/*
 * Connects to Photon with a random UserId, joins the lobby once the master server is reached, then
 * loads the MainMenu scene.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ConnectManager : MonoBehaviourPunCallbacks
{
    void Start()
    {
        // The id is a float converted to a string, such as 153.2841, drawn from the range 1 to
        // 300.
        PhotonNetwork.AuthValues = new AuthenticationValues { UserId = Random.Range(1f, 300f).ToString()};
        PhotonNetwork.ConnectUsingSettings();
    }

    public override void OnConnectedToMaster()
    {
        PhotonNetwork.JoinLobby();
        Debug.Log(PhotonNetwork.NetworkingClient.AppVersion);
    }
    public override void OnJoinedLobby()
    {
        Debug.Log(PhotonNetwork.NickName);
        SceneManager.LoadScene("MainMenu");
    }
}
