/*
 * Chooses and spawns the map and records that choice in "map.dat" in the save folder. On the first
 * generation, a random typ1 prefab is instantiated over the network and isGenerated becomes 1.
 * Once loadData has restored the saved name and flag, the same prefab is spawned again by name. So
 * loadData has to run before generateMap for a saved map to be reused. loadData also hands
 * objectsGenerated to the MapManager on the same object.
 */
using System;
using System.IO;
using UnityEngine;
using Photon.Pun;

public class mapGeneration : MonoBehaviour
{

    public string roomName;
    public string saveName;
    public GameObject[] typ1;
    public int isGenerated;
    public GameObject generMap1;
    public string generatedMapName1;

    // Start is called before the first frame update
    void Start()
    {
        roomName = GameManager.Ref.roomName;
        saveName = GameManager.Ref.saveName;
    }

    public void generateMap()
    {
        if (isGenerated == 0)
        {
            generMap1 = PhotonNetwork.Instantiate(typ1[UnityEngine.Random.Range(0, typ1.Length)].name, Vector3.zero, Quaternion.identity);
            isGenerated = 1;
        }
        else
        {
            generMap1 = PhotonNetwork.Instantiate(generatedMapName1, Vector3.zero, Quaternion.identity);
        }
    }

    public void SaveData()
    {
       dataClass data = new dataClass();
       // The clone suffix is removed so the name can be passed straight to
       // PhotonNetwork.Instantiate on the next load.
       data.generatedMapName1 = generMap1.name.Replace("(Clone)", "");
       data.isGenerated = isGenerated;
       data.objectsGenerated = 1;

        saving.SaveData(saveName, "map.dat", data);
    }


    public void loadData()
    {
        if (File.Exists(Path.Combine(Application.persistentDataPath, "saves", saveName, "map.dat")))
        {
            dataClass Data = saving.LoadData<dataClass>(saveName, "map.dat");
            generatedMapName1 = Data.generatedMapName1;
            isGenerated = Data.isGenerated;
            GetComponent<MapManager>().isGenerated = Data.objectsGenerated;
            Debug.Log("Map data loaded!");
        }
        else
        {
            isGenerated = 0;
            Debug.Log("Map not generated");
        }
       
    }


    [Serializable]
    public class dataClass
    {
        public string generatedMapName1;
        public int isGenerated;
        public int objectsGenerated;
    }

}
