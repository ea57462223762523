/*
 * Checks the bow duel that DuelScene.Build sets up: drags that shoot or are cancelled, arrows that
 * are pinned or removed, hits that wound or kill, and the end of shooting on a win or loss. HitOn
 * is the shared path for a hit. It makes an arrow from the hero's prefab and passes it to
 * DuelScene.Hit against one body part of a fresh manager.
 */
using UnityEngine;
using Xunit;

public class DuelTests : World
{
	readonly BaseGameManager manager;

	public DuelTests()
	{
		manager = DuelScene.Build();
	}

	MenuInGame Menu => Object.FindObjectOfType<MenuInGame>();

	Arrow HitOn(GameObject target)
	{
		// The force points left, which the head-shot test relies on when it expects the head to be
		// pushed toward negative x.
		Arrow arrow = Shot(manager.hero.arrowPrefab, new Vector2(-500, 0));
		DuelScene.Hit(arrow, target);
		return arrow;
	}

	[Fact]
	public void DragBackShootsAlongTheAimAndADrawUnderAFifthIsCancelled()
	{
		// 137 px is 1.9 units: past the one-unit dead zone that draws 0.18, under 0.2.
		DuelScene.Drag(500, 360, 363, 360);
		Assert.Empty(Object.FindObjectsOfType<Arrow>());

		// 4.25 units back and down: a draw of 0.65, aimed 11.3 degrees up.
		DuelScene.Drag(500, 360, 200, 300);
		Arrow arrow = Assert.Single(Object.FindObjectsOfType<Arrow>());
		Vector2 velocity = arrow.GetComponent<Rigidbody2D>().velocity;
		// Speed is the draw × 1000 × Time.fixedDeltaTime, so a draw of 0.65 gives 650 ×
		// Time.fixedDeltaTime.
		Assert.Equal(650 * Time.fixedDeltaTime, velocity.magnitude, 1);
		Assert.Equal(11.3, Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg, 1);
		Engine.Step();
		Assert.Equal(11.3, arrow.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void ArrowOnAPlainColliderIsPinnedAndGoneAfterFiveSeconds()
	{
		GameObject wall = DuelScene.Part("Wall", null, true);
		Arrow arrow = HitOn(wall);
		// A plain collider pins the arrow to the wall's body through a HingeJoint2D, then turns
		// the arrow script off and moves it to IgnoreAllCollisions.
		Assert.Same(wall.GetComponent<Rigidbody2D>(), arrow.GetComponent<HingeJoint2D>().connectedBody);
		Assert.False(arrow.enabled);
		Assert.Equal(LayerMask.NameToLayer("IgnoreAllCollisions"), arrow.gameObject.layer);
		// The five seconds fall between step 245 and step 255, so the arrow must still exist just
		// before and be destroyed just after.
		Steps(245);
		Assert.True(arrow);
		Steps(10);
		Assert.False(arrow);
	}

	[Fact]
	public void ArrowFallingBelowMinus30IsRemoved()
	{
		Arrow arrow = Shot(manager.hero.arrowPrefab, Vector2.zero);
		arrow.transform.position = new Vector3(0, -29, 0);
		Engine.Step();
		Assert.True(arrow);
		arrow.transform.position = new Vector3(0, -31, 0);
		Engine.Step();
		Assert.False(arrow);
	}

	[Fact]
	public void HeadshotKillsTheEnemyWhoIsReplacedWhileABodyHitOnlyWounds()
	{
		RagdollWithBow enemy = manager.currentEnemy;
		GameObject golova = DuelScene.Child(enemy, "golova");
		HitOn(golova);
		Assert.True(enemy.isDead);
		Assert.Equal(1, manager.score);
		Assert.Equal(1, PlayerPrefs.GetInt("diamonds", 0));
		Assert.Equal(LayerMask.NameToLayer("IgnoreAllExceptGround"), golova.layer);
		// Let go as a ragdoll before the push, so the push moves the head.
		Assert.True(golova.GetComponent<Rigidbody2D>().velocity.x < 0);

		// The replacement enemy is in place as soon as the head shot lands, with no step in
		// between.
		RagdollWithBow next = manager.currentEnemy;
		Assert.NotSame(enemy, next);
		Engine.Step();
		HitOn(DuelScene.Child(next, "telo"));
		// A body hit leaves one health and no death, and gives no diamond; the one diamond came
		// from the kill.
		Assert.Equal(1, next.currentHealth);
		Assert.False(next.isDead);
		Assert.Equal(1, PlayerPrefs.GetInt("diamonds", 0));

		Steps(250);
		Assert.False(enemy);
	}

	[Fact]
	public void HitsWoundKillAndPinWithoutASoundManager()
	{
		// With no SoundManager instance, wounding, killing and pinning must still run.
		SoundManager.instance = null;
		RagdollWithBow enemy = manager.currentEnemy;
		HitOn(DuelScene.Child(enemy, "telo"));
		Assert.Equal(1, enemy.currentHealth);
		HitOn(DuelScene.Child(enemy, "golova"));
		Assert.True(enemy.isDead);
		Assert.Equal(1, manager.score);
		Assert.NotNull(HitOn(DuelScene.Part("Wall", null, true)).GetComponent<HingeJoint2D>());
	}

	[Fact]
	public void HeroKilledLosesAndShootsNoMore()
	{
		GameObject telo = DuelScene.Child(manager.hero, "telo");
		HitOn(telo);
		Assert.False(Menu.losePanel.activeSelf);
		HitOn(telo);
		Assert.True(Menu.losePanel.activeSelf);
		Assert.False(Menu.winPanel.activeSelf);

		DuelScene.Drag(500, 360, 200, 300);
		// Only the two arrows that hit the hero remain, so the drag after the loss shot nothing.
		Assert.Equal(2, Object.FindObjectsOfType<Arrow>().Length);
	}

	[Fact]
	public void WinStopsTheHeroShooting()
	{
		Menu.GameOver(true);
		Assert.True(Menu.winPanel.activeSelf);
		DuelScene.Drag(500, 360, 200, 300);
		Assert.Empty(Object.FindObjectsOfType<Arrow>());
	}

	[Fact]
	public void ArrowTouchingARagdollPartLetsTheBodyFall()
	{
		RagdollWithBow enemy = manager.currentEnemy;
		GameObject telo = DuelScene.Child(enemy, "telo");
		telo.AddComponent<ContactWithRagdoll>().rr = enemy.GetComponent<RagdollRefreshJointsScript>();

		telo.SendMessage("OnCollisionEnter2D", new Collision2D(DuelScene.Part("Stone", null, true), Vector2.zero));
		Assert.True(telo.GetComponent<Rigidbody2D>().isKinematic);

		telo.SendMessage("OnCollisionEnter2D", new Collision2D(Object.Instantiate(manager.hero.arrowPrefab), Vector2.zero));
		Assert.False(telo.GetComponent<Rigidbody2D>().isKinematic);
		// The head is freed too, not only the touched part, through the RagdollRefreshJointsScript
		// set as rr.
		Assert.False(DuelScene.Child(enemy, "golova").GetComponent<Rigidbody2D>().isKinematic);
	}
}
