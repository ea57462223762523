/*
 * Moves a cart one step of distanceMove right or left, either from the D and A keys or from calls
 * to MoveRight and MoveLeft. A move only sets targetPosition and isMoving. MoveToTarget, run every
 * Update, slides the cart and spins the wheels, then EndMove tells the apple manager the move is
 * over. iterationMove counts steps from the start position and stays between 0 and 10, and a new
 * move is ignored while one is running.
 */
using UnityEngine;

public class Telega : MonoBehaviour {

	public Transform wheel1;
	public Transform wheel2;
	private bool isMoving;
	private Vector3 targetPosition;
	private float moveSpeed = 2.0f;
	private float distanceMove = 2.0f;
	private int iterationMove;


	// Use this for initialization
	void Start () {
		AppleGameManager gamemanager = BaseGameManager.instance.GetAppleGameManager ();
		if (gamemanager) {
			gamemanager.telega = this;
		}

		Vector3 wheelAngle = wheel1.localEulerAngles;
		Vector3 wheelAngle2 = wheel2.localEulerAngles;
		// The integer Random.Range gives each wheel a start angle from 0 to 359.
		wheelAngle.z = Random.Range (0, 360);
		wheelAngle2.z = Random.Range (0, 360);

		wheel1.localEulerAngles = wheelAngle;
		wheel2.localEulerAngles = wheelAngle2;

		// Each target is added to the previous target rather than the current position, so stops
		// fall exactly 2 units apart from here.
		targetPosition = transform.position;
	}





	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.D)) {
			MoveRight ();
		} else if (Input.GetKeyDown (KeyCode.A)) {
			MoveLeft ();
		}

		MoveToTarget ();
	}

	public void MoveLeft() {
		// At step 0 the call is ignored with no EndMove, unlike the cap in MoveRight.
		if (isMoving || iterationMove <= 0) {
			return;
		}

		isMoving = true;
		iterationMove--;
		targetPosition = targetPosition - Vector3.right * distanceMove;
	}

	public void MoveRight() {
		if (isMoving) {
			return;
		}

		// At step 10 the cart stays, but the manager is still told a move ended, so an apple comes.
		if (iterationMove >= 10) {	
			EndMove ();
			return;
		}

		isMoving = true;
		iterationMove++;
		targetPosition = targetPosition + Vector3.right * distanceMove;
	}

	private void MoveToTarget() {
		if (isMoving) {
			transform.position = Vector3.MoveTowards (transform.position, targetPosition, moveSpeed * Time.deltaTime);

			Vector3 wheelAngle = wheel1.localEulerAngles;
			Vector3 wheelAngle2 = wheel2.localEulerAngles;
			// While moving, the wheels turn at moveSpeed * 70 = 140 degrees per second, with z
			// decreasing.
			wheelAngle.z = wheelAngle.z - moveSpeed * Time.deltaTime * 70f;
			wheelAngle2.z = wheelAngle2.z - moveSpeed * Time.deltaTime * 70f;

			wheel1.localEulerAngles = wheelAngle;
			wheel2.localEulerAngles = wheelAngle2;

			// Exact equality works because MoveTowards returns the target itself once it is within
			// reach; a 2-unit step at speed 2 takes about one second.
			if (transform.position == targetPosition) {
				isMoving = false;

				EndMove ();
			}
		}
	}

	private void EndMove() {
		isMoving = false;

		if (BaseGameManager.instance && BaseGameManager.instance.GetAppleGameManager ()) {
			BaseGameManager.instance.GetAppleGameManager ().EndMoveTelega ();
		}
	}
}
