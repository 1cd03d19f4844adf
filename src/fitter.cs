/*
 * On the master client, and only while MapManager.isGenerated is 0, asks getVertices to scatter
 * objekty inside this object's renderer bounds, pocetObjektu at a time, with rozestup spacing and
 * noise jitter.
 */
using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;

public class fitter : MonoBehaviour
{
    public getVertices vertices;
    public List<GameObject> objekty;
    public int pocetObjektu;
    public float rozestup;
    public float noise;
    void Start()
    {
        if (PhotonNetwork.IsMasterClient == true && FindObjectOfType<MapManager>().isGenerated == 0)
        {
            vertices = FindObjectOfType<getVertices>();
            vertices.objectSpawn(GetComponent<Renderer>(), objekty, pocetObjektu, rozestup,noise);
        }
        else
        {
            Debug.Log("already generated");
        }


    }

}
