/*
 * Plays SE, then reloads the active scene by name, so every object in that scene starts over from
 * its Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;  // ← これが必要

public class Restart_button : MonoBehaviour
{
    public AudioClip SE;
    public void Restart()
    {
        GetComponent<AudioSource>().PlayOneShot(SE);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);  // ← シーンの初期化を行うのに必要 
    }
}
