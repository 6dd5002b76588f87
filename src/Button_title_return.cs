/*
 * Plays the assigned sound source's clip, then loads the scene named TitleScene.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
public class Button_title_return : MonoBehaviour
{
    public AudioSource SE;
    public void title_return()
    {
        //タイトルに戻る
        SE.PlayOneShot(SE.clip);
        SceneManager.LoadScene("TitleScene");
    }
}
