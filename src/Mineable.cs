/*
 * Makes a tree or stone object mineable. Each left click arms one hit, and the next collision from
 * a child of a PlayerTool with the matching tool type removes one health point. That hit also
 * records the hitting player's Inventory and visualizer. When health drops below zero, each
 * resource ID in surovinyID is added objectHealthBasic times to that inventory, once only. The
 * object then leaves MapManager's list and is destroyed, directly by its owner or otherwise
 * through the removeObj RPC sent to other clients.
 */
using Photon.Pun;
using System;
using System.Collections.Generic;
using UnityEngine;
using ItemDatabase;

public class Mineable : MonoBehaviour
{

    public enum MineType
    {                                 //Typ těžby
        tree,
        stone

    }

    public enum ObjectSize
    {                                 //Velikost objektu
        small,
        medium,
        big

    }

    public MineType mineType;         //Proměnná typu těžby
    public ObjectSize objectSize;     //Proměnná velikosti objektu
    public PlayerTool.ToolType toolType;

    public Inventory inv;
    public SimpleInventoryVisualizer vis;

    public List<string> surovinyID;

    public int objectHealth;
    public int objectHealthBasic;

    private MapManager mapManager;
    private PhotonView view;

    private bool tezba = false;
    // Start is called before the first frame update
    void Start()
    {
        mapManager = FindObjectOfType<MapManager>();
        mapManager.objects.Add(gameObject);
        view = GetComponent<PhotonView>();

        //nastavování životů objektu
        if (objectSize == ObjectSize.small)                        
        {
            // Integer Random.Range excludes its maximum, so small rolls 5–10, medium 11–15 and big
            // 16–20.
            objectHealth = UnityEngine.Random.Range(5, 11);
        }
        if (objectSize == ObjectSize.medium)
        {
            objectHealth = UnityEngine.Random.Range(11, 16);
        }
        if (objectSize == ObjectSize.big)
        {
            objectHealth = UnityEngine.Random.Range(16, 21);
        }

        // objectHealth / 3 is integer division before Round; for example, 14 gives 4, which is the
        // amount granted per resource.
        objectHealthBasic = (int)Mathf.Round(objectHealth / 3);
    }


    void OnCollisionEnter(Collision collision) //Těžení
    {
        mining(collision);
    }


    void Update()
    {
        if(Input.GetMouseButtonDown(0))
        {
            tezba = true;
        }

        // Removal needs health below zero, so an object with 5 health takes 6 hits. nebylo stops
        // the reward and removal from repeating on later frames.
        if (objectHealth < 0 && nebylo)

        {
            nebylo = false;
            if(view.IsMine)
            {
                mapManager.objects.Remove(gameObject);
                PhotonNetwork.Destroy(gameObject);
                foreach (string surovina in surovinyID)
                {
                    inv.Add(surovina, objectHealthBasic);
                    inv.RegisterVisualizer(vis);
                }
                
            }
            else
            {
                foreach (string surovina in surovinyID)
                {
                    inv.Add(surovina, objectHealthBasic);
                    inv.RegisterVisualizer(vis);
                }
                view.RPC("removeObj", RpcTarget.Others);

            }

        }

    }
    /// <summary>
    /// tezba is set by a click in Update and cleared after a hit, so a tool resting against the
    /// object deals no further damage until the next click.
    /// </summary>
    public void mining(Collision collision)
    {
        if (collision.gameObject.transform.parent != null && collision.gameObject.transform.parent.TryGetComponent<PlayerTool>(out PlayerTool tool)) //Zkouší jestli se něco srazilo s objektem
        {

            if (tool.toolType == toolType && tezba == true)
            {
                inv = collision.gameObject.GetComponentInParent<Inventory>();
                vis = collision.gameObject.GetComponentInParent<SimpleInventoryVisualizer>();
                objectHealth--;                          //ubírá se mu zdraví 

                tezba = false;
            }
        }
    }

    private bool nebylo = true;

    [PunRPC]
    public void removeObj()
    {
        mapManager.objects.Remove(gameObject);
        PhotonNetwork.Destroy(gameObject);
    }
}
