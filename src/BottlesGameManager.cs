using UnityEngine;

public class BottlesGameManager : BaseGameManager
{
	public int lives = 3;

	/// <summary>
	/// A bottle lost; the last life ends the game lost.
	/// </summary>
	public void DecreaseLive()
	{
		lives--;
		if (lives == 0)
		{
			MenuInGame menuInGame = FindObjectOfType<MenuInGame>();
			if (menuInGame)
			{
				menuInGame.GameOver(false);
			}
		}
	}
}
