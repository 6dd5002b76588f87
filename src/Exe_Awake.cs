/*
 * Keeps one object alive across scene loads that starts the external EyeMoTMouse.exe helper a
 * single time, with a hidden window and redirected standard input and output, and turns its mouse
 * emulation on or off by writing "mouse_on" or "mouse_off" lines to it. The on/off state lives in
 * static X_Push and shows as the tagged button's color: white when on, dark grey when off. After
 * each scene change, the new scene's tagged button is looked up, wired to ClickedGazeBtn and
 * recolored. Helper output is split on '#' and '@', and EyeToScreen records update the static
 * Eyes_X and Eyes_Y.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Experimental.PlayerLoop;
using System.Runtime.InteropServices.ComTypes;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;

/// <summary>
/// Only the first instance survives; the static fields (process, toggle, exe_awake, Eyes_X, Eyes_Y)
/// belong to the class, so they outlast scene loads and any duplicate instances.
/// </summary>
public class Exe_Awake : MonoBehaviour
{
    //cmdを起動するプロセスクラスのインスタンス
    static Process cmdprocess;

    private ProcessStartInfo samp = null;

    //ゲームオブジェクトを格納する変数（シーン遷移しても）
    private GameObject awaker;

    //マウスエミュレーター稼働時にtrueにする
    static bool X_Push = false;

    //読み込んだデータ⇒文字列で表記
    const string MOUSE_ON = "0";
    const string MOUSE_OFF = "1";

    //受け取った文字列を格納する
    string received_Data;

    GameObject cautionCanvas;

    //視線描画（カーソル）
    public Texture2D CursorImage;
    Vector2 hotspot;//カーソルの位置（左上隅が原点）

    //最初に作成されたオブジェクトを格納する変数
    static GameObject exe_awake;
    /// <summary>
    /// Set only on the surviving instance, from the tagged object found in the current scene; it is
    /// replaced on every scene change.
    /// </summary>
    Image eye_image;

    //色替えのためのManeger(部品)のコンポーネントを取得
    Button eye_button;

    /// <summary>
    /// Last gaze point from an EyeToScreen record: X truncated to whole pixels, Y measured from the
    /// opposite screen edge (see EyeToScreen). Both keep their old values until a new record
    /// arrives.
    /// </summary>
    public static float Eyes_X;
    public static float Eyes_Y;

    const string selectmode_ = "select_mode_enter";

    //シーン切り替え時に呼ばれる
    void ChangedActiveScene(Scene current, Scene next)
    {
        string currentName = current.name;
        // Falls back to a placeholder label when the outgoing scene has no name, so the log line
        // still prints.
        if (currentName == null)
        {
            currentName = "Replaced";
        }
        Debug.Log("Scenes: " + currentName + ", " + next.name);
        // Each scene brings its own button object, so the image and button references must be
        // fetched again after every change.
        SerchEyeMoTButtonImage();
    }

    //マネージャーボタンを探してくる（シーン切り替えと共に自動で探し行く際に必須だった）
    void SerchEyeMoTButtonImage()
    {
        // 「Search for GameObject with "exe_awake" Tag」
        GameObject exe_awake_tag1 = GameObject.FindGameObjectWithTag("exe_awake");

        Debug.Log(exe_awake_tag1.name);

        //イメージ変更の値を格納場所
        this.eye_image = exe_awake_tag1.GetComponent<Image>();
        this.eye_button = exe_awake_tag1.GetComponent<Button>();
        // The listener goes onto the freshly loaded button; the toggle state it flips is the
        // static X_Push, so it carries over from the previous scene.
        eye_button.onClick.AddListener(() => ClickedGazeBtn()); 
        

        // Recolors the new button from the carried-over state, using the same two colors that
        // Start and ClickedGazeBtn use.
        if (X_Push == true)
        {
            eye_image.color = new Color(1f, 1f, 1f);
        }
        else if (X_Push == false)
        {
            eye_image.color = new Color(0.3f, 0.3f, 0.3f);
        }

    }


    // Use this for initialization
    void Start()
    {
        //プロジェクト起動時に一度のみ実行する

        //起動したいシーンで目玉マウスのボタンを配置させる
        //視線入力ボタンが読み込めていないかもしれない対策
        if (exe_awake == null)
        {
            // The first instance claims the static slot; an instance created later, for example
            // when the starting scene loads again, finds it set and destroys itself.
            exe_awake = this.gameObject;
            DontDestroyOnLoad(this.gameObject);
            // Subscribed only by the surviving instance, so the handler is added once however
            // often the starting scene is revisited.
            SceneManager.activeSceneChanged += ChangedActiveScene;

            // activeSceneChanged does not fire for the scene that is already active at Start, so
            // the first scene's button is looked up directly.
            SerchEyeMoTButtonImage();
        }
        else
        {
            // Destroy takes effect at the end of the frame, so the duplicate leaves Start here; its
            // eye_image is never set.
            Destroy(this.gameObject);
            return;
        }

        //二度目以降このブロックは通らない
        //マネージャーはシーン数に関わらず配置は一つのみなのでここで処理させる
        if (cmdprocess == null)
        {
            //視線マウスエミュレータープログラム	
            cmdprocess = new Process();
            // Application.dataPath plus "/.." steps up one folder, so the helper is expected in an
            // EyeMoTMouse folder beside the game's data folder.
            cmdprocess.StartInfo.FileName = Application.dataPath + "/../EyeMoTMouse\\EyeMoTMouse.exe";
            cmdprocess.StartInfo.Arguments = "30";
            // Without this the Exited event is never raised, and the static field would keep a
            // dead process.
            cmdprocess.EnableRaisingEvents = true;
            cmdprocess.Exited += cmdprocess_Exited;
            // Must be false for standard input and output to be redirected.
            cmdprocess.StartInfo.UseShellExecute = false;//シェル起動フラグ（cmdからの起動時
            cmdprocess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            cmdprocess.StartInfo.RedirectStandardOutput = true;
            cmdprocess.StartInfo.RedirectStandardInput = true;
            // The handler has to be attached before BeginOutputReadLine starts reading.
            cmdprocess.OutputDataReceived += OutputHandler;//出力
            cmdprocess.Start();//EyeMoTMouse.exeの起動
            // Reading is asynchronous: each line the helper prints raises OutputDataReceived on a
            // background thread, not on Unity's main thread.
            cmdprocess.BeginOutputReadLine();//出力→行に変更

        }


        //自動起動か、ボタン操作かで分けている
        //もしbool変数にフラグが立っていた場合は起動する
        if (X_Push == true)
        {
            //視線（目玉）マウスの処理開始時
            cmdprocess.StandardInput.WriteLine("mouse_on");

            //実行表示
            eye_image.color = new Color(1f, 1f, 1f);
        }
        else if (X_Push == false)
        {
            //視線（目玉）マウス処理終了時
            cmdprocess.StandardInput.WriteLine("mouse_off");//マウスがスタートしなかった場合処理

            //実行表示なし
            eye_image.color = new Color(0.3f, 0.3f, 0.3f);
        }
    }

    void Update()
    {
        //検証用
        if (Input.GetKeyDown(KeyCode.X))
        {
            // The X key runs the button's listeners, which means the same toggle as a click on
            // ClickedGazeBtn.
            eye_button.onClick.Invoke();
        }


        if (Input.GetKeyDown(KeyCode.Return))
        {
            // After the helper exits, or after an earlier Return, the field is null.
            if (cmdprocess != null && cmdprocess.HasExited == false)
            {
                // Return asks the helper to close, releases the handle and nulls the field, so the
                // null checks in ClickedGazeBtn skip later writes.
                cmdprocess.CloseMainWindow();
                cmdprocess.Dispose();
                cmdprocess = null;
            }
        }
    }

    //「cmdプロセスから値が返されるたびに処理ブロック」＝＞【目玉マウスから送られてきた値を見る】
    private void OutputHandler(object sender, DataReceivedEventArgs args)
    {

        Debug.Log("Call This");

        // Data is null when the helper's output stream ends, and an empty line carries nothing, so
        // both are ignored.
        if (!String.IsNullOrEmpty(args.Data))
        {
            //送られてくる文字列が表示される（EyeMoTMouse）
            Debug.Log("args.Data: " + args.Data);

            //送信されたデータの前後の空白を取り除いてデータを格納する
            received_Data = args.Data.Trim();

            //受け取った文字を見てどうするか
            switch (received_Data)
            {
                // Both status codes are only logged; neither changes X_Push or the button color.
                case MOUSE_ON:
                    Debug.Log("Yes!");
                    break;

                case MOUSE_OFF:
                    Debug.Log("No!");
                    break;

                // When the helper reports that it has started, it is told to turn emulation off at
                // once, regardless of X_Push.
                case "StartUp":
                    cmdprocess.StandardInput.WriteLine("mouse_off");
                    break;
            }

            //「EyeMoTMouse」から送信されたデータはここで処理をする
            if (received_Data.Contains("EyeMoTMouse"))
            {
                // A line containing EyeMoTMouse may hold several records separated by '#'.
                TobiiDataSepManage(received_Data);
            }
        }
    }

    //Prosessが知らない間に閉じられていた時の対応
    private void cmdprocess_Exited(object sender, System.EventArgs e)
    {
        //プロセスは破棄する
        cmdprocess.Dispose();
        // Nulled so that Update, ClickedGazeBtn and OnApplicationQuit can see the helper is gone.
        cmdprocess = null;
    }

    //閉じるとき
    void OnApplicationQuit()
    {
        if (cmdprocess != null)
        {
            // cmdprocess_Exited would dispose and null the field while this block still uses it.
            cmdprocess.Exited -= cmdprocess_Exited;
            // Asks the helper to end with an "exit" line and waits up to 1.5 s; if it is still
            // running, it is killed before the handle is released.
            cmdprocess.StandardInput.WriteLine("exit");
            if (!cmdprocess.WaitForExit(1500))
            {
                cmdprocess.Kill();
            }
            cmdprocess.Dispose();
            cmdprocess = null;
        }
    }

    // ゲームビュー上の視線入力ボタンが押されたときに実行する処理
    public void ClickedGazeBtn()
    {
        //シーンの取得
        Scene activeScene = SceneManager.GetActiveScene();
        int scene_num = activeScene.buildIndex;
        Debug.Log("SceneManager.ActiveScene " + scene_num);

        //マウスエミュレーターの処理
        if (X_Push == false)
        {
            //ボタンの色を変更
            eye_image.color = new Color(1f, 1f, 1f);
            //視線（目玉）マウスの処理開始
            if (cmdprocess != null)
            {
                // When the helper has exited or was stopped with Return, the command is skipped,
                // but the color and X_Push still change.
                cmdprocess.StandardInput.WriteLine("mouse_on");
            }
            // Flipped after the color and command, so the next click takes the other branch.
            X_Push = true;

        }
        else if (X_Push == true)
        {
            //ボタンの色を変更
            eye_image.color = new Color(0.3f, 0.3f, 0.3f);
            //視線（目玉）マウスの処理終了
            if (cmdprocess != null)
            {
                cmdprocess.StandardInput.WriteLine("mouse_off");
            }

            X_Push = false;
        }
    }

    //受け取ったデータを#で区切りデータごとに渡す
    public void TobiiDataSepManage(string msg)
    {
        char SepEyeMoTData = '#';
        // Split(区切り文字, オプション);
        String[] divideDataMsg = msg.Split(SepEyeMoTData, StringSplitOptions.None);

        //1データずつ処理させる
        for (int i = 0; i < divideDataMsg.Length; i++)
        {
            // StringSplitOptions.None keeps the empty pieces that doubled or trailing '#'
            // characters produce, so they are filtered out here.
            if (divideDataMsg[i].Length != 0)
            {
                //受け取る座標
                TobiiDataManage(divideDataMsg[i]);
            }
        }
    }

    //受け取ったデータを@で区切り、種類ごとに処理する
    private void TobiiDataManage(string msg)
    {
        char SepTobiiData = '@';
        // Field 0 is not read. Field 1 names the record type, and for EyeToScreen, fields 2 and 3
        // hold X and Y.
        String[] divideData = msg.Split(SepTobiiData, StringSplitOptions.None);

        switch (divideData[1])
        {
            // Of the four recognised types, only EyeToScreen updates any state; the others fall
            // through with no effect.
            case "EyePos":
                break;

            case "HeadPos":
                break;

            case "HeadRot":
                break;

            case "EyeToScreen":
                // The time stamp is passed as an empty string; only the coordinates are kept.
                EyeToScreen eyeToScreen = new EyeToScreen("", divideData[2], divideData[3]);
                // These statics are written from the output-reading thread, not from Unity's main
                // thread.
                Eyes_X = eyeToScreen.eyeX;
                Eyes_Y = eyeToScreen.eyeY;
                break;
        }
    }


    //両目の位置情報
    //左目（lx ly lz）右目（rx ry rz）
    private class EyePosData
    {
        public string timeStamp { get; private set; }
        public string eyeValidityLeft { get; private set; }
        public string eyeValidityRight { get; private set; }

        public float leftEyePosX { get; private set; }//左目のX情報
        public float leftEyePosY { get; private set; }//左目のY情報
        public float leftEyePosZ { get; private set; }//左目のZ情報

        public float rightEyePosX { get; private set; }//右目のX情報
        public float rightEyePosY { get; private set; }//右目のY情報
        public float rightEyePosZ { get; private set; }//右目のZ情報

        /// <summary>
        /// float.Parse follows the current culture's number format and throws FormatException on
        /// text that is not numeric; the validity flags and time stamp stay as text.
        /// </summary>
        public EyePosData(string timeStamp,
          string lv, string rv,
          string lx, string ly, string lz,
          string rx, string ry, string rz)
        {
            this.timeStamp = timeStamp;
            this.eyeValidityLeft = lv;
            this.eyeValidityRight = rv;
            this.leftEyePosX = float.Parse(lx);
            this.leftEyePosY = float.Parse(ly);
            this.leftEyePosZ = float.Parse(lz);
            this.rightEyePosX = float.Parse(rx);
            this.rightEyePosY = float.Parse(ry);
            this.rightEyePosZ = float.Parse(rz);
        }
    }

    //頭の三次元位置
    private class HeadPosData
    {
        public string timeStamp { get; private set; }
        public string headValidity { get; private set; }
        public float headPosX { get; private set; }
        public float headPosY { get; private set; }
        public float headPosZ { get; private set; }
        /// <summary>
        /// Same parsing rules as EyePosData: the three coordinates go through float.Parse, and the
        /// time stamp and validity stay strings.
        /// </summary>
        public HeadPosData(string timeStamp,
          string hv, string x, string y, string z)
        {
            this.timeStamp = timeStamp;
            this.headValidity = hv;
            this.headPosX = float.Parse(x);
            this.headPosY = float.Parse(y);
            this.headPosZ = float.Parse(z);
        }
    }

    //頭の三次元回転
    private class HeadRotData
    {
        public string timeStamp { get; private set; }
        public string headValidityX { get; private set; }
        public string headValidityY { get; private set; }
        public string headValidityZ { get; private set; }
        public float headRotX { get; private set; }
        public float headRotY { get; private set; }
        public float headRotZ { get; private set; }
        /// <summary>
        /// Each axis has its own validity string; only the rotation values are parsed to float.
        /// </summary>
        public HeadRotData(string timeStamp,
          string hvx, string hvy, string hvz, string x, string y, string z)
        {
            this.timeStamp = timeStamp;
            this.headValidityX = hvx;
            this.headValidityY = hvy;
            this.headValidityZ = hvz;
            this.headRotX = float.Parse(x);
            this.headRotY = float.Parse(y);
            this.headRotZ = float.Parse(z);
        }
    }

    //視線のスクリーン座標
    private class EyeToScreen
    {
        public String smoothingTimeStamp { get; private set; }
        public float eyeX { get; private set; }//視線情報　X座標
        public float eyeY { get; private set; }//視線情報　Y座標

        //受け取った文字列を格納する
        public EyeToScreen(String smoothingTimeStamp, String x, String y)
        {
            this.smoothingTimeStamp = smoothingTimeStamp;
            // Example: x "640.7" parses to 640.7, and the int cast truncates it toward zero to
            // 640.
            this.eyeX = (int)float.Parse(x);
            // Example: with Screen.height 1080 and y "200.9", the cast gives 200 and eyeY becomes
            // 880, so the value counts from the other edge.
            this.eyeY = Screen.height - (int)float.Parse(y);
        }

        // X, Y 座標をVector2で返す
        public Vector2 EyeToV2()
        {
            return new Vector2(eyeX, eyeY);
        }
    }
}
