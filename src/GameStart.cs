/*
 * Loads MainScene on a left mouse click, while space is held, or on a press of the "joystick"
 * button; all three checks run every frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//マウスクリック・スペースキー・ジョイスティックでMainSceneに移動する
public class GameStart : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        //ゲーム画面でマウスのボタンをクリックするとメインシーンに切り変わる
        if (Input.GetMouseButtonDown(0))
        {
            SceneManager.LoadScene("MainScene");
        }

        if (Input.GetKey("space"))
        {
            SceneManager.LoadScene("MainScene");
        }

        // "joystick" must be defined in the Input Manager, or GetButtonDown throws.
        if (Input.GetButtonDown("joystick"))
        {
            SceneManager.LoadScene("MainScene");
        }
    }
}
