using Photon.Pun;
using UnityEngine;

public class PlayerTool : MonoBehaviour
{

    public enum ToolType
    {
        Axe
    }

    public ToolType toolType;


    public Animator miningAnim;


    // Start is called before the first frame update
    void Start()
    {
        miningAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Plays the "axe" animation on every left click of the player who owns the view, whatever
        // is hit.
        if (Input.GetMouseButtonDown(0) && PhotonView.Get(this).IsMine)
        {
            miningAnim.Play("axe");
        }
    }
}
