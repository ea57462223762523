using System.Linq;
using UnityEngine;

// A duel played once: the hero's drag shoots, and the arrow reaches the enemy's head.
BaseGameManager manager = DuelScene.Build();
RagdollWithBow enemy = manager.currentEnemy;

DuelScene.Drag(500, 360, 200, 300);
Arrow arrow = Object.FindObjectOfType<Arrow>();
Vector2 force = arrow.GetComponent<Rigidbody2D>().velocity / Time.fixedDeltaTime;
System.Console.WriteLine($"shot: one arrow, force {force}, facing {arrow.transform.eulerAngles.z:F0} degrees");

DuelScene.Hit(arrow, DuelScene.Child(enemy, "golova"));
System.Console.WriteLine($"headshot: enemy health {enemy.currentHealth}, dead {enemy.isDead}");
System.Console.WriteLine($"score {manager.score}, diamonds {PlayerPrefs.GetInt("diamonds", 0)}, enemies in the scene {Enemies()}");

for (int i = 0; i < 300; i++)
{
	Engine.Step();
}
System.Console.WriteLine($"after 6 s: enemies in the scene {Enemies()}, the next one at {manager.currentEnemy.transform.position} with health {manager.currentEnemy.currentHealth}");

int Enemies() => Object.FindObjectsOfType<RagdollWithBow>().Count(archer => archer.isEnemy);
