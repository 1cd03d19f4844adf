/*
 * Shows the room name and toggles a pause menu with Cancel: the master client gets pauseMenu and
 * the others get clientPauseMenu. control and povolMenu are shared through the static reference.
 * buildingStation clears povolMenu while building, so Cancel is handled there instead.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;

public class inputUI : MonoBehaviour
{
    public bool control = true;
    public bool povolMenu = true;
    public GameObject pauseMenu;
    public GameObject clientPauseMenu;

    public TMP_Text roomNameText;
    public TMP_Text roomNameText2;

    public static inputUI reference;
    private void Awake()
    {

        // The latest instance to wake becomes reference, and OnDestroy clears it only if it still
        // points here.
        reference = this;
    }

    void OnDestroy()
    {
        if (reference == this)
        {
            reference = null;
        }
    }
    void Start()
    {
        roomNameText.text = PhotonNetwork.CurrentRoom.Name;
        roomNameText2.text = PhotonNetwork.CurrentRoom.Name;
    }
    void Update()
    {
        // Opening a menu unlocks the cursor and clears control; closing it relocks the cursor and
        // sets control again.
        if (povolMenu == true)
        if (Input.GetButtonDown("Cancel"))
        {
            if (PhotonNetwork.IsMasterClient == true)
            {
                if (pauseMenu.activeSelf == true)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    pauseMenu.SetActive(false);
                    control = true;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                    pauseMenu.SetActive(true);
                    control = false;
                }
            }
            else
            {
                if (clientPauseMenu.activeSelf == true)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    clientPauseMenu.SetActive(false);
                    control = true;
                }
                else
                {
                    Cursor.lockState = CursorLockMode.None;
                    clientPauseMenu.SetActive(true);
                    control = false;
                }
            }

        }
    }
}
