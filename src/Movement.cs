/*
 * Moves the locally owned player with a CharacterController. Horizontal input goes along the
 * body's right and forward axes, and Left Shift multiplies speed by sprintExp. A separate vertical
 * velocity carries gravity and jumps. On other clients' copies, the camera's parent object is
 * destroyed.
 */
using UnityEngine;
using Photon.Pun;


public class Movement : MonoBehaviour
{

    public float speed = 12f;
    public float gravity = -9.81f;
    [SerializeField] private float sprintExp = 5;
    public float groundDistance = 0.4f;
    public Camera cam;
    public PhotonView view;
    public CharacterController character;

    public float jumpHeight;


    Vector3 velocity;

    public Transform ground;
    public LayerMask groundMask;
    bool isGrounded;
    // Start is called before the first frame update
    void Start()
    {
        view = GetComponent<PhotonView>();
    }

    // Update is called once per frame
    void Update()
    {
        if (view.IsMine)
        {
            isGrounded = Physics.CheckSphere(ground.position, groundDistance, groundMask);

            if(isGrounded && velocity.y < 0)
            {
                velocity.y = -2f;
            }



            if(inputUI.reference.control)
            {
            float x = Input.GetAxis("Horizontal");
            float z = Input.GetAxis("Vertical");

            Vector3 move = transform.right * x + transform.forward * z;

            character.Move(move * speed * Time.deltaTime * ((Input.GetKey(KeyCode.LeftShift) == true) ? sprintExp : 1));

            if(Input.GetButtonDown("Jump") && isGrounded)
            {
                // Launch speed is sqrt(2·h·|g|); for example, jumpHeight 3 with gravity -9.81
                // gives about 7.67 units per second.
                velocity.y = Mathf.Sqrt(jumpHeight * -2 * gravity);
            }

             }

            // Gravity is applied even while inputUI.reference.control is off, so the player keeps
            // falling when input is blocked.
            velocity.y += gravity * Time.deltaTime;

            character.Move(velocity * Time.deltaTime);


        }
        if (!view.IsMine)
        {
            if(cam)
            {
                Destroy(cam.transform.parent.gameObject);
            }
            
        }

    }
}
