/*
 * A ragdoll target for the apple game that registers itself with the AppleGameManager. On its
 * first arrow hit it plays a sound, calls GameOver(true) on the scene's MenuInGame, enables
 * physics on the hit ragdoll, pushes the struck body and spawns blood.
 */
using UnityEngine;
 
public class RagdollWithApple : BaseRagdoll
{
	public Transform spawnerApple;
	public AudioClip soundDamage2;

	public MenuInGame menuInGame;


	private void Start() {
		AppleGameManager gamemanager = BaseGameManager.instance.GetAppleGameManager ();
		if (gamemanager) {
			gamemanager.enemy = this;
		}
	}


	public override void ContactWithArrow(Arrow arrow, Collision2D coll, float forcePower) {
		Debug.Log ("RagdollWithApple ContactWithArrow = " + arrow.IsConnect ());

		// isDead lets only the first hit through, so GameOver and the push happen once.
		if (isDead) {
			return;
		}
		isDead = true;

		if (SoundManager.instance && SoundManager.instance.isSound) {
			GetComponent<AudioSource>().PlayOneShot(soundDamage2);
		}


		MenuInGame menuInGame = FindObjectOfType<MenuInGame> ();
		if (menuInGame) {
			menuInGame.GameOver (true);
		}


		RagdollRefreshJointsScript ragdollRefreshJoints = coll.gameObject.GetComponentInParent<RagdollRefreshJointsScript> ();
		if (ragdollRefreshJoints) {
			ragdollRefreshJoints.EnablePhysic ();
		}

		// The force scales impact speed by forcePower; for example, a relative velocity of (3,0)
		// with forcePower 10 adds (30,0).
		coll.rigidbody.AddForce (coll.relativeVelocity * forcePower);

		AddBlood (true, coll.transform.position, arrow.gameObject.transform.eulerAngles);
	}

	private void AddBlood(bool isHead, Vector3 position, Vector3 rot) {

		if (prefabBloodMax && prefabBloodMiddle && prefabBloodMin) {
			// The blood is turned 130 degrees past the arrow's z angle and destroyed after 7
			// seconds. It appears only when all three blood prefabs are set.
			rot.z = rot.z + 130;
			GameObject blood = Instantiate (prefabBloodMax, position, Quaternion.Euler (rot));
			Destroy (blood, 7f);
		}
	}	
}
