/*
 * Joins the Photon room named in the input field. Once the join succeeds it loads the "game"
 * scene; a failed join only logs the message and the return code.
 */
using UnityEngine;
using Photon.Pun;
using UnityEngine.SceneManagement;
using UnityEngine.UIElements;
using TMPro;
using Image = UnityEngine.UI.Image;


public class JoinRoom : MonoBehaviourPunCallbacks
{
    public TMP_InputField joinRoomName;
    public SaveNameHolder passManager_obj;


    public override void OnJoinedRoom()
    {
        PhotonNetwork.LoadLevel("game");
    }

    public void joinRoom()
    {
        PhotonNetwork.JoinRoom(joinRoomName.text);
        Debug.Log(joinRoomName.text);
    }
    public override void OnJoinRoomFailed(short returnCode, string message)
    {
        base.OnJoinRoomFailed(returnCode, message);
        Debug.Log(message);
        Debug.Log(returnCode);
    }
}
