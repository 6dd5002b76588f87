/*
 * Plays the clip of the assigned sound source, then quits the application.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Button_exit : MonoBehaviour
{
	public AudioSource SE;
	public void Button_hard()
	{
		SE.PlayOneShot(SE.clip);
		Application.Quit();
	}
}
