/*
 * Calls EnablePhysic on the assigned ragdoll script when an object tagged Arrow collides with this
 * one.
 */
using UnityEngine;

public class ContactWithRagdoll : MonoBehaviour 
{
    public RagdollRefreshJointsScript rr;

    void OnCollisionEnter2D(Collision2D coll) 
    {
        if (coll.gameObject.tag == "Arrow")
        {
            rr.EnablePhysic();
        }
    }
}
