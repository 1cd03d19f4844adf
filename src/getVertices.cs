using System.Collections.Generic;
using UnityEngine;
using Photon.Pun;
using System.Linq;

public class getVertices : MonoBehaviour
{
    Mesh mesh;
    public List<Vector3> vertices;
    public List<Vector3> normals;
    public Renderer fitter;
    public Bounds hranice;
    public List<GameObject> objekty;
    public List<Vector3> usedVer;
    public Vector2 rozsahVelikosti;
    int pocetLokal = 0;
    
    private void Awake()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        mesh.GetVertices(vertices);
        mesh.GetNormals(normals);
    }

    public void objectSpawn(Renderer hranice, List<GameObject> objekt, int pocetObjektu, float usedArea, float noise)
    {
        Vector3 xyz1 = hranice.bounds.min;
        Vector3 xyz2 = hranice.bounds.max;
        List<Vector3> myInt = vertices.Distinct().ToList();
        pocetLokal += pocetObjektu;
        while (myInt.Count > 0)
        {
            if (objekty.Count >= pocetLokal)
            {
                break;
            }
            int ball = Random.Range(0, myInt.Count);
            Vector3 spawn;
            spawn = transform.TransformPoint(new Vector3(myInt[ball].x + Random.Range(-noise, noise), myInt[ball].y + Random.Range(-0.5f, 0), myInt[ball].z + Random.Range(-noise, noise)));

            if (!IsTooClose(spawn, usedArea) && spawn.x < xyz2.x && spawn.y < xyz2.y && spawn.z < xyz2.z && spawn.x > xyz1.x && spawn.y > xyz1.y && spawn.z > xyz1.z)
            {

                GameObject hranolek = PhotonNetwork.InstantiateRoomObject(objekt[Random.Range(0, objekt.Count)].name, spawn, Quaternion.Euler(0f, Random.Range(0.0f, 359f), 0f), 0);
                float ra = 1 + Random.Range(-0.5f, 0.5f);
                hranolek.transform.localScale = new Vector3(ra, ra, ra);
                objekty.Add(hranolek);
                usedVer.Add(spawn);
            }

            myInt.RemoveAt(ball);

        }
    }

    private bool IsTooClose(Vector3 spawn, float minimumDistance)
    {
        if (usedVer.Count == 0) return false;

        bool isClose = false;
        foreach (Vector3 used in usedVer)
        {
            if (Mathf.Abs(spawn.x - used.x) <= minimumDistance && Mathf.Abs(spawn.z - used.z) <= minimumDistance)
            {
                isClose = true;
                break;
            }
           
        }

        return isClose;
    }
}
