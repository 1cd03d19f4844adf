/*
 * Scatters network objects over this object's mesh. Awake copies its vertices and normals. Each
 * objectSpawn call from a fitter tries random distinct vertices, jitters them, and spawns a random
 * prefab wherever the point lies inside the caller's bounds and is not too close to earlier
 * spawns.
 */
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
        Vector3 min = hranice.bounds.min;
        Vector3 max = hranice.bounds.max;
        List<Vector3> freeVertices = vertices.Distinct().ToList();
        // pocetLokal accumulates across calls while objekty is shared, so each call raises the
        // total target by pocetObjektu: two fitters of 10 stop at 10 and then at 20.
        pocetLokal += pocetObjektu;
        while (freeVertices.Count > 0)
        {
            if (objekty.Count >= pocetLokal)
            {
                break;
            }
            int index = Random.Range(0, freeVertices.Count);
            Vector3 spawn;
            // x and z shift by up to plus or minus noise and y drops by up to 0.5, then the point
            // is converted to world space.
            spawn = transform.TransformPoint(new Vector3(freeVertices[index].x + Random.Range(-noise, noise), freeVertices[index].y + Random.Range(-0.5f, 0), freeVertices[index].z + Random.Range(-noise, noise)));

            if (!IsTooClose(spawn, usedArea) && spawn.x < max.x && spawn.y < max.y && spawn.z < max.z && spawn.x > min.x && spawn.y > min.y && spawn.z > min.z)
            {

                GameObject hranolek = PhotonNetwork.InstantiateRoomObject(objekt[Random.Range(0, objekt.Count)].name, spawn, Quaternion.Euler(0f, Random.Range(0.0f, 359f), 0f), 0);
                float scale = 1 + Random.Range(-0.5f, 0.5f);
                hranolek.transform.localScale = new Vector3(scale, scale, scale);
                objekty.Add(hranolek);
                usedVer.Add(spawn);
            }

            // Each vertex is tried once whether or not it was used, so the loop ends when the
            // target is met or the vertices run out.
            freeVertices.RemoveAt(index);

        }
    }

    private bool IsTooClose(Vector3 spawn, float minimumDistance)
    {
        if (usedVer.Count == 0) return false;

        bool isClose = false;
        foreach (Vector3 used in usedVer)
        {
            // Only x and z are compared, as a square of half-width minimumDistance. With a
            // distance of 2, a used point at (0,0,0) and a spawn at (1.5,5,-1) count as too close.
            if (Mathf.Abs(spawn.x - used.x) <= minimumDistance && Mathf.Abs(spawn.z - used.z) <= minimumDistance)
            {
                isClose = true;
                break;
            }
           
        }

        return isClose;
    }
}
