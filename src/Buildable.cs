/*
 * Tracks one buildable piece's recipe and overlap state. surovinaCheck pairs the surovina names
 * with the pocet amounts into surovinaT, which Recept uses. Trigger events against
 * "Building"-tagged colliders set kolize and the _ZmenaBarvy shader float, and buildingStation
 * reads kolize before placing. polozeno decides whether the MeshRenderer stays visible.
 */
using ItemDatabase;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Buildable : MonoBehaviour
{
    public List<int> pocet;
    public List<string> surovina;
    public List<Tuple<string, int>> surovinaT;
    public MeshRenderer material;

    public bool destroyPovoleno = true;
    public bool kolize;
    public bool polozeno;
    public MeshRenderer kolizeObjekt;
    public bool rayHit;
    void Start()
    {
        material = GetComponent<MeshRenderer>();
        polozenoCheck();
    }
    /// <summary>
    /// Pairs entries by index, so pocet needs at least as many items as surovina, and extra pocet
    /// values are ignored. Example: surovina {wood, stone} with pocet {4, 2} gives (wood,4) and
    /// (stone,2).
    /// </summary>
    public void surovinaCheck()
    {
        List<Tuple<string, int>> suroviny = new List<Tuple<string, int>>();
        for (int i = 0; i < surovina.Count; i++)
        {
            suroviny.Add(new Tuple<string,int>(surovina[i],pocet[i]));
        }
        surovinaT = suroviny;
    }
    /// <summary>
    /// kolize is a single flag, not a count, so leaving any one Building collider clears it even
    /// while another still overlaps.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Building")
        {
            if (polozeno)
            {
                material.enabled = false;
                material.material.SetFloat("_ZmenaBarvy", 0);
                kolize = false;
            }
            else if(!polozeno)
            {
                material.material.SetFloat("_ZmenaBarvy", 0);
                kolize = false;
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Building")
        {
            if (polozeno)
            {
                material.enabled = true;
                material.material.SetFloat("_ZmenaBarvy", 1);
                kolize = true;
            }
            else if(!polozeno)
            {
                material.material.SetFloat("_ZmenaBarvy", 1);
                kolize = true;

            }
        }
    }
    /// <summary>
    /// The renderer is hidden once polozeno is set and visible while the piece is still being
    /// positioned; Start runs this right after fetching the renderer.
    /// </summary>
    public void polozenoCheck()
    {
        if (!polozeno)
        {
            material.enabled = true;
        }
        if (polozeno)
        {
            material.enabled = false;
        }
    }
}
