/*
 * On start, spawns the player prefab over the network by name at a random x and y inside the set
 * bounds, with z zero.
 */
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

public class SpawnPlayer : MonoBehaviour
{
    public GameObject playerPrefab;


    public float minX;
    public float maxX;
    public float minY;
    public float maxY;
    public string playerName;

    void Start()
    {
        float x = Random.Range(minX, maxX);
        float y = Random.Range(minY, maxY);
        PhotonNetwork.Instantiate(playerPrefab.name, new Vector3(x, y), Quaternion.Euler(0, 0, 0));
    }
}
