/*
 * Runs a build mode around a station. When the player is inside the trigger zone and presses
 * activKey, input switches to buildView and the build canvas. Each frame a ray from the mouse
 * picks either a point for the held objekt or, in remove mode, a building to delete, and the
 * hovered object is highlighted. objectSpawn creates a network instance of test to hold. A click
 * with no kolize calls polozObjekt, which spends the recipe through Recept, records the building
 * in BuildingManager and spawns the next piece.
 */
using ItemDatabase;
using Photon.Pun;
using Photon.Realtime;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Assertions;

public class buildingStation : MonoBehaviour
{
    public float speed = 12f;
    public SphereCollider zone;
    public string activKey;
    public string rotate_left;
    public string rotate_right;
    public Camera buildView;
    public SimpleInventoryVisualizer vis;
    bool playerHere = false;

    public Vector3 poziceMys;
    public GameObject test;
    GameObject objekt;
    Inventory inv;
    public LayerMask layerMask;
    public bool otevreno = false;
    public bool povoleno = false;
    public bool remove = false;
    public LayerMask layerRemove;
    public LayerMask layerBuild;
    public GameObject BuildCanv;
    GameObject rayHit = null;
    public InventoryFieldInfo invInfo;
    void Start()
    {
        inv = FindObjectOfType<Inventory>();
        vis = FindObjectOfType<SimpleInventoryVisualizer>();
    }


    void Update()
    {

        // Requires inputUI.reference.povolMenu, which is cleared here for as long as build mode is
        // open.
        if(Input.GetKeyDown(activKey) && playerHere && inputUI.reference.povolMenu)
        {
            Cursor.lockState = CursorLockMode.None;
            inputUI.reference.povolMenu = false;
            inputUI.reference.control = false;
            FindObjectOfType<Movement>().gameObject.GetComponentInChildren<Camera>().enabled = false;
            buildView.enabled = true;
            BuildCanv.SetActive(true);
        }
        if (inputUI.reference.povolMenu == false)
        {
            // Leaving build mode destroys the held piece and hands camera and control back.
            if (Input.GetButtonDown("Cancel"))
            {
                if (objekt)
                    PhotonNetwork.Destroy(objekt);
                buildView.enabled = false;
                Cursor.lockState = CursorLockMode.Locked;
                FindObjectOfType<Movement>().gameObject.GetComponentInChildren<Camera>().enabled = true;
                BuildCanv.SetActive(false);
                inputUI.reference.control = true;
            }
            // povolMenu is restored only when the button is released, so inputUI.Update does not
            // treat the same Cancel press as a pause-menu toggle.
            if (Input.GetButtonUp("Cancel"))
            {
                inputUI.reference.povolMenu = true;
            }
        }

            Ray ray = buildView.ScreenPointToRay(Input.mousePosition);
        GameObject hitObject = null;

        if (Physics.Raycast(ray, out RaycastHit hit, float.MaxValue, layerMask))
        {
            hitObject = hit.transform.gameObject;
            poziceMys = hit.point;
            // In remove mode a click deletes the hit object's parent, if its Buildable allows it,
            // and drops it from BuildingManager.buildings so it is not saved.
            if (remove == true && Input.GetMouseButtonDown(0))
            {
                if (hitObject.transform.gameObject.GetComponent<Buildable>().destroyPovoleno == true)
                {
                    FindObjectOfType<BuildingManager>().buildings.Remove(hitObject.transform.parent.gameObject);
                    Destroy(hitObject.transform.parent.gameObject);
                }
            }
        }
        // When the hovered object changes, the previous one's renderer is hidden and the new one
        // is shown with _ZmenaBarvy set to 1. On a miss hit.transform is null, so rayHit becomes
        // null.
        if (hitObject != rayHit)
        {
            if (rayHit != null)
            {
                rayHit.GetComponent<MeshRenderer>().enabled = false;
            }
            rayHit = hit.transform?.gameObject;
            if (rayHit != null)
            {
                rayHit.GetComponent<MeshRenderer>().enabled = true;
                rayHit.GetComponent<MeshRenderer>().material.SetFloat("_ZmenaBarvy", 1);
            }
        }
        if (objekt == true)
        {
            objekt.transform.position = poziceMys;

            // polozeno is forced false every frame while the piece is held, which keeps it
            // visible.
            objekt.GetComponentInChildren<Buildable>().polozeno = false;

            // The piece turns 1 degree per frame, so the turning speed follows the frame rate.
            if (Input.GetKey(rotate_left))
            {
                objekt.transform.rotation = Quaternion.Euler(objekt.transform.rotation.eulerAngles.x, objekt.transform.rotation.eulerAngles.y - 1, objekt.transform.rotation.eulerAngles.z);
            }
            if (Input.GetKey(rotate_right))
            {
                objekt.transform.rotation = Quaternion.Euler(objekt.transform.rotation.eulerAngles.x, objekt.transform.rotation.eulerAngles.y + 1, objekt.transform.rotation.eulerAngles.z);
            }
        }

        if (buildView.isActiveAndEnabled == true)
        {
            CharacterController buildControll = buildView.gameObject.GetComponentInParent<CharacterController>();
            Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));

            // The build camera moves through its parent CharacterController at speed units per
            // second.
            buildControll.Move(move * speed * Time.deltaTime);
            if (Input.GetMouseButtonDown(0) && objekt != null)
            {
                if (objekt.GetComponentInChildren<Buildable>().kolize == false)
                    {

                    polozObjekt();
                }
            }            
        }
    }
    /// <summary>
    /// Any collider entering the zone sets playerHere, not only the player's.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        playerHere = true;
    }

    void OnTriggerExit(Collider other)
    {
        playerHere = false;
    }
    [PunRPC]
    public void objectSpawn()
    {
        remove = false;
        layerMask = layerBuild;
        // Spawns the piece through Photon at the last mouse hit point with no rotation.
        objekt = PhotonNetwork.Instantiate(test.name, poziceMys, Quaternion.Euler(0, 0, 0), 0);
        objekt.GetComponentInChildren<Buildable>().polozeno = false;
        objekt.GetComponentInChildren<Buildable>().surovinaCheck();
    }
    [PunRPC]
    public void polozObjekt()
    {
        Recept kontrolaR = new Recept(objekt.GetComponentInChildren<Buildable>().surovinaT);
        if (kontrolaR.Kontrola(inv, out string msg))
        {
            Debug.Log("Dostatek materiálů");
            kontrolaR.removeItems(inv, vis);
            objekt.GetComponentInChildren<Buildable>().polozeno = true;
            objekt.GetComponentInChildren<Buildable>().polozenoCheck();
            FindObjectOfType<BuildingManager>().buildings.Add(objekt);
            // Clearing objekt before objectSpawn leaves the placed piece in the scene and starts
            // holding a fresh one, so building continues until Cancel.
            objekt = null;
            objectSpawn();
        }
        else Debug.Log("Nedostatek materilů - " + msg);
    }
    public void Remove()
    {
        remove = true;
        if (objekt)
            PhotonNetwork.Destroy(objekt);
        // Switches the raycast to layerRemove so clicks hit existing buildings.
        layerMask = layerRemove;
    }
}
