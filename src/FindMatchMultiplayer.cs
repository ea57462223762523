/*
 * Starts matchmaking when the scene opens; Back leaves the match and returns to the main menu, and
 * Play loads the multiplayer scene.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FindMatchMultiplayer : MonoBehaviour
{
	void Start()
	{
		MultiplayerController.instance.StartMatchMaking();
	}

	public void ClickBack()
	{
		MultiplayerController.instance.Leave();
		SceneManager.LoadScene("MainMenu");
	}

	public void Play()
    {
		SceneManager.LoadScene("PlayMultiplayer");
	}
}
