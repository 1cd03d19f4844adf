/*
 * Sets up each spawned player and restores the local player's saved inventory. Copies owned by
 * other clients lose their inventory visualizer and UI document. The master client reads its own
 * "inv.dat" directly. Any other client asks the master through LoadClient, and the master sends
 * the file's bytes back to that one player through GetClientInv.
 */
using ItemDatabase;
using Photon.Pun;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UIElements;

public class PlayerMng : MonoBehaviourPunCallbacks
{
    public GameObject UIDoc;

    public PhotonView view;

    Inventory inv;
    // Start is called before the first frame update
    void Start()
    {
        // The object is named after the room's player count at the moment it starts.
        gameObject.name = PhotonNetwork.CurrentRoom.PlayerCount.ToString();
        string saveName = GameManager.Ref.saveName;
        view = GetComponent<PhotonView>();
        inv = GetComponent<Inventory>();

        if (!view.IsMine)
        {
            Destroy(GetComponent<SimpleInventoryVisualizer>());
            Destroy(UIDoc);
            return;
        }
        if (PhotonNetwork.IsMasterClient)
        {
            string path = saveName + "/" + PhotonNetwork.NickName;
            
            if (File.Exists(Path.Combine(Application.persistentDataPath, "saves", path, "inv.dat")))
            {
                byte[][] invByte = InventorySave.LoadInv(saveName, PhotonNetwork.NickName);
                inv = InventorySerialization.DeserializeInventoryFromBytes(invByte, inv);
            }
            else
            {
                Debug.Log("There is no saved inv");
            }
            
        } else
        {
            view.RPC("LoadClient", RpcTarget.MasterClient, PhotonNetwork.LocalPlayer.NickName, PhotonNetwork.LocalPlayer.ActorNumber);

        }
        Debug.Log("View is mine");
    }

    [PunRPC]
    public void LoadClient(string playerName, int actorNumber)
    {
        // The name arrives from a remote client and becomes a folder name, so it must resolve
        // inside the save folder; for example, "../other" is rejected.
        if (playerName == null || !IsInsideSaveFolder(GameManager.Ref.saveName, playerName))
        {
            Debug.Log("Invalid player name: " + playerName);
            return;
        }
        byte[][] invByte = InventorySave.LoadInv(GameManager.Ref.saveName, playerName);

        if(view == null)
        {
            view = GetComponent<PhotonView>();
        }
        view.RPC("GetClientInv", PhotonNetwork.CurrentRoom.GetPlayer(actorNumber), invByte, PhotonNetwork.NickName); 
    }

    /// <summary>
    /// Both paths are made absolute and stripped of trailing separators. The target counts as
    /// inside when it equals the base or starts with the base plus a separator, so a sibling folder
    /// such as "save2" next to "save" does not match.
    /// </summary>
    private static bool IsInsideSaveFolder(string saveName, string playerName)
    {
        string baseDir = Path.GetFullPath(Path.Combine(Application.persistentDataPath, "saves", saveName))
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        string target = Path.GetFullPath(Path.Combine(baseDir, playerName))
            .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
        return target == baseDir || target.StartsWith(baseDir + Path.DirectorySeparatorChar, StringComparison.Ordinal);
    }

    [PunRPC]
    public void GetClientInv(byte[][] invByte, string playerName)
    {
        Debug.Log(playerName);
        inv = GetComponent<Inventory>();
        inv = InventorySerialization.DeserializeInventoryFromBytes(invByte, inv); //DŮLEŽITÉ
    } 
}
