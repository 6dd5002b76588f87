/*
 * Runs one stage. It counts down the time limit and, on each InGame frame, raycasts from the mouse
 * to let the player push a ball. It switches to GameClear when all three objects in ball are
 * inactive, or to GameOver when time drops below zero. The string gameFlag drives Update, and
 * either end state calls NewMode_UI.Result every frame. Ray writes mouseFlag and direction strings
 * into the pointed-at ball's SphereContoroller, which applies the forces, and shows the effect set
 * named after that ball while the ray stays on it. Static stageNum and totalTime survive scene
 * reloads, so times add up across stages.
 */
using UnityEngine;

public class GameManeger : MonoBehaviour
{
    //クラスを取得
    private SphereContoroller sphereContoroller;
    private NewMode_UI newModeUI;

    //ボール通過時に出てくる噴水
    [SerializeField]
    private GameObject[] fountain;
    //ボール通過時に出てくる炎演出
    [SerializeField]
    private GameObject[] flame;
    //ボール通過時に出てくる渦演出
    [SerializeField]
    private GameObject[] vortex;

    //残りのボール数
    [SerializeField]
    private GameObject[] ball;

    //Rayflag
    private bool rayFlag;

    //保存用オブジェクト
    public GameObject sphere;

    //SE
    public AudioSource SE;//audioSource
    public AudioClip floatSE;//クリック時のSE
    public AudioClip clear;//クリア時のSE
    public AudioClip fanfare;//最終ステージクリア時のSE

    /// <summary>
    /// Seconds left; it counts down only in InGame, is set to 0 on GameOver and is shown by
    /// NewMode_UI to one decimal.
    /// </summary>
    public float time = 60f;  //制限時間
    public float clearTime;
    /// <summary>
    /// Static, so the sum of clear times carries over when the scene is reloaded for the next
    /// stage.
    /// </summary>
    public static float totalTime;
    /// <summary>
    /// Holds InGame, GameClear or GameOver; Update and NewMode_UI compare it as a string.
    /// </summary>
    public string gameFlag;   //制限時間フラグ

    //ステージ番号
    static public int stageNum = 1;

    // Start is called before the first frame update
    void Start()
    {
        //Componetを取得
        newModeUI = FindObjectOfType<NewMode_UI>();

        //制限時間のフラグを初期化
        gameFlag = "InGame";

        // totalTime is static, so it is zeroed only on stage 1; NewMode_UI.NextButton raises
        // stageNum before reloading the scene.
        if(stageNum == 1)
        {
            //合計時間を初期化
            totalTime = 0;
        }
    }

    // Update is called once per frame
    void Update()
    {
        //条件分岐
        switch (gameFlag)
        {
            // Only InGame moves the clock; time may dip slightly below zero here before the check
            // further down sets it to 0.
            case "InGame":
                
                //時間を進める
                time-=Time.deltaTime;

                //レイキャスト
                Ray();
                break;

            // Both end states call EndGame on every later frame, so Result runs repeatedly.
            case "GameClear":

                //終了処理
                EndGame();
                break;

            case "GameOver":
                EndGame();
                break;
        }

        //全てのボールが消滅したら
        if (ball[0].activeSelf == false && ball[1].activeSelf == false && ball[2].activeSelf == false && gameFlag == "InGame")
        {
            //ゲームクリアに
            gameFlag = "GameClear";

            //クリア時のSEを再生
            if(stageNum == 5)
            {
                // Stage 5 is the last stage, so its clear plays the fanfare instead of the normal
                // clear sound.
                SE.PlayOneShot(fanfare);
            }
            else
            {
                SE.PlayOneShot(clear);
            }

            //クリア時間を計算
            clearTime = 60 - time;
            // clearTime is the elapsed part of a 60 second limit: with 42.5 seconds left it is
            // 17.5, which is then added to the running total.
            totalTime += clearTime;

            //ヒートマップを生成
            GameObject.FindObjectOfType<GazeView>().HeatMapCrateing();
        }
        //制限時間内にクリアできなかったら
        else if (time < 0 && gameFlag == "InGame")
        {
            //ゲームオーバーに
            gameFlag = "GameOver";

            //時間を表す変数の値を0に
            time = 0;

            //ヒートマップを生成
            GameObject.FindObjectOfType<GazeView>().HeatMapCrateing();
        }
    }

    /// <summary>
    /// Casts up to 1000 units from the main camera through the mouse position. rayFlag marks that a
    /// ball is already being handled, so the sound, the target lookup and the effects start only on
    /// the first frame the ray hits a Sphere. While the ray keeps hitting, only the directions are
    /// updated. On the first frame it misses, the effects are turned off and mouseFlag is cleared.
    /// </summary>
    void Ray()
    {
        //レイキャスト
        RaycastHit hit;

        //飛ばす距離
        float distance = 1000;

        //ヒットしたオブジェクトのタグがSphereだったら
        if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, distance) && hit.collider.gameObject.tag == "Sphere")
        {
            #region エフェクト演出
            //レイフラグによって処理を分ける
            if (rayFlag == false)
            {
                //効果音を流す
                SE.PlayOneShot(floatSE);

                //レイフラグをtrueにして噴水を出す
                rayFlag = true;

                //クリックされた噴水を取得
                sphere = hit.collider.gameObject;

                //クリックされた噴水のスクリプトを取得
                sphereContoroller = sphere.GetComponent<SphereContoroller>();
                // While mouseFlag is set, SphereContoroller applies forces in FixedUpdate.
                sphereContoroller.mouseFlag = true;

                //オブジェクトの噴水がクリックされたものであれば噴水を出させる
                switch (sphere.gameObject.name)
                {
                    // Only balls named Blue, Red and Green have an effect set; a ball with another
                    // name still gets directions but shows no effects.
                    case "Blue":
                        for (int i = 0; i < fountain.Length; i++)
                        {
                            fountain[i].gameObject.SetActive(true);
                        }
                        break;
                    case "Red":
                        for (int i = 0; i < flame.Length; i++)
                        {
                            flame[i].gameObject.SetActive(true);
                        }
                        break;
                    case "Green":
                        for (int i = 0; i < vortex.Length; i++)
                        {
                            vortex[i].gameObject.SetActive(true);
                        }
                        break;
                }
            }
            #endregion

            //タッチした箇所の地点をレイヤーにより計算
            var point = sphere.transform.InverseTransformPoint(hit.point);

            //左右入力
            if (point.x < -0.1)
            {
                //力を球に加えるクラスの変数に代入
                sphereContoroller.direction_LR = "Left";
            }
            else if (point.x > 0.1)
            {
                //力を球に加えるクラスの変数に代入
                sphereContoroller.direction_LR = "Right";
            }
            else
            {
                // Within 0.1 of the centre on the ball's local X there is no sideways push; a hit
                // at local x = 0.3 sets Right.
                sphereContoroller.direction_LR = "Null";
            }

            //上下入力
            if (point.y < 0.15)
            {
                //力を球に加えるクラスの変数に代入
                sphereContoroller.direction_UD = "Up";
            }
            else if (point.y > 0.25)
            {
                //力を球に加えるクラスの変数に代入
                sphereContoroller.direction_UD = "Down";
            }
            else
            {
                // Below local y 0.15 pushes Up and above 0.25 pushes Down, so a hit at y = 0.2
                // gives no vertical force.
                sphereContoroller.direction_UD = "Null";
            }
        }
        else
        {
            //左クリックを離したときに球に加える力を止める
            if (rayFlag == true)
            {
                //力を球に加えるクラスの変数に代入
                sphereContoroller.mouseFlag = false;

                // Switches off the effect set of the stored sphere, the ball the ray first hit.
                switch (sphere.gameObject.name)
                {
                    case "Blue":
                        for (int i = 0; i < fountain.Length; i++)
                        {
                            fountain[i].gameObject.SetActive(false);
                        }
                        break;
                    case "Red":
                        for (int i = 0; i < flame.Length; i++)
                        {
                            flame[i].gameObject.SetActive(false);
                        }
                        break;
                    case "Green":
                        for (int i = 0; i < vortex.Length; i++)
                        {
                            vortex[i].gameObject.SetActive(false);
                        }
                        break;
                }
            }

            //レイを使っていない時
            rayFlag = false;
        }
    }

    /// <summary>
    /// Hands the result screen to the NewMode_UI found in Start.
    /// </summary>
    void EndGame()
    {
        //リザルト画面を呼び出す
        newModeUI.Result();
    }
}
