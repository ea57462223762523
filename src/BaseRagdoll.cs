using UnityEngine;

/// <summary>
/// An archer or target that arrows wound; the blood prefabs are sprayed where an arrow hits.
/// </summary>
public abstract class BaseRagdoll : MonoBehaviour
{
	public bool isDead;

	public GameObject prefabBloodMax;
	public GameObject prefabBloodMiddle;
	public GameObject prefabBloodMin;

	public abstract void ContactWithArrow(Arrow arrow, Collision2D coll, float forcePower);
}
