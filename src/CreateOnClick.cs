/*
 * Creates a Photon room named from the input field and picks a save folder name that does not
 * clash with an existing one. Whenever room creation fails, it retries with a numbered room name.
 * A static Ref keeps a single instance.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreateOnClick : MonoBehaviourPunCallbacks
{
    public TMP_InputField inputRoom;
    public bool saves = false;
    public string roomName;
    public string saveName;
    public SaveNameHolder saveNameHolder;
    public int i = 1;
    public bool opak = false;
    public static CreateOnClick Ref;
    private void Awake()
    {
        if (Ref != null)
        {
            Destroy(gameObject);
            return;
        }
        Ref = this;
    }
    void OnDestroy()
    {
        if (Ref == this)
        {
            Ref = null;
        }
    }
    public void createRoom()
    {
        if (saves == false)
        {
            // On a retry opak is set, so the numbered roomName from OnCreateRoomFailed is kept
            // instead of being read from the field again.
            if (opak == false)
            {
                roomName = inputRoom.text;
            }
            // Each existing folder equal to saveName at the moment it is reached adds an
            // underscore, so an existing "world" gives "world_".
            saveName = inputRoom.text;
            Directory.CreateDirectory(Application.persistentDataPath + "/saves");
            string[] folders = Directory.GetDirectories(Application.persistentDataPath + "/saves");
            foreach (string folder in folders)
            {
                if (Path.GetFileName(folder) == saveName)
                {
                    saveName += "_";
                }
            }
        }
        if (!string.IsNullOrEmpty(roomName))
        {
            saveNameHolder.saveName = saveName;
            PhotonNetwork.CreateRoom(roomName, new RoomOptions { MaxPlayers = 5,PublishUserId = true });
        }
        else
        {
            Debug.Log("Neni zadan nazev");
        }


    }
    public override void OnCreateRoomFailed(short returnCode, string message)
    {
        base.OnCreateRoomFailed(returnCode, message);
        Debug.Log(ErrorCode.GameIdAlreadyExists);
        Debug.Log(message);
        if (opak == true)
        {
            // Strips the previous number before appending i. "base" fails and becomes "base1",
            // then "base2". At i = 11 the two digits of 10 are removed, so "base10" becomes
            // "base11".
            int numberLength = (i - 1).ToString().Length;
            roomName = roomName.Remove(roomName.Length - numberLength);
        }
        opak = true;
        roomName += i;
        i++;
        createRoom();
    }
}
