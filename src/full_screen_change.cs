/*
 * At start, caps the frame rate at 30 and switches to full screen if the window is not already
 * full screen.
 */
using UnityEngine;

//起動時にフレームレートを設定し、フルスクリーンにする
public class full_screen_change : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        //フレームレートを30に下げる必要があった（確認に利用）
        Application.targetFrameRate = 30;
        if (Screen.fullScreen == false)
        {
            Screen.fullScreen = true;
        }
    }

}
