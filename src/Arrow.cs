/*
 * Drives a 2D arrow. Shoot makes the kinematic body dynamic and applies a force, and Update then
 * turns the arrow to face its velocity. On its first collision, the contact goes to an Apple or
 * ragdoll component if one is found; otherwise a sound plays and the arrow is destroyed after five
 * seconds. In every case it then hinges itself to the struck body, moves to a no-collision layer
 * and disables itself.
 */
using UnityEngine;

public class Arrow : MonoBehaviour 
{
    public float forcePower = 40f;
    public GameObject trailGameObject;

    bool isHingeJoint;
    Rigidbody2D rigBody2D;
    Animator animator;
    public AudioClip soundConnect;
    
    void Awake()
    {
        rigBody2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Update runs only while the component is enabled, so this removes arrows that fall below
        // y = -30 before they pin to anything.
        if (transform.position.y < -30)
        {
            Destroy (gameObject);    
        }

        if (isHingeJoint)
        {
            HingeJoint2D hj2d = GetComponent<HingeJoint2D>();
			if (hj2d)
			{
				
			}
		} 
        else
        {
            if (rigBody2D.velocity != Vector2.zero)
            {
                Vector2 v = GetComponent<Rigidbody2D>().velocity;
                // Atan2 turns velocity into a heading, e.g. (1, 1) gives 45 degrees, so the arrow
                // points along its flight path.
                float angle = Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
                transform.eulerAngles =  new Vector3(0, 0, angle);
            }
        }
    }

    void OnCollisionEnter2D(Collision2D coll) 
    {
        // Once pinned, later contacts are ignored so a second hinge is not added.
        if (isHingeJoint)
            return;


        if (trailGameObject)
        {
			trailGameObject.SetActive(false);
        }

		

		// apple fruit 
		Apple apple = coll.gameObject.GetComponent<Apple>();
		if (apple)
		{
			apple.ContactWithArrow(this, coll);
		}
        else
        {
		    // ragdoll
		    RagdollWithBow ragdoll = coll.gameObject.GetComponentInParent<RagdollWithBow>();

            if (ragdoll)
		    {
		        ragdoll.ContactWithArrow(this, coll, forcePower);
		    }
            else
		    {
                RagdollWithApple apple_ragdoll = coll.gameObject.GetComponentInParent<RagdollWithApple>();
                if (apple_ragdoll)
                {
                    apple_ragdoll.ContactWithArrow(this, coll, forcePower);
                }
                else
                {
		            // arrow connected to some object with colider
                    if (SoundManager.instance && SoundManager.instance.isSound)
                    {
                        GetComponent<AudioSource>().PlayOneShot(soundConnect);
                    }
                    
		            Destroy(gameObject, 5f);
                }
		    }
        }

        animator.SetTrigger("end");

        // The anchor sits one unit along the arrow's local x axis, and limits of -2 to 2 degrees
        // are assigned to the joint.
        HingeJoint2D hinge = gameObject.AddComponent<HingeJoint2D>();
        hinge.connectedBody = coll.rigidbody;
        hinge.anchor = Vector2.right;
        JointAngleLimits2D limits = new JointAngleLimits2D();
        limits.min = -2;
        limits.max =  2;
        hinge.limits = limits;

        hinge.autoConfigureConnectedAnchor = true;

     
        
        isHingeJoint = true;

        LayerToIgnoreAll(); 

        // Disabling stops Update, which ends the velocity-facing rotation and the fall check.
        enabled = false;
    }

    public void Shoot(Vector2 force)
    {
        animator.SetTrigger("fly");
        // Leaving kinematic mode lets AddForce and gravity act on the body.
        rigBody2D.isKinematic = false;
        rigBody2D.AddForce(force);
    }

    public void LayerToIgnoreAll()
    {
        gameObject.layer = LayerMask.NameToLayer("IgnoreAllCollisions");
    }

    public bool IsConnect()
    {
        return isHingeJoint;
    }
}
