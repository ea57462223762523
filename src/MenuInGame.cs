using UnityEngine;

public class MenuInGame : MonoBehaviour
{
	public GameObject winPanel;
	public GameObject losePanel;
	public GameObject prefabPlusDiamonds;

	public void GameOver(bool isWin)
	{
		GameObject panel = isWin ? winPanel : losePanel;
		if (panel)
		{
			panel.SetActive(true);
		}

		if (BaseGameManager.instance && BaseGameManager.instance.hero)
		{
			BaseGameManager.instance.hero.SetAccessShoot(false);
		}
	}

	/// <summary>
	/// Diamonds are kept in PlayerPrefs; the popup shows where they were won.
	/// </summary>
	public void AddPlusDiamonds(int count, Vector3 position)
	{
		PlayerPrefs.SetInt("diamonds", PlayerPrefs.GetInt("diamonds", 0) + count);

		if (prefabPlusDiamonds)
		{
			Instantiate(prefabPlusDiamonds, position, Quaternion.identity);
		}
	}
}
