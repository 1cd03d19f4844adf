/*
 * Tracks networked map objects and saves each one's position, rotation and prefab name to
 * "mapObjects.dat" in the current save folder. It rebuilds them from that file with
 * PhotonNetwork.Instantiate. Mineable adds itself to the objects list on Start and removes itself
 * before being destroyed, so the list holds what gets written. Room and save names are copied from
 * GameManager in Start. loadData reads GameManager again if saveName is still empty, so it also
 * works before Start. File access goes through the static saving class.
 */
using Photon.Pun;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MapManager : MonoBehaviourPunCallbacks
{
    public string roomName;
    public string saveName;

    public List<GameObject> objects = new List<GameObject>();

    public int isGenerated;

    public void Start()
    {
        roomName = GameManager.Ref.roomName;
        saveName = GameManager.Ref.saveName;
    }

    public void SaveData()
    {
        dataClass data = new dataClass();
        // With no objects an empty list is written, so removed objects do not come back.
        if (objects.Count == 0) { 
            Debug.Log("Žádný objekt");
        }
        List<Tuple<List<float>, List<float>, string>> objectsList = new List<Tuple<List<float>, List<float>, string>>();

        foreach (GameObject go in objects)
        {
            // The "(Clone)" suffix is stripped so the stored name matches the prefab name
            // PhotonNetwork.Instantiate needs on load; for example, "Rock(Clone)" is stored as
            // "Rock".
            objectsList.Add(data.SetObjectData(go.transform, go.name.Replace("(Clone)", "")));
        }

        data.objectsList = objectsList;
        saving.SaveData(saveName, "mapObjects.dat", data.objectsList);
        Debug.Log("Objects saved!");

    }

    public void loadData()
    {
        if (saveName == "")
        {
            saveName = GameManager.Ref.saveName;
        }
        if (File.Exists(Path.Combine(Application.persistentDataPath, "saves", saveName, "mapObjects.dat")))
        {
            foreach (var objectItem in saving.LoadData<List<Tuple<List<float>, List<float>, string>>>(saveName, "mapObjects.dat"))
            {
                // Item1 holds x, y, z and Item2 holds x, y, z, w, in the order dataClass writes
                // them.
                Vector3 position = new Vector3(objectItem.Item1[0], objectItem.Item1[1], objectItem.Item1[2]);
                Quaternion rotation = new Quaternion(objectItem.Item2[0], objectItem.Item2[1], objectItem.Item2[2], objectItem.Item2[3]);

                PhotonNetwork.Instantiate(objectItem.Item3, position, rotation);
            }

            Debug.Log("Buildings data loaded!");
        }
        else
        {
            Debug.Log("Object file doesn't exist");
        }
    }

    /// <summary>
    /// Flattens Vector3 and Quaternion into List&lt;float&gt;, because the binder in saving accepts
    /// these float lists and tuples but no Unity types.
    /// </summary>
    [Serializable]
    public class dataClass
    {
        public List<Tuple<List<float>, List<float>, string>> objectsList;

        public Tuple<List<float>, List<float>, string> SetObjectData(Transform objectTransform, string name)
        {
            return new Tuple<List<float>, List<float>, string>(SerializeVector3(objectTransform.position), SerializeQuaternion(objectTransform.rotation), name);
        }

        public List<float> SerializeVector3(Vector3 position)
        {
            List <float> serializedVector = new List<float>();
            serializedVector.Add(position.x);
            serializedVector.Add(position.y);
            serializedVector.Add(position.z);

            return serializedVector;
        }

        public List <float> SerializeQuaternion(Quaternion rotation)
        {
            List <float> serializedQua = new List<float>();

            serializedQua.Add(rotation.x);
            serializedQua.Add(rotation.y);
            serializedQua.Add(rotation.z);
            serializedQua.Add(rotation.w);

            return serializedQua;
        }
    }
}
