/*
 * Destroys anything that enters this trigger, and costs a life in the bottles game when the object
 * is tagged Bottle.
 */
using UnityEngine;

public class RemoveToContact : MonoBehaviour {

	void OnTriggerEnter2D(Collider2D other) {

		BottlesGameManager bottlesGameManager = BaseGameManager.instance.GetBottlesGameManager ();
		if (other.gameObject.tag == "Bottle" && bottlesGameManager) {
			bottlesGameManager.DecreaseLive ();
		}

		Destroy (other.gameObject);
	}

}
