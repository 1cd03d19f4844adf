/*
 * Holds a save name on an object kept alive across scene loads.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public class SaveNameHolder : MonoBehaviourPunCallbacks
{ 
    public string saveName;

    public void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
