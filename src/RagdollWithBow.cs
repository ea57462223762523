/*
 * Drives an archer that aims by dragging. The touch handlers record a start point and an end point
 * in world space. prepareArrow turns that drag into an aim angle and a 0..1 stretch, and the
 * stretch picks a frame of the aiming clip. On release the shot is either cancelled or an arrow is
 * spawned with power scaled by the stretch. Only the hero reads touches in Update, and in an
 * online match it sends each phase out. The enemy aims only through the public Touch methods.
 * Arrow hits reduce health, and at zero the archer switches to ragdoll physics and the game
 * outcome is chosen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class RagdollWithBow : BaseRagdoll
{
	protected Animator animator;
	protected Vector2 startPosition;
	protected Vector2 endPosition;
	/// <summary>
	/// Bow stretch from 0 to 1, set by prepareArrow. It chooses the aiming frame, decides whether
	/// release fires (0.2 or more) and sets the arrow power (length × 1000).
	/// </summary>
	private float length;

	public GameObject aimObject;
    public GameObject arrowPrefab;
    public Transform transformForArrow;
    public GameObject bowBody;
	public GameObject arrowBody;

	public GameObject touchCircleBegin;
	public GameObject touchCircleEnd;
	private LineRenderer touchesLineRenderer;

	public GameObject healthViewObject;
	public GameObject healthGreen;

	public bool isEnemy;
	public Transform bowString1;
	public Transform bowString2;
	/// <summary>
	/// Rest rotations and scales captured in Start2. LateUpdate restores the x scale every frame,
	/// and ResetBowString restores all of them on death.
	/// </summary>
	Vector3 rotationBowString1;
	Vector3 rotationBowString2;
	Vector3 scaleBowString1;
	Vector3 scaleBowString2;

	public MenuInGame menuInGame;

	public AudioClip soundAiming;
	public AudioClip soundShoot;
	public AudioClip soundDamage1;
	public AudioClip soundDamage2;

	/// <summary>
	/// Set by AddPhysArrow and cleared by EndReloading after reloadDuration seconds. While it is
	/// true, every touch handler ignores input.
	/// </summary>
	bool isReloading;
	protected float reloadDuration = 0.5f;

	/// <summary>
	/// Last touch phase: 1 began, 2 moved, 3 ended. It is sent with the drag points, and a value of
	/// 3 clears the points after sending.
	/// </summary>
	int typeTouch;

	public int maxHealth = 2;

	public int currentHealth = 2;

	/// <summary>
	/// Toggled by SetAccessShoot. When false, all three touch handlers return at once.
	/// </summary>
	bool isAccessShoot = true;
	
	void Start()
	{
		this.Start2();
		menuInGame = FindObjectOfType<MenuInGame>();
	}

	/// <summary>
	/// Caches the bow-string rest poses, the animator and the line renderer, and shows the health
	/// bar. It then registers this archer for the online match, and as the hero when it is not the
	/// enemy.
	/// </summary>
	public void Start2()
	{
		menuInGame = FindObjectOfType<MenuInGame>();
		rotationBowString1 = bowString1.localEulerAngles;
		rotationBowString2 = bowString2.localEulerAngles;
		scaleBowString1 = bowString1.localScale;
		scaleBowString2 = bowString2.localScale;
		animator = GetComponent<Animator>();
		if (touchCircleEnd)
		{
			// The line between the two circles is a LineRenderer on the end circle. Without one,
			// RefreshTouchCircles does nothing.
			touchesLineRenderer = touchCircleEnd.GetComponent<LineRenderer>();
		}
		RefreshHealth();

		// In an online match the hero is player1, whose touches are sent out; the enemy is the
		// opponent's archer, player2.
		if (MultiplayerController.instance && MultiplayerController.instance.isStartMultiplayerMatch)
		{
			if (isEnemy)
			{
				MultiplayerController.instance.player2 = this;
			}
			else
			{
				MultiplayerController.instance.player1 = this;
			}
		}

		if (!isEnemy && BaseGameManager.instance)
        {
			BaseGameManager.instance.hero = this;
        }
	}

	/// <summary>
	/// Runs after the Animator each frame and puts back each string's rest x scale, leaving the
	/// animated y and z as they are.
	/// </summary>
	private void LateUpdate()
	{
		if (bowString1 && bowString2)
		{
			Vector3 scale = bowString1.localScale;
			scale.x = scaleBowString1.x;
			bowString1.localScale = scale;

			scale = bowString2.localScale;
			scale.x = scaleBowString2.x;
			bowString2.localScale = scale;
		}
	}

	/// <summary>
	/// Only the hero reads input, and only the first touch. Stationary or cancelled phases call no
	/// handler, but data is still sent every frame a finger is down, repeating the last typeTouch.
	/// </summary>
	void Update()
	{
		if (isEnemy)
		{
			return;
		}

		if (Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);
			if (touch.phase == TouchPhase.Began)
			{
				TouchBegan(touch.position, true);
			}
			else if (touch.phase == TouchPhase.Moved)
			{
				TouchMoved(touch.position, true);
			}
			else if (touch.phase == TouchPhase.Ended)
			{
				TouchEnded(touch.position, true);
			}

			TrySendMultiplayerData();
		}
	}

	/// <summary>
	/// Sends the phase and both drag points once an online match has started. After an ended phase
	/// (3) the points are zeroed whether or not anything was sent.
	/// </summary>
	public void TrySendMultiplayerData()
    {
		if (MultiplayerController.instance && MultiplayerController.instance.isStartMultiplayerMatch)
		{
			MultiplayerController.instance.SendMyUpdate(typeTouch, startPosition.x, startPosition.y, endPosition.x, endPosition.y);
		}

		if (typeTouch == 3)
		{
			startPosition = Vector2.zero;
			endPosition = Vector2.zero;
		}
	}

	/// <summary>
	/// Starts aiming. It is ignored while shooting is blocked, while reloading, when dead or when
	/// timeScale is 0; only this handler checks timeScale, so a drag begun earlier can still move
	/// and end while paused. Both points start on the touch, so the first stretch is zero.
	/// </summary>
	public void TouchBegan(Vector2 point, bool needConvert)
	{
		if (!isAccessShoot)
        {
			return;
        }

		if (isReloading)
        {
			return;
        }
		if (isDead)
		{
			return;
		}

		if (Time.timeScale == 0)
		{
			return;
		}

		length = 0;
		typeTouch = 1;

		if (SoundManager.instance && SoundManager.instance.isSound)
        {
			GetComponent<AudioSource>().PlayOneShot(soundAiming);
		}

		animator.Stop();
		animator.StopPlayback();
		animator.ResetTrigger("resetAim");
		animator.ResetTrigger("shoot");
		animator.SetTrigger("aim");
		// Evaluates the animator immediately so the aim trigger takes effect before prepareArrow
		// samples the aiming clip.
		animator.Update(Time.deltaTime);

		// True means a screen position that must be projected onto the z = 0 plane; false means
		// the point is already in world space.
		if (needConvert)
        {
			startPosition = GetWorldPositionOnPlane(point, 0);
			endPosition = GetWorldPositionOnPlane(point, 0);
		}
        else
        {
			startPosition = point;
			endPosition = point;
		}
		

		if (touchCircleBegin && touchCircleEnd)
        {
			touchCircleBegin.SetActive(true);
			touchCircleEnd.SetActive(true);
        }
        prepareArrow();
	}

    public void TouchMoved(Vector2 point, bool needConvert)
    {
		if (!isAccessShoot)
		{
			return;
		}

		if (isReloading)
        {
			return;
		}
		if (isDead)
		{
			return;
		}
		typeTouch = 2;

		if (needConvert)
		{
			endPosition = GetWorldPositionOnPlane(point, 0);
		}
		else
		{
			endPosition = point;
		}
		
        prepareArrow();
	}

	/// <summary>
	/// Release: sets the final end point, updates the aim once more, then shootArrow fires or
	/// cancels. The circles are hidden and Rebind returns the animator to its default state.
	/// </summary>
	public void TouchEnded(Vector2 point, bool needConvert)
	{
		if (!isAccessShoot)
		{
			return;
		}

		if (isReloading)
		{
			return;
		}
		if (isDead)
		{
			return;
		}
		typeTouch = 3;
		if (needConvert)
		{
			endPosition = GetWorldPositionOnPlane(point, 0);
		}
		else
		{
			endPosition = point;
		}

		prepareArrow();
		shootArrow();

		if (touchCircleBegin && touchCircleEnd)
		{
			touchCircleBegin.SetActive(false);
			touchCircleEnd.SetActive(false);
		}

		animator.Rebind();
	}

    /// <summary>
    /// Casts a ray from the main camera through the screen point and returns where it crosses the
    /// plane facing forward at the given z.
    /// </summary>
    public static Vector3 GetWorldPositionOnPlane(Vector3 screenPosition, float z)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPosition);
        Plane xy = new Plane(Vector3.forward, new Vector3(0, 0, z));
		float distance;
        xy.Raycast(ray,out distance);
        return ray.GetPoint(distance);
    }

    /// <summary>
    /// Wraps an angle into 0..360 by whole turns. For example, -90 becomes 270 and 450 becomes 90,
    /// while 360 stays 360.
    /// </summary>
    float normalizeAngle(float angle)
    {
        while (angle > 360)
            angle -= 360;
        while (angle < 0)
            angle += 360;
        return angle;
    }

    /// <summary>
    /// For the hero this does nothing unless both circles exist and are active; TouchBegan turns
    /// them on and TouchEnded turns them off.
    /// </summary>
    void prepareArrow()
    {
		if (!isEnemy)
        {
			if (touchCircleBegin == null || touchCircleEnd == null || touchCircleBegin.activeSelf == false || touchCircleEnd.activeSelf == false)
			{
				return;
			}
		}

		
		RefreshTouchCircles();
		
		Vector2 dir = endPosition - startPosition;
		
		// Atan2 gives the drag direction in -180..180. Normalizing and subtracting 180 points the
		// opposite way, so pulling back aims forward. Example: a drag of (-1,-1) gives -135, then
		// 225, then 45, which aims up and to the right.
		float aimAngle = normalizeAngle(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg) - 180;
		float maxStretch = 1f;

		// Facing right (positive x scale), the aim is clamped to ±60 degrees and the stretch
		// always updates.
		if (transform.localScale.x > 0)
		{
			aimAngle = Mathf.Clamp(aimAngle, -60, 60);

			aimObject.transform.eulerAngles = new Vector3(0, 0, aimAngle);

			// The first world unit of drag adds nothing, and each further 5 units add a full
			// stretch. A 3.5-unit drag gives (3.5 - 1) / 5 = 0.5, and 6 units or more clamp to 1.
			length = Mathf.Max(0, dir.magnitude - 1) / 5f;
			length = Mathf.Clamp(length, 0, maxStretch);
		}
		else if (isEnemy || (aimAngle >= -180 && aimAngle <= -120) || (aimAngle >= 120 && aimAngle <= 180))
		{
			aimObject.transform.eulerAngles = new Vector3(0, 0, aimAngle - 180);

			length = Mathf.Max(0, dir.magnitude - 1) / 5f;
			length = Mathf.Clamp(length, 0, maxStretch);
		}

		SetAnimationFrameForAiming(length);
	}

	/// <summary>
	/// Plays the release sound even for a cancelled shot. A stretch under 0.2 returns to the idle
	/// aim through resetAim; otherwise shoot is triggered and an arrow is spawned. Afterwards, aim
	/// and stretch are cleared for the next drag.
	/// </summary>
	void shootArrow()
	{
		if (SoundManager.instance && SoundManager.instance.isSound)
        {
			GetComponent<AudioSource>().PlayOneShot(soundShoot);
		}
		

		animator.StopPlayback();
		animator.ResetTrigger("aim");
		if (length < 0.2)
        {
			animator.SetTrigger("resetAim");
		}
        else
        {
			animator.SetTrigger("shoot");
			AddPhysArrow();
		}


		animator.StopPlayback();

		aimObject.transform.eulerAngles = Vector3.zero;
		length = 0;
	}

	/// <summary>
	/// Poses the body by sampling the AimingWithBow clip at time equal to the stretch, so a stretch
	/// of 0..1 covers the clip's first second.
	/// </summary>
	void SetAnimationFrameForAiming(float time)
	{
		animator.StopPlayback();
		RuntimeAnimatorController ac = animator.runtimeAnimatorController;
		for (int i = 0; i < ac.animationClips.Length; i++)
		{
            if (ac.animationClips[i].name == "AimingWithBow")
			{
				ac.animationClips[i].SampleAnimation(this.gameObject, time);
			}
		}
	}

	void EndReloading()
	{
		isReloading = false;
	}

	/// <summary>
	/// Starts the reload timer and spawns an arrow at transformForArrow, scaled by the archer's y
	/// scale. Arrows from the enemy go on the EnemyArrow layer.
	/// </summary>
	void AddPhysArrow()
	{
		if (isReloading)
        {
			return;
        }

		isReloading = true;
		Invoke("EndReloading", reloadDuration);

		GameObject arrow = Instantiate(arrowPrefab, Vector3.zero, Quaternion.identity);
		arrow.transform.position = transformForArrow.position;
		arrow.transform.rotation = transformForArrow.rotation;
		arrow.transform.localScale = Vector3.one * gameObject.transform.localScale.y;
		if (isEnemy)
        {
			arrow.layer = LayerMask.NameToLayer("EnemyArrow");
		}

        // A mirrored archer's arrow points the other way, so 180 is subtracted. The vector given
        // to Shoot has magnitude length × 1000; for example, length 0.5 at 30 degrees gives about
        // (433, 250).
        float angle = arrow.transform.eulerAngles.z;
        if (transform.localScale.x < 0)
        {
            angle -= 180;
        }

        float angleRadians = angle * Mathf.Deg2Rad;
        float power = length * 1000;
        Vector2 direction = new Vector2(Mathf.Cos(angleRadians) * power, Mathf.Sin(angleRadians) * power);

        arrow.GetComponent<Arrow>().Shoot(direction);
    }

	/// <summary>
	/// Gives the bow and arrow Rigidbody2Ds. The bow gets force1 plus force2 scaled by a random 0.7
	/// to 1.3, the arrow gets only a randomly scaled force2, and each gets a small random spin.
	/// </summary>
	public void AddForceBow(Vector2 force1, Vector2 force2)
	{
		if (bowBody)
		{
			Rigidbody2D rb = bowBody.AddComponent<Rigidbody2D>();
			rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			rb.interpolation = RigidbodyInterpolation2D.Interpolate;

			rb.AddForce(force1);
			rb.AddForce(force2 * Random.Range(0.7f, 1.3f));
			rb.angularVelocity = Random.Range(-10f, 10f);
		}

		if (arrowBody)
		{
			Rigidbody2D rb = arrowBody.AddComponent<Rigidbody2D>();
			rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			rb.interpolation = RigidbodyInterpolation2D.Interpolate;

			rb.AddForce(force2 * Random.Range(0.7f, 1.3f));
			rb.angularVelocity = Random.Range(-10f, 10f);
		}
	}

	/// <summary>
	/// Colours the circles and the line green, or red at a stretch of 0.2 or less. It is called
	/// before prepareArrow recomputes length, so the colour reflects the previous stretch. It also
	/// moves the circles onto the drag points and draws the line at z = -10.
	/// </summary>
	void RefreshTouchCircles()
    {
		if (touchCircleBegin && touchCircleEnd && touchesLineRenderer)
        {
			Color cl = new Color(0, 0.9f, 0, 1);
			if (length <= 0.2)
			{
				cl = new Color(1, 0, 0, 1);
			}
			
			touchCircleBegin.GetComponent<SpriteRenderer>().color = cl;
			touchCircleEnd.GetComponent<SpriteRenderer>().color = cl;
			for (int i = 0; i < touchesLineRenderer.colorGradient.colorKeys.Length; i++)
			{
				touchesLineRenderer.colorGradient.colorKeys[i].color = cl;
			}
			for (int i = 0; i < touchesLineRenderer.colorGradient.alphaKeys.Length; i++)
			{
				touchesLineRenderer.colorGradient.alphaKeys[i].alpha = 1;
			}
			touchesLineRenderer.startColor = cl;
			touchesLineRenderer.endColor = cl;

			touchCircleBegin.transform.position = startPosition;
			touchCircleEnd.transform.position = endPosition;

			Vector3 p1 = touchCircleBegin.transform.position;
			Vector3 p2 = touchCircleEnd.transform.position;
			p1.z = -10;
			p2.z = -10;
			touchesLineRenderer.SetPosition(0, p1);
			touchesLineRenderer.SetPosition(1, p2);

			float aimAngle = Mathf.Atan2(p2.y - p1.y, p2.x - p1.x) * Mathf.Rad2Deg + 135f;
			touchCircleBegin.transform.localEulerAngles = new Vector3(0, 0, aimAngle);
		}	
	}

    /// <summary>
    /// Scales the green bar's x to the remaining fraction, so 1 of 2 health gives 0.5. The bar is
    /// hidden once health reaches zero.
    /// </summary>
    void RefreshHealth()
    {
        if (healthGreen)
	    {
		    float percent = (float)currentHealth / maxHealth;
		    healthGreen.transform.localScale = new Vector3(percent, healthGreen.transform.localScale.y, healthGreen.transform.localScale.z);

		    if (healthViewObject)
		    {
			    if (IsDead())
			    {
				    healthViewObject.SetActive(false);
			    }
		    }
	    }
    }

    /// <summary>
    /// A hit on the collider named golova costs 2 health and any other hit costs 1, floored at 0,
    /// so with the default health of 2 a single head hit kills. Hits are ignored once dead.
    /// </summary>
    public override void ContactWithArrow(Arrow arrow, Collision2D coll, float forcePower)
    {
	    if (isDead)
		    return;

	    bool isHead = false;
	    if (coll.gameObject.name == "golova")
	    {
		    isHead = true;
		    currentHealth -= 2;
	    }
    	else
    	{
	    	currentHealth -= 1;
    	}
    
    	currentHealth = Mathf.Max(0, currentHealth);

	    // Chooses the outcome. In an online match the menu receives GameOver with whether this
	    // archer is the enemy. Offline, an enemy death calls IncScore and AddNewEnemy, and a hero
	    // death calls GameOver.
	    if (IsDead())
	    {
		    isDead = true;

		    if (SoundManager.instance && SoundManager.instance.isSound)
		    {
			    GetComponent<AudioSource>().PlayOneShot(soundDamage2);
		    }

		    if (touchCircleBegin && touchCircleEnd)
		    {
			    touchCircleBegin.SetActive(false);
			    touchCircleEnd.SetActive(false);
			    RefreshTouchCircles();
		    }

		    if (MultiplayerController.instance && MultiplayerController.instance.isStartMultiplayerMatch && menuInGame)
		    {
			    menuInGame.GameOver(isEnemy);
		    }
		    else if (isEnemy)
    		{
	    		BaseGameManager.instance.IncScore();
    	    	BaseGameManager.instance.AddNewEnemy();
    	    }
            else
            {
	    		if (menuInGame)
			    {
				    menuInGame.GameOver(isEnemy);
			    }
    	    }

            // The strings return to their rest pose and the animator is disabled so it stops
            // posing the body. Physics is enabled on the ragdoll around the hit collider, the hit
            // body is pushed along the impact, and the bow and arrow get a seventh of that push.
            ResetBowString();

			animator.Stop();
			animator.enabled = false;

			RagdollRefreshJointsScript ragdollScript = coll.gameObject.GetComponentInParent<RagdollRefreshJointsScript>();
			if (ragdollScript)
			{
				ragdollScript.EnablePhysic();
			}

			coll.rigidbody.AddForce(coll.relativeVelocity * forcePower);

			AddForceBow(coll.relativeVelocity * forcePower / 7, coll.relativeVelocity * forcePower / 7);
		}
        else
        {
	        if (SoundManager.instance && SoundManager.instance.isSound)
	        {
	            GetComponent<AudioSource>().PlayOneShot(soundDamage1);
	        }
	
	        if (animator)
	        {
	            animator.SetTrigger("takeDamage");
	        }
        }

        RefreshHealth();

        // A head shot on the enemy awards one diamond at the hit point, including on the killing
        // shot. The menu is looked up again if it was not found earlier.
        if (isHead && isEnemy)
        {
		    if(menuInGame == null)
			    menuInGame = FindObjectOfType<MenuInGame>();
		    menuInGame.AddPlusDiamonds(1, coll.gameObject.transform.position);
	    }

        AddBlood(isHead, coll.transform.position, arrow.gameObject.transform.eulerAngles);
    }

    /// <summary>
    /// Spawns the largest blood prefab for a head hit, the middle one for a fatal body hit and the
    /// smallest otherwise, rotated 130 degrees past the arrow. It is removed after 7 seconds, and
    /// nothing spawns unless all three prefabs are set.
    /// </summary>
    void AddBlood(bool isHead, Vector3 position, Vector3 rot)
    {
        if (prefabBloodMax && prefabBloodMiddle && prefabBloodMin)
        {
            rot.z = rot.z + 130;
            GameObject blood;
            if (isHead)
            {
                blood = Instantiate(prefabBloodMax, position, Quaternion.Euler(rot));
            }
            else if (IsDead())
            {
                blood = Instantiate(prefabBloodMiddle, position, Quaternion.Euler(rot));
            }
            else
            {
                blood = Instantiate(prefabBloodMin, position, Quaternion.Euler(rot));
            }

            if (blood)
            {
                Destroy(blood, 7f);
            }
        }
    }

	void ResetBowString()
	{
		this.bowString1.localEulerAngles = rotationBowString1;
		this.bowString2.localEulerAngles = rotationBowString2;
		this.bowString1.localScale = scaleBowString1;
		this.bowString2.localScale = scaleBowString2;
	}

	/// <summary>
	/// Moves the whole body, recursively through every child, onto the IgnoreAllExceptGround layer,
	/// then destroys the archer 5 seconds later.
	/// </summary>
	public void ChangeChildrenPhysicLayer()
    {
		ChangeChildrenPhysicLayer(gameObject, LayerMask.NameToLayer("IgnoreAllExceptGround"));
		Destroy(gameObject, 5);
	}
    void ChangeChildrenPhysicLayer(GameObject obj, int newLayer)
    {
        if(obj == null)
        {
            return;
        }

        obj.layer = newLayer;
        foreach (Transform child in obj.transform)
        {
            if(null == child)
            {
                continue;
            }
            ChangeChildrenPhysicLayer(child.gameObject, newLayer);
        }
    }

	/// <summary>
	/// Derived from health alone, separately from the isDead flag that ContactWithArrow sets when
	/// this becomes true.
	/// </summary>
	public bool IsDead()
    {
		return currentHealth <= 0;
    }

	/// <summary>
	/// Passing false makes every touch handler return at once; a drag already under way keeps its
	/// circles shown.
	/// </summary>
	public void SetAccessShoot(bool value)
	{
		this.isAccessShoot = value;
    }
}
