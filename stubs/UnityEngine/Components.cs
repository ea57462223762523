// Stand-in for the Unity engine's built-in components that the game's scripts call. They hold what
// the scripts set; bodies take forces into their velocity, and nothing is drawn, played or animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CollisionDetectionMode2D { Discrete, Continuous }

	public enum RigidbodyInterpolation2D { None, Interpolate, Extrapolate }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float gravityScale = 1;
		public float mass = 1;
		public CollisionDetectionMode2D collisionDetectionMode;
		public RigidbodyInterpolation2D interpolation;

		/// <summary>
		/// As one physics step would: the velocity changes by force / mass over a fixed step. A
		/// kinematic body takes no force.
		/// </summary>
		public void AddForce(Vector2 force)
		{
			if (!isKinematic)
				velocity += force * (Time.fixedDeltaTime / mass);
		}

		/// <summary>
		/// A body put to sleep stops.
		/// </summary>
		public void Sleep()
		{
			velocity = Vector2.zero;
			angularVelocity = 0;
		}

		public void WakeUp() { }
	}

	public struct JointAngleLimits2D
	{
		public float min, max;
	}

	public class HingeJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor;
		public JointAngleLimits2D limits;
		public bool autoConfigureConnectedAnchor;
	}

	public class Collider2D : Behaviour { }

	/// <summary>
	/// What the host hands to OnCollisionEnter2D: the object hit, its body (found up its parents, as
	/// an attached body is) and the relative velocity.
	/// </summary>
	public class Collision2D
	{
		public GameObject gameObject;
		public Rigidbody2D rigidbody;
		public Vector2 relativeVelocity;

		public Collision2D(GameObject hit, Vector2 relativeVelocity)
		{
			gameObject = hit;
			rigidbody = hit.GetComponentInParent<Rigidbody2D>();
			this.relativeVelocity = relativeVelocity;
		}

		public Transform transform => gameObject.transform;
	}

	/// <summary>
	/// Keeps the triggers set and not yet reset; plays nothing.
	/// </summary>
	public class Animator : Behaviour
	{
		public HashSet<string> triggers = new HashSet<string>();
		public RuntimeAnimatorController runtimeAnimatorController;

		public void SetTrigger(string name) => triggers.Add(name);
		public void ResetTrigger(string name) => triggers.Remove(name);
		public void Stop() { }
		public void StopPlayback() { }
		public void Update(float deltaTime) { }
		public void Rebind() { }

		internal override Component Clone(GameObject owner)
		{
			Animator a = (Animator)base.Clone(owner);
			a.triggers = new HashSet<string>(triggers);
			return a;
		}
	}

	public class RuntimeAnimatorController : Object
	{
		public AnimationClip[] animationClips = new AnimationClip[0];
	}

	public class AnimationClip : Object
	{
		public void SampleAnimation(GameObject go, float time) { }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	public struct GradientColorKey
	{
		public Color color;
	}

	public struct GradientAlphaKey
	{
		public float alpha;
	}

	public class Gradient
	{
		public GradientColorKey[] colorKeys = new GradientColorKey[0];
		public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
	}

	public class LineRenderer : Component
	{
		public Gradient colorGradient = new Gradient();
		public Color startColor, endColor;
		public Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	/// <summary>
	/// An orthographic camera: orthographicSize world units above and below its centre.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public int pixelWidth = 1280;
		public int pixelHeight = 720;

		public static Camera main => Object.FindObjectOfType<Camera>();

		public Ray ScreenPointToRay(Vector3 pos)
		{
			float unit = orthographicSize * 2 / pixelHeight;
			return new Ray(transform.position + new Vector3((pos.x - pixelWidth / 2f) * unit, (pos.y - pixelHeight / 2f) * unit, 0), Vector3.forward);
		}
	}
}
