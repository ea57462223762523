using UnityEngine;

public class AppleGameManager : BaseGameManager
{
	public RagdollWithApple enemy;
	public Telega telega;
	public GameObject applePrefab;

	/// <summary>
	/// Called by the cart when a move ends: the next apple stands on the man's head.
	/// </summary>
	public void EndMoveTelega()
	{
		Instantiate(applePrefab, enemy.spawnerApple.position, enemy.spawnerApple.rotation);
	}
}
