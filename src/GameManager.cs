/*
 * Runs the in-game session. Awake reads the save name and room, and the master client creates the
 * save folder; Start then has the master load map data, generate the map, and load buildings and
 * map manager data. Saving writes world data and the local inventory, then asks the other clients
 * by RPC to send their inventories to the master, which writes each one under that player's
 * folder. When leaving through mainMenu, the master closes the room only after every other
 * player's inventory has arrived. Clients send theirs and then disconnect.
 */
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameManager : MonoBehaviourPunCallbacks
{
    public string roomName;
    public string saveName;
    private byte[][][] Inventar;

    private int countOfPlayers;
    Dictionary<string, byte[][]> dictInventory = new Dictionary<string, byte[][]>();
    ItemDatabase.Inventory inv;
    public ItemDatabase.Inventory inv2;
    public PhotonView view;

    public string objectName;

    public static GameManager Ref;
    private void Awake()
    {
        saveName = FindObjectOfType<SaveNameHolder>().saveName;
        roomName = PhotonNetwork.CurrentRoom.Name;
        // The folder is created before the duplicate check, so a second GameManager still creates
        // it before destroying itself.
        if (PhotonNetwork.LocalPlayer.IsMasterClient == true)
        {
            Directory.CreateDirectory(Path.Combine(Application.persistentDataPath + "/saves", saveName));
        }
        if (Ref != null)
        {
            Debug.LogWarning("Další manažer od Bramerex ve scéně");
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
    public void Start()
    {
        view = GetComponent<PhotonView>();
        inv = FindObjectOfType<ItemDatabase.Inventory>();
        if (PhotonNetwork.IsMasterClient == true)
        {
            // Map data is loaded before generateMap runs; buildings and MapManager data are loaded
            // after it.
            GetComponent<mapGeneration>().loadData();
            GetComponent<mapGeneration>().generateMap();
            GetComponent<BuildingManager>().loadData();
            GetComponent<MapManager>().loadData();
        }

    }

    public void mainMenu()
    {
        GetComponent<BuildingManager>().SaveData();
        GetComponent<mapGeneration>().SaveData();
        GetComponent<MapManager>().SaveData();
        InventorySave.SaveInv(InventorySerialization.SerializeInventoryToBytes(inv).ToArray(), saveName, PhotonNetwork.LocalPlayer.NickName);


        // Records the player count for SaveInvClients to compare against. With only this player
        // there is nobody to wait for, so it leaves at once.
        countOfPlayers = PhotonNetwork.CurrentRoom.PlayerCount;
        Debug.Log(countOfPlayers);
        dictInventory.Clear();
        if (countOfPlayers == 1)
        {
            Leave();
        }
        else
            view.RPC("SaveClients", RpcTarget.Others);
    }
    public void Save()
    {
        GetComponent<BuildingManager>().SaveData();
        GetComponent<mapGeneration>().SaveData();
        GetComponent<MapManager>().SaveData();
        InventorySave.SaveInv(InventorySerialization.SerializeInventoryToBytes(inv).ToArray(), saveName, PhotonNetwork.LocalPlayer.NickName);


        view.RPC("SaveClients", RpcTarget.Others);
    }

    public void clientMainMenu()
    {

        view.RPC("SaveInvClient", RpcTarget.MasterClient,InventorySerialization.SerializeInventoryToBytes(inv).ToArray(), PhotonNetwork.LocalPlayer.NickName);
        // Sends the queued RPC immediately, so it goes out before ClientDis disconnects.
        PhotonNetwork.SendAllOutgoingCommands();
        ClientDis();
    }
    public override void OnMasterClientSwitched(Player newMasterClient)
    {
        // Any change of master ends the session for this client and returns it to the Loading
        // scene.
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("Loading");
    }
    public override void OnPlayerEnteredRoom(Player newPlayer)
    {
        base.OnPlayerEnteredRoom(newPlayer);
        Debug.Log("new Player connected");
        if (PhotonNetwork.IsMasterClient == true)
        {
            string saveFolder = Path.GetFullPath(Path.Combine(Application.persistentDataPath + "/saves", saveName));
            string playerFolder = Path.GetFullPath(Path.Combine(saveFolder, newPlayer.NickName));
            // The resolved path must lie inside the save folder. A NickName such as "../x"
            // resolves outside and is rejected, and the separator check stops "world2" from
            // counting as inside "world".
            if (playerFolder == saveFolder || playerFolder.StartsWith(saveFolder + Path.DirectorySeparatorChar))
            {
                Directory.CreateDirectory(playerFolder);
            }
            else
            {
                Debug.LogWarning("Neplatné jméno hráče: " + newPlayer.NickName);
            }
        }
    }

    public void ClientDis()
    {
        Debug.Log("odpojuji");
        PhotonNetwork.Disconnect();
        Destroy(FindObjectOfType<SaveNameHolder>().gameObject);
        SceneManager.LoadScene("Loading");
    }
    void Leave()
    {
        // Closing and hiding the room and setting PlayerTtl to 0 before disconnecting stops new
        // joins and keeps no inactive players.
        PhotonNetwork.CurrentRoom.IsOpen = false;
        PhotonNetwork.CurrentRoom.PlayerTtl = 0;
        PhotonNetwork.CurrentRoom.IsVisible = false;
        PhotonNetwork.Disconnect();
        Destroy(FindObjectOfType<SaveNameHolder>().gameObject);
        SceneManager.LoadScene("Loading");

    }
    [PunRPC]
    public void SaveInvClient(byte[][] invByte, string playerInvName)
    {
        InventorySave.SaveInv(invByte, saveName, playerInvName);

    }


    [PunRPC]
    public void SaveClients()
    {
        // Each client answers with its own serialized inventory and nickname, addressed only to
        // the master.
        view.RPC("SaveInvClients", RpcTarget.MasterClient,InventorySerialization.SerializeInventoryToBytes(inv).ToArray(), PhotonNetwork.LocalPlayer.NickName);
    }

    [PunRPC]
    public void SaveInvClients(byte[][] invByte, string playerInvName)
    {
        InventorySave.SaveInv(invByte, saveName, playerInvName);
        // Entries are keyed by player name, so a repeated reply replaces an entry instead of
        // adding one. Example: with countOfPlayers 3, the master leaves after the second distinct
        // inventory arrives.
        dictInventory[playerInvName] = invByte;
        if (dictInventory.Count == countOfPlayers - 1)
        {
            Leave();
        }
        else
            Debug.Log("Nedostatek inventaru");

    }
}
