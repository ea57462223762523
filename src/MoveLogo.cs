/*
 * Plays the logo intro. 0.8 seconds after Start it sets the run trigger on its own Animator. Later
 * it sets the angry trigger on whichever eye animators are assigned, then loads the main menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MoveLogo : MonoBehaviour
{
	Animator animator;
	public Animator animatorEye1;
	public Animator animatorEye2;

	void Start()
	{
		animator = GetComponent<Animator>();
		Invoke("Move", 0.8f);
	}

	private void OnBecameVisible()
	{

	}

	void Move()
    {
		animator.SetTrigger("run");
	}

	/// <summary>
	/// Angry, HideAll and GoNextScene are called by animation events.
	/// </summary>
	void Angry()
	{
		if (animatorEye1)
        {
			animatorEye1.SetTrigger("angry");
		}
		if (animatorEye2)
		{
			animatorEye2.SetTrigger("angry");
		}
	}

	void HideAll()
    {

    }

	void GoNextScene()
    {
		SceneManager.LoadScene("MainMenu");
	}
}
