using System.Linq;
using UnityEngine;

/// <summary>
/// The engine's part for a duel: what the scene holds, built in code from the game's classes, and
/// the touches and hits that the device and physics would bring.
/// </summary>
public static class DuelScene
{
	/// <summary>
	/// Camera, sound, the in-game menu with its panels, and the mode's manager.
	/// </summary>
	public static T Managers<T>() where T : BaseGameManager, new()
	{
		new GameObject("Main Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		new GameObject("SoundManager").AddComponent<SoundManager>();
		MenuInGame menu = new GameObject("MenuInGame").AddComponent<MenuInGame>();
		menu.winPanel = Part("WinPanel", null, false);
		menu.losePanel = Part("LosePanel", null, false);
		menu.winPanel.SetActive(false);
		menu.losePanel.SetActive(false);
		return new GameObject("GameManager").AddComponent<T>();
	}

	/// <summary>
	/// The hero on the left, the first enemy from the enemy prefab on the right, after one frame.
	/// </summary>
	public static BaseGameManager Build()
	{
		BaseGameManager manager = Managers<BaseGameManager>();
		GameObject arrow = ArrowPrefab();
		manager.enemyPrefab = Engine.Prefab(Archer("Enemy", true, arrow, Vector3.zero).gameObject);
		manager.enemySpawnPoint = Part("EnemySpawnPoint", null, false).transform;
		manager.enemySpawnPoint.position = new Vector3(8, 0, 0);
		manager.AddNewEnemy();
		Archer("Hero", false, arrow, new Vector3(-8, 0, 0));
		Engine.Step();
		return manager;
	}

	public static GameObject ArrowPrefab()
	{
		GameObject arrow = new GameObject("Arrow") { tag = "Arrow" };
		arrow.AddComponent<Rigidbody2D>().isKinematic = true;
		arrow.AddComponent<Animator>();
		arrow.AddComponent<AudioSource>();
		arrow.AddComponent<Arrow>();
		return Engine.Prefab(arrow);
	}

	/// <summary>
	/// An archer with a body and a head ("golova") held in pose, a bow that aims, and for the hero
	/// the touch circles; an enemy faces left.
	/// </summary>
	public static RagdollWithBow Archer(string name, bool isEnemy, GameObject arrowPrefab, Vector3 position)
	{
		GameObject root = Part(name, null, false);
		root.transform.position = position;
		root.transform.localScale = new Vector3(isEnemy ? -1 : 1, 1, 1);
		root.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
		root.AddComponent<AudioSource>();
		root.AddComponent<RagdollRefreshJointsScript>();
		Part("telo", root.transform, true);
		Part("golova", root.transform, true);

		RagdollWithBow archer = root.AddComponent<RagdollWithBow>();
		archer.isEnemy = isEnemy;
		archer.arrowPrefab = arrowPrefab;
		archer.aimObject = Part("Aim", root.transform, false);
		archer.transformForArrow = Part("ArrowPoint", archer.aimObject.transform, false).transform;
		archer.bowString1 = Part("BowString1", archer.aimObject.transform, false).transform;
		archer.bowString2 = Part("BowString2", archer.aimObject.transform, false).transform;
		if (!isEnemy)
		{
			archer.touchCircleBegin = Part("TouchCircleBegin", root.transform, false);
			archer.touchCircleEnd = Part("TouchCircleEnd", root.transform, false);
			archer.touchCircleBegin.AddComponent<SpriteRenderer>();
			archer.touchCircleEnd.AddComponent<SpriteRenderer>();
			archer.touchCircleEnd.AddComponent<LineRenderer>();
			archer.touchCircleBegin.SetActive(false);
			archer.touchCircleEnd.SetActive(false);
		}
		return archer;
	}

	public static GameObject Part(string name, Transform parent, bool body)
	{
		GameObject part = new GameObject(name);
		part.transform.SetParent(parent);
		if (body)
		{
			part.AddComponent<Rigidbody2D>().isKinematic = true;
			part.AddComponent<Collider2D>();
		}
		return part;
	}

	public static GameObject Child(Component owner, string name)
	{
		return owner.GetComponentsInChildren<Transform>().First(t => t.gameObject.name == name).gameObject;
	}

	/// <summary>
	/// One frame with one touch at a screen point.
	/// </summary>
	public static void Touch(TouchPhase phase, float x, float y)
	{
		Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
		Engine.Step();
	}

	/// <summary>
	/// A drag from one screen point back to another: began, moved, ended.
	/// </summary>
	public static void Drag(float x1, float y1, float x2, float y2)
	{
		Touch(TouchPhase.Began, x1, y1);
		Touch(TouchPhase.Moved, x2, y2);
		Touch(TouchPhase.Ended, x2, y2);
	}

	/// <summary>
	/// The contact that physics would report when the flying arrow reaches the target.
	/// </summary>
	public static void Hit(Arrow arrow, GameObject target)
	{
		arrow.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(target, arrow.GetComponent<Rigidbody2D>().velocity));
	}
}
