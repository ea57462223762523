using UnityEngine;

// The engine stand-in keeps one world, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts in a new world.
/// </summary>
public abstract class World
{
	protected World()
	{
		Engine.Reset();
	}

	protected static void Steps(int count)
	{
		for (int i = 0; i < count; i++)
		{
			Engine.Step();
		}
	}

	protected static Arrow Shot(GameObject arrowPrefab, Vector2 force)
	{
		Arrow arrow = Object.Instantiate(arrowPrefab).GetComponent<Arrow>();
		arrow.Shoot(force);
		return arrow;
	}
}
