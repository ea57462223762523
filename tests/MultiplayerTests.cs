/*
 * Plays an online match in one process with two MultiplayerController objects, the local one and
 * the other player's. The other player's StartMatchMaking pairs them and loads PlayMultiplayer.
 * After that, SendMyUpdate from the other side becomes enemy arrows in the duel, and the local
 * hero's shots are sent back. A kill ends the match without scoring, and leaving stops the
 * updates.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MultiplayerTests : World
{
	readonly MultiplayerController other;
	readonly MultiplayerController local;

	/// <summary>
	/// In one process the other player is a second controller; the find-match screen starts the
	/// local player's matchmaking.
	/// </summary>
	public MultiplayerTests()
	{
		other = new GameObject("OtherPlayer").AddComponent<MultiplayerController>();
		local = new GameObject("MultiplayerController").AddComponent<MultiplayerController>();
		new GameObject("FindMatch").AddComponent<FindMatchMultiplayer>();
		Engine.Step();
	}

	[Fact]
	public void TwoPlayersStartTheMatchAndPlayMultiplayerLoads()
	{
		Assert.False(local.isStartMultiplayerMatch);
		Assert.NotEqual("PlayMultiplayer", SceneManager.GetActiveScene().name);

		other.StartMatchMaking();
		Assert.True(local.isStartMultiplayerMatch);
		Assert.True(other.isStartMultiplayerMatch);
		Assert.Equal("PlayMultiplayer", SceneManager.GetActiveScene().name);
		// The local controller survives the scene load.
		Assert.True(local);
	}

	[Fact]
	public void OtherPlayersDragShootsTheEnemyArcherTowardTheHero()
	{
		other.StartMatchMaking();
		BaseGameManager manager = DuelScene.Build();
		Assert.Same(manager.hero, local.player1);

		// On his own screen the other player stands on the left and draws back and down.
		other.SendMyUpdate(1, -3, 0, -3, 0);
		other.SendMyUpdate(2, -3, 0, -7, -1);
		other.SendMyUpdate(3, -3, 0, -7, -1);
		Arrow arrow = Assert.Single(Object.FindObjectsOfType<Arrow>());
		Assert.Equal(LayerMask.NameToLayer("EnemyArrow"), arrow.gameObject.layer);
		Vector2 velocity = arrow.GetComponent<Rigidbody2D>().velocity;
		Assert.True(velocity.x < 0 && velocity.y > 0);
		// The pull from (-3, 0) to (-7, -1) is √17 ≈ 4.12 units; less the one-unit dead zone and
		// divided by five, that is a draw of about 0.62, mirrored so the arrow flies left and up.
		Assert.Equal((4.12 - 1) / 5 * 1000 * Time.fixedDeltaTime, velocity.magnitude, 1);

		// The hero's own drag goes out too; here the other player's enemy archer is the same one.
		other.player2 = manager.currentEnemy;
		Steps(25);
		DuelScene.Drag(500, 360, 200, 300);
		// There are three arrows: the received one, the hero's own, and the hero's shot sent back
		// from the other side, which lands on the enemy layer as the second.
		Assert.Equal(3, Object.FindObjectsOfType<Arrow>().Length);
		Assert.Equal(2, Object.FindObjectsOfType<Arrow>().Count(a => a.gameObject.layer == arrow.gameObject.layer));
	}

	[Fact]
	public void EnemyKilledInAnOnlineMatchWinsWithNoScoreAndNoNextEnemy()
	{
		other.StartMatchMaking();
		BaseGameManager manager = DuelScene.Build();
		RagdollWithBow enemy = manager.currentEnemy;
		Arrow arrow = Shot(manager.hero.arrowPrefab, new Vector2(-500, 0));
		DuelScene.Hit(arrow, DuelScene.Child(enemy, "golova"));
		Assert.True(Object.FindObjectOfType<MenuInGame>().winPanel.activeSelf);
		Assert.Equal(0, manager.score);
		// The enemy stays current, because no replacement is made online.
		Assert.Same(enemy, manager.currentEnemy);
	}

	[Fact]
	public void ClickBackLeavesTheMatchAndLoadsTheMenu()
	{
		other.StartMatchMaking();
		new GameObject("FindMatch").AddComponent<FindMatchMultiplayer>().ClickBack();
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.False(local.isStartMultiplayerMatch);

		local.player2 = DuelScene.Build().currentEnemy;
		other.SendMyUpdate(1, -3, 0, -3, 0);
		other.SendMyUpdate(3, -3, 0, -7, -1);
		// After leaving, updates from the other controller fire nothing, even with player2 set.
		Assert.Empty(Object.FindObjectsOfType<Arrow>());
	}
}
