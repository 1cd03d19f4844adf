/*
 * Saves and restores placed buildings for the current save. SaveData turns each GameObject in
 * buildings into a dataClass tuple of position floats, rotation floats and prefab name, then
 * writes the list to buildings.dat through saving. loadData reads that list back, instantiates
 * each prefab from Resources and marks it polozeno. Start copies the room and save names from
 * GameManager.Ref, so that manager must already be awake. buildingStation adds entries to
 * buildings and removes them as pieces are placed or destroyed.
 */
using Photon.Pun;
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class BuildingManager : MonoBehaviourPunCallbacks
{
    public string roomName;
    public string saveName;
    public List<GameObject> buildings = new List<GameObject>();
    public void Start()
    {
        roomName = GameManager.Ref.roomName;
        saveName = GameManager.Ref.saveName;
        
    }
    public void SaveData()
    {
        dataClass save = new dataClass();
        // An empty list is only logged; the empty list is still written below.
        if (buildings.Count == 0)
        {
            Debug.Log("Žádná budova");
        }
        List<Tuple<List<float>, List<float>,string>> buildingsList = new List<Tuple<List<float>, List<float>, string>>();
        foreach (GameObject building in buildings)
        {
            // Unity names instances like "Wall(Clone)". Stripping the suffix leaves "Wall", which
            // is the name loadData passes to Resources.Load.
            buildingsList.Add(save.SetBuildingData(building.transform, building.name.Replace("(Clone)", "")));
        }
        save.buildingsList = buildingsList;
        saving.SaveData(saveName, "buildings.dat", save.buildingsList);
        Debug.Log("Buildings data saved!");

    }
    public void loadData()
    {
        string ulozsoubor = Application.persistentDataPath;
        string saveFolder = Path.Combine(ulozsoubor+"/saves", saveName);
        if (File.Exists(Path.Combine(saveFolder, "buildings.dat")))
        {
            // Item1 holds x,y,z and Item2 holds x,y,z,w, the same order in which dataClass writes
            // them.
            List<Tuple<List<float>, List<float>, string>> buildingsList = saving.LoadData<List<Tuple<List<float>, List<float>, string>>>(saveName, "buildings.dat");
            foreach (Tuple<List<float>, List<float>, string> data in buildingsList)
            {
                GameObject buildingPrefab = (GameObject)Resources.Load(data.Item3, typeof(GameObject));
                Vector3 position = new Vector3(data.Item1[0], data.Item1[1], data.Item1[2]);
                Quaternion rotation = new Quaternion(data.Item2[0], data.Item2[1], data.Item2[2], data.Item2[3]);
                GameObject building = Instantiate(buildingPrefab, position, rotation);
                // Loaded buildings are marked placed and added to buildings, so the next SaveData
                // writes them again.
                building.GetComponentInChildren<Buildable>().polozeno = true;
                buildings.Add(building);
            }
            Debug.Log("Buildings data loaded!");
        }
        else
        {
            Debug.Log("Object file doesn't exist");
        }
    }

}
[Serializable]
public class dataClass
{
    public List<Tuple<List<float>, List<float>, string>> buildingsList;

    /// <summary>
    /// Stores only world position, rotation and name; scale is not kept.
    /// </summary>
    public Tuple<List<float>, List<float>, string> SetBuildingData(Transform buildingTransform, string name)
    {
        return new Tuple<List<float>,List<float>,string>( SerializeVector3(buildingTransform.position),SerializeQuaternion(buildingTransform.rotation),name);
    }

    public List<float> SerializeVector3(Vector3 position)
    {
        List<float> data = new List<float>();
        data.Add(position.x);
        data.Add(position.y);
        data.Add(position.z);
        return data;
    }

    public List<float> SerializeQuaternion(Quaternion rotation)
    {
        List<float> data = new List<float>();
        data.Add(rotation.x);
        data.Add(rotation.y);
        data.Add(rotation.z);
        data.Add(rotation.w);
        return data;
    }
}
