using UnityEngine;

public class RagdollRefreshJointsScript : MonoBehaviour
{
	/// <summary>
	/// Lets every body part go, so the body falls as a ragdoll.
	/// </summary>
	public void EnablePhysic()
	{
		foreach (Rigidbody2D body in GetComponentsInChildren<Rigidbody2D>())
		{
			body.isKinematic = false;
		}
	}
}
