using UnityEngine;

public class Apple : MonoBehaviour
{
	/// <summary>
	/// In apple mode a hit scores and moves the cart one step farther; the apple falls with the
	/// arrow in it.
	/// </summary>
	public void ContactWithArrow(Arrow arrow, Collision2D coll)
	{
		AppleGameManager gamemanager = BaseGameManager.instance.GetAppleGameManager();
		if (gamemanager)
		{
			gamemanager.IncScore();
			gamemanager.telega.MoveRight();
		}

		Rigidbody2D body = GetComponent<Rigidbody2D>();
		if (body)
		{
			body.isKinematic = false;
		}
	}
}
