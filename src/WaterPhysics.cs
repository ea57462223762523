/*
 * Lowers gravity on bodies that enter this trigger. Objects named Bow or Arrow get a gravityScale
 * of 0.5, and all others get 0.15.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaterPhysics : MonoBehaviour {

	private List<Rigidbody2D> bodies = new List<Rigidbody2D>();

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

	}



	void OnTriggerEnter2D(Collider2D other) {
		Rigidbody2D body = other.gameObject.GetComponent<Rigidbody2D>();
		if (body) {
			if (other.gameObject.name == "Bow" || other.gameObject.name == "Arrow") {
				body.gravityScale = 0.5f;
			} else {
				body.gravityScale = 0.15f;
			}

			body.Sleep();
			body.WakeUp();
		}
	}
}
