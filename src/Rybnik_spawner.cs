/*
 * Tiles plochaVody every 10 units from startFrom across a velikost.x by velikost.y area at height
 * zero; for example, 20 by 30 gives 2 × 3 tiles.
 */
using UnityEngine;

public class Rybnik_spawner : MonoBehaviour
{
    public GameObject plochaVody;

    public Vector2 velikost;
    public Vector3 startFrom;
    float j;

    public void Start()
    {
        GenerujVodu();
    }

    public void GenerujVodu()
    {
        while(j < velikost.y)
        {
         for (float i = 0; i < velikost.x; i += 10)
         {
           Instantiate(plochaVody, new Vector3(startFrom.x + i,0, startFrom.z + j), Quaternion.Euler(0, 0, 0), gameObject.transform);
            
         }
         j+=10;
        }
    }
}
