/*
 * Mouse look for the local player. Horizontal movement turns playerBody about the up axis, and
 * vertical movement tilts this object. The tilt is clamped to ±90 degrees so the view cannot flip
 * over. Look runs only while inputUI allows control, and remote copies lose their Camera
 * component.
 */
using UnityEngine;
using Photon.Pun;

public class looking : MonoBehaviour
{
    public float sensitivity = 100f;

    public Transform playerBody;

    public Camera cam;
    public PhotonView view;


    float xRotation = 0f;

    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
    }

    // Update is called once per frame
    void Update()
    {
        if (FindObjectOfType<inputUI>().control)
        {
            if (view.IsMine)
            {
                float mouseX = Input.GetAxis("Mouse X") * sensitivity * Time.deltaTime;
                float mouseY = Input.GetAxis("Mouse Y") * sensitivity * Time.deltaTime;

                xRotation -= mouseY;
                xRotation = Mathf.Clamp(xRotation, -90f, 90f);

                transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
                playerBody.Rotate(Vector3.up * mouseX);
            }
            if(!view.IsMine)
            {
                Destroy(cam);
            }

        }
    }
}
