using UnityEngine;

/// <summary>
/// Duel rules: counts the score and replaces each dead enemy. The game modes derive from it.
/// </summary>
public class BaseGameManager : MonoBehaviour
{
	public static BaseGameManager instance;

	public RagdollWithBow hero;
	public RagdollWithBow currentEnemy;
	public GameObject enemyPrefab;
	public Transform enemySpawnPoint;

	public int score;

	void Awake()
	{
		instance = this;
	}

	public void IncScore()
	{
		score++;
	}

	/// <summary>
	/// The dead enemy falls aside and is removed later; the next one comes at the spawn point.
	/// </summary>
	public void AddNewEnemy()
	{
		if (currentEnemy)
		{
			currentEnemy.ChangeChildrenPhysicLayer();
		}

		GameObject enemy = Instantiate(enemyPrefab, enemySpawnPoint.position, enemySpawnPoint.rotation);
		currentEnemy = enemy.GetComponent<RagdollWithBow>();
	}

	public AppleGameManager GetAppleGameManager()
	{
		return this as AppleGameManager;
	}

	public BottlesGameManager GetBottlesGameManager()
	{
		return this as BottlesGameManager;
	}
}
