/*
 * Tests three game modes and the logo screen with hand-built scenes. AppleTests assembles a cart
 * with two wheels, a man with an apple spawner and one apple waiting there, then drives the cart
 * with key presses and hits targets with rightward arrows. ModeTests sends trigger entries
 * straight to the kill zone, water and logo scripts through SendMessage, then checks lives,
 * gravity scales and scene changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class AppleTests : World
{
	readonly AppleGameManager manager;
	readonly Telega telega;
	readonly RagdollWithApple man;

	public AppleTests()
	{
		manager = DuelScene.Managers<AppleGameManager>();
		GameObject apple = DuelScene.Part("Apple", null, true);
		apple.AddComponent<Apple>();
		manager.applePrefab = Engine.Prefab(apple);

		telega = DuelScene.Part("Telega", null, false).AddComponent<Telega>();
		telega.wheel1 = DuelScene.Part("Wheel1", telega.transform, false).transform;
		telega.wheel2 = DuelScene.Part("Wheel2", telega.transform, false).transform;

		GameObject root = DuelScene.Part("Man", null, false);
		root.AddComponent<AudioSource>();
		root.AddComponent<RagdollRefreshJointsScript>();
		DuelScene.Part("telo", root.transform, true);
		man = root.AddComponent<RagdollWithApple>();
		man.spawnerApple = DuelScene.Part("SpawnerApple", root.transform, false).transform;
		man.spawnerApple.position = new Vector3(10, 2, 0);
		// The tests count from this one apple at the spawner.
		Object.Instantiate(manager.applePrefab, man.spawnerApple.position, Quaternion.identity);
		Engine.Step();
	}

	Arrow Shot() => Shot(DuelScene.ArrowPrefab(), new Vector2(500, 0));

	void Press(KeyCode key)
	{
		Input.keysDown.Add(key);
		// Sixty steps outlast one cart move, which ends between step 45 and step 55 in the
		// apple-hit test.
		Steps(60);
	}

	[Fact]
	public void AppleHitScoresMovesTheCartAndTheNextAppleComes()
	{
		Apple apple = Object.FindObjectOfType<Apple>();
		DuelScene.Hit(Shot(), apple.gameObject);
		Assert.Equal(1, manager.score);
		Assert.False(apple.GetComponent<Rigidbody2D>().isKinematic);

		// The move is two units: the cart is at 1.8 after 45 steps and at 2 after 55, and the next
		// apple appears only once the move has ended.
		Steps(45);
		Assert.Equal(1.8f, telega.transform.position.x, 2);
		Assert.Single(Object.FindObjectsOfType<Apple>());
		Steps(10);
		Assert.Equal(2f, telega.transform.position.x, 3);
		// The hit apple is still there, so the new apple is the second one found, at the spawner's
		// position.
		Apple next = Object.FindObjectsOfType<Apple>()[1];
		Assert.True(next.transform.position == man.spawnerApple.position);
	}

	[Fact]
	public void CartStaysBetweenStepZeroAndTen()
	{
		// Left at step zero is refused and, unlike the refused right at step ten, brings no apple.
		Press(KeyCode.A);
		Assert.Equal(0f, telega.transform.position.x);
		Assert.Single(Object.FindObjectsOfType<Apple>());

		for (int i = 0; i < 11; i++)
		{
			Press(KeyCode.D);
		}
		// Ten moves of two units reach x = 20, and the eleventh press leaves the cart there.
		Assert.Equal(20f, telega.transform.position.x, 3);
		// Ten moves ended and one was refused at step 10: each brings an apple.
		Assert.Equal(12, Object.FindObjectsOfType<Apple>().Length);

		Press(KeyCode.A);
		Assert.Equal(18f, telega.transform.position.x, 3);
	}

	[Fact]
	public void RightKeyDuringAMoveNeitherHaltsTheCartNorBringsAnApple()
	{
		// The second press comes ten steps into the first move and is ignored: the cart ends one
		// move on, with one new apple.
		Input.keysDown.Add(KeyCode.D);
		Steps(10);
		Press(KeyCode.D);
		Assert.Equal(2f, telega.transform.position.x, 3);
		Assert.Equal(2, Object.FindObjectsOfType<Apple>().Length);
	}

	[Fact]
	public void HitOnTheManWinsOnce()
	{
		GameObject telo = DuelScene.Child(man, "telo");
		MenuInGame menu = Object.FindObjectOfType<MenuInGame>();
		DuelScene.Hit(Shot(), telo);
		Assert.True(menu.winPanel.activeSelf);
		// Shot() pushes right, so the hit pushes the man's body toward positive x.
		Vector2 push = telo.GetComponent<Rigidbody2D>().velocity;
		Assert.True(push.x > 0);

		// Hiding the panel by hand shows that a second hit neither wins again nor pushes the body.
		menu.winPanel.SetActive(false);
		DuelScene.Hit(Shot(), telo);
		Assert.False(menu.winPanel.activeSelf);
		Assert.True(push == telo.GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void HitOnTheManWinsWithoutASoundManager()
	{
		SoundManager.instance = null;
		DuelScene.Hit(Shot(), DuelScene.Child(man, "telo"));
		Assert.True(Object.FindObjectOfType<MenuInGame>().winPanel.activeSelf);
	}
}

public class ModeTests : World
{
	static void Enter(GameObject trigger, GameObject other)
	{
		trigger.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
	}

	[Fact]
	public void BottleInTheKillZoneCostsALifeAndTheLastEndsTheGame()
	{
		BottlesGameManager manager = DuelScene.Managers<BottlesGameManager>();
		MenuInGame menu = Object.FindObjectOfType<MenuInGame>();
		GameObject zone = new GameObject("KillZone");
		zone.AddComponent<RemoveToContact>();

		GameObject stone = DuelScene.Part("Stone", null, true);
		// A stone has no Bottle tag: it is destroyed but costs no life.
		Enter(zone, stone);
		Assert.False(stone);
		Assert.Equal(3, manager.lives);

		for (int i = 0; i < 3; i++)
		{
			Assert.False(menu.losePanel.activeSelf);
			GameObject bottle = DuelScene.Part("Bottle", null, true);
			bottle.tag = "Bottle";
			Enter(zone, bottle);
			Assert.False(bottle);
		}
		Assert.Equal(0, manager.lives);
		Assert.True(menu.losePanel.activeSelf);
	}

	[Fact]
	public void WaterLowersGravityLessForArrows()
	{
		GameObject water = new GameObject("Water");
		water.AddComponent<WaterPhysics>();
		GameObject arrow = DuelScene.Part("Arrow", null, true);
		GameObject log = DuelScene.Part("Log", null, true);
		GameObject weed = new GameObject("Weed");
		// Weed has a collider but no Rigidbody2D, so it checks the entry of an object that has no
		// gravity scale to set.
		weed.AddComponent<Collider2D>();

		Enter(water, arrow);
		Enter(water, log);
		Enter(water, weed);
		Assert.Equal(0.5f, arrow.GetComponent<Rigidbody2D>().gravityScale);
		Assert.Equal(0.15f, log.GetComponent<Rigidbody2D>().gravityScale);
	}

	[Fact]
	public void LogoRunsAfterEightTenthsOfASecondAndGoesToTheMenu()
	{
		GameObject logo = new GameObject("Logo");
		Animator animator = logo.AddComponent<Animator>();
		logo.AddComponent<MoveLogo>();
		// 0.8 seconds lands between step 40 and step 42, so the trigger is missing after 40 steps
		// and set after 42.
		Steps(40);
		Assert.DoesNotContain("run", animator.triggers);
		Steps(2);
		Assert.Contains("run", animator.triggers);

		logo.SendMessage("GoNextScene");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.False(logo);
	}
}
