/*
 * Forwards every collision on this object to the Mineable on its parent, which is looked up once
 * in Start.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour
{
    Mineable controlMine;
    void Start()
    {
        // When the parent has no Mineable, controlMine stays null.
        if (gameObject.transform.parent.TryGetComponent<Mineable>(out Mineable mineableScript))
        {
            controlMine = mineableScript;
        }
        else
        {
            Debug.Log("There is no Mineable component");
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        Debug.Log(collision.gameObject.name);
        controlMine.mining(collision);
    }
}
