/*
 * Toggles pause with the P key by switching Time.timeScale between 1 and 0 and showing or hiding
 * PauseUI.
 */
using UnityEngine;

public class Pause_Menu : MonoBehaviour
{
    public Canvas PauseUI;
    public AudioSource Decision_SE; // 決定音

    void Awake()
    {
        PauseUI.enabled = false;    // ポーズUI非表示

        // Time.timeScale is global and survives scene loads, so it is reset here in case the last
        // scene was left paused.
        Time.timeScale = 1f;    // ゲームスピード正常化
    }

    void Update()
    {

        if (Input.GetKeyDown(KeyCode.P))
        {
            // Any scale other than exactly 1 counts as paused, so pressing P then resumes at
            // normal speed.
            if (Time.timeScale == 1f)
            {

                Time.timeScale = 0f;    // ゲーム内の時間を停止

                PauseUI.enabled = true;    //ポーズUI表示
            }
            else
            {
                Time.timeScale = 1f;

                PauseUI.enabled = false;

            }
        }
    }
}
