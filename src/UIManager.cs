/*
 * Sets the Photon nickname from the input field. It can also use this button's child label as both
 * room and save name and create a room through CreateOnClick with saves set.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public TMP_InputField nickName;

    public void SavedGameLoader()
    {
        CreateOnClick.Ref.saves = true;
        CreateOnClick.Ref.roomName = GetComponentInChildren<TextMeshProUGUI>().text;
        CreateOnClick.Ref.saveName = GetComponentInChildren<TextMeshProUGUI>().text;
        CreateOnClick.Ref.createRoom();
    }

    public void SetNickname()
    {
        PhotonNetwork.NickName = nickName.text;
    }

}
