/*
 * Keeps one screenshot object alive across scene loads. When C is pressed or ScreenShot is called,
 * it saves a PNG and flashes a white image with a shutter sound. Start keeps the first instance as
 * the static CaptureObject and destroys any later copy. The coroutine builds a folder path one
 * level above the data folder and creates the folder if it is absent. It names the file after the
 * current local time to the second and requests the capture, then waits one frame before the sound
 * and a 0.2 second white flash.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Capture : MonoBehaviour
{
    //スクショの音
    [SerializeField]
    private AudioClip Camera_Sound = null;

    //オーディオソース
    private AudioSource SE_Audio = null;

    // このプレハブ
    private static GameObject CaptureObject = null;

    // 白一色の画像
    [SerializeField]
    private Image shutter_Image = null;
    void Start()
    {
        if (CaptureObject == null)
        {
            // シーン遷移時に破棄されないようにする。
            CaptureObject = this.gameObject;
            DontDestroyOnLoad(this.gameObject);
        }
        else // すでにヒエラルキー上にThis.gameObjectが存在しているなら
        {
            Destroy(this.gameObject); // この複製されていたこいつを破壊
        }
        SE_Audio = GetComponent<AudioSource>();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            ScreenShot();
        }
    }

    //スクリーンショットを撮る関数
   public void ScreenShot()
    {
        // Runs as a coroutine so the flash can wait across frames; two shots within the same
        // second get the same file name.
        StartCoroutine(Shutter_Coroutine());
    }


    //スクリーンショットを保存するコルーチン
    private IEnumerator Shutter_Coroutine()
    {
        //スクリーンショットを保存するパス
        string ScreenshotPass = Application.dataPath + "/../YOUR_RECORD/ScreenShot/";

        //日付を取得し、スクショの名前にする
        string date = System.DateTime.Now.ToString("yyyyMMddHHmmss");
        

        //もしフォルダが存在しなければ
        if (System.IO.Directory.Exists(ScreenshotPass) == false)
        {
            //フォルダを作成する
            System.IO.Directory.CreateDirectory(ScreenshotPass);
        }
        //スクリーンショットを撮る
        ScreenCapture.CaptureScreenshot(ScreenshotPass + date + ".png");
        //一フレーム待つ
        yield return null;
        //音を流す
        SE_Audio.PlayOneShot(Camera_Sound);

        //白一色の画像を表示
        shutter_Image.enabled = true;
        //0.2秒待つ
        yield return new WaitForSeconds(0.2f);
        //白一色の画像を非表示
        shutter_Image.enabled = false;

    }
    
}
