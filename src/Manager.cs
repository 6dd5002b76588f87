/*
 * Handles keyboard shortcuts and UI button callbacks that move between TitleScene and MainScene,
 * pick a stage by setting MouseHit.stagenum before loading MainScene, reload the scene, toggle
 * mute and cursor visibility, and quit. Most actions first play the SE clip through this object's
 * AudioSource. Complete_flag is a shared static that is reset to 0 whenever a Manager starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Net.Sockets;
using UnityEngine.UI;

//キー操作とボタンによるシーン遷移・終了を管理する
public class Manager : MonoBehaviour
{
    /// <summary>
    /// Per instance and starting true, so a new Manager assumes the cursor is shown whatever
    /// Cursor.visible currently is.
    /// </summary>
    bool cursorSwich = true;
    public AudioClip SE;
    public static int Complete_flag; //矢印が移動したかのflag

    void Start()
    {
        Complete_flag = 0;
    }

    //キーボードによる操作
    // Update is called once per frame
    void Update()
    {

        // After LoadScene the active scene keeps its old name until the next frame, so quitting
        // from MainScene does not happen in the same frame; GetKeyDown keeps a held key from
        // quitting in the next one.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            GetComponent<AudioSource>().PlayOneShot(SE);

            if (SceneManager.GetActiveScene().name == "MainScene")
            {
                SceneManager.LoadScene("TitleScene");
            }
            if (SceneManager.GetActiveScene().name == "TitleScene")
            {
                Application.Quit();
            }
        }

        //カーソル表示の切り替え
        if (Input.GetKeyDown(KeyCode.M))
        {
            if (cursorSwich)
            {
                Cursor.visible = false;
                cursorSwich = false;
            }
            else if (!cursorSwich)
            {
                Cursor.visible = true;
                cursorSwich = true;
            }
        }

        // GetKey rather than GetKeyDown, so E quits on any frame it is held; Application.Quit has
        // no effect in the Editor.
        if (Input.GetKey(KeyCode.E))
        {
            Application.Quit();
        }

        if (Input.GetKeyDown(KeyCode.B))
        {
            // The coroutine runs on this MonoBehaviour, so it stops if this object is destroyed.
            StartCoroutine(BGM_SE_MuteManagement.MuteStateChange());
        }

        //タイトルに戻る
        if (Input.GetKeyDown(KeyCode.T))
        {
            GetComponent<AudioSource>().PlayOneShot(SE);
            //TitleSceneに遷移しシーンを切り替える
            SceneManager.LoadScene("TitleScene");
        }

        //ステージ1に飛ぶ
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            GetComponent<AudioSource>().PlayOneShot(SE);
            // Stage numbers are zero-based: key 1 sets 0 and key 3 sets 2. The field is static, so
            // the value survives the load of MainScene.
            MouseHit.stagenum = 0;
            SceneManager.LoadScene("MainScene");
        }

        //ステージ2に飛ぶ
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            GetComponent<AudioSource>().PlayOneShot(SE);
            MouseHit.stagenum = 1;
            SceneManager.LoadScene("MainScene");
        }

        //ステージ3に飛ぶ
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            GetComponent<AudioSource>().PlayOneShot(SE);
            MouseHit.stagenum = 2;
            SceneManager.LoadScene("MainScene");
        }

        //シーンをリロード
        if (Input.GetKeyDown(KeyCode.R))
        {
            GetComponent<AudioSource>().PlayOneShot(SE);
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }

    ///<summary>
    //脱出可能なボタンと、ゲームオーバーで終了した時にタイトル画面に戻る
    ///</summary>
    public void EscapeButton()
    {
        GetComponent<AudioSource>().PlayOneShot(SE);

        // Works like the Escape key: a call made from MainScene loads TitleScene but does not
        // quit; quitting happens only when TitleScene is already active.
        if (SceneManager.GetActiveScene().name == "MainScene")
        {
            SceneManager.LoadScene("TitleScene");
        }
        if (SceneManager.GetActiveScene().name == "TitleScene")
        {
            Application.Quit();
        }
    }

    ///<summary>
    //リスタートボタンでもう一度シーンを再開する
    ///</summary>
    public void RestartButton()
    {
        GetComponent<AudioSource>().PlayOneShot(SE);
        // Always reloads MainScene and keeps whatever MouseHit.stagenum already holds.
        SceneManager.LoadScene("MainScene");
    }

    ///<summary>
    //終了ボタンでゲーム終了
    ///</summary>
    public void QuitButton()
    {
        Application.Quit();
    }
}
