/*
 * Drives the stage HUD and the result screen. Each frame it shows GameManeger.time to one decimal,
 * the bounce count from NewMode_Floor and the stage as n/5. Result, called by GameManeger once the
 * stage has ended, reveals the result buttons and fills in the clear or game over texts. The
 * button handlers play a click, then load the title, quit, reload this scene, or lower the ball
 * scale and raise the stage number before reloading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class NewMode_UI : MonoBehaviour
{
    //クラスを取得
    //プレハブから出てきた球のクラス
    [SerializeField]
    private SphereContoroller[] sphereContoroller;
    private GameManeger gameManeger;
    private NewMode_Floor floor;

    //残り時間表示画面
    [SerializeField]
    private TextMeshProUGUI timeText;

    //弾数表示画面
    [SerializeField]
    private TextMeshProUGUI scoreText;

    //クリアorゲームオーバー表示画面
    [SerializeField]
    private TextMeshProUGUI clearText;

    //現在のステージ表示画面
    [SerializeField]
    private TextMeshProUGUI stageText;

    //クリア時間表示画面
    [SerializeField]
    private TextMeshProUGUI clearTimeText;

    //合計時間表示画面
    [SerializeField]
    private TextMeshProUGUI TotalTimeText;

    //リザルト画面のボタン
    [SerializeField]
    private GameObject[] resultBtm;

    //現在のシーン名を保存しておくための変数
    private string nowSceneName;

    //SE
    public AudioSource SE;
    public AudioClip click;


    // Start is called before the first frame update
    void Start()
    {
        gameManeger = FindObjectOfType<GameManeger>();
        floor = FindObjectOfType<NewMode_Floor>();
        // The scene name is kept so Restart and Next reload the same scene; the static values in
        // GameManeger and SphereContoroller carry over that reload.
        nowSceneName = SceneManager.GetActiveScene().name;
    }

    // Update is called once per frame
    void Update()
    {
        //制限時間をゲームマネージャークラスから参照
        timeText.text = "Time: " + gameManeger.time.ToString("f1") + "s";

        //弾数の表示
        scoreText.text = "Score: " + floor.bound.ToString();

        //ステージ情報の表示
        stageText.text = "Stage: " + GameManeger.stageNum.ToString() + "/5";
    }

    public void BackButton()
    {
        SE.PlayOneShot(click);
        SceneManager.LoadScene("TitleScene");
    }

    public void EndButton()
    {
        SE.PlayOneShot(click);
        Application.Quit();
    }

    public void RestartButton()
    {
        SE.PlayOneShot(click);
        //シーンをリロード
        SceneManager.LoadScene(nowSceneName);
    }

    /// <summary>
    /// Each stage makes every ball 0.5 smaller through the static scale, so 4.5 on stage 1 becomes
    /// 2.5 by stage 5.
    /// </summary>
    public void NextButton()
    {
        SE.PlayOneShot(click);
        //噴水の大きさを下げる
        SphereContoroller.scale -= 0.5f;

        //ステージ番号を上げる
        GameManeger.stageNum++;

        //シーンをリロード
        SceneManager.LoadScene(nowSceneName);
    }

    /// <summary>
    /// GameManeger calls this every frame after the stage ends, so it sets the same buttons and
    /// texts each time.
    /// </summary>
    public void Result()
    {
        //リザルト画像に必要なカのボタンを出す
        for(int i=0; i<resultBtm.Length; i++)
        {
            resultBtm[i].SetActive(true);
        }

        // The fourth result button is hidden after a game over and on stage 5, so resultBtm needs
        // at least four entries.
        if (gameManeger.gameFlag == "GameOver" || GameManeger.stageNum == 5)
        {
            resultBtm[3].SetActive(false);
        }

        //ゲームクリアフラグが立っていたら
        if (gameManeger.gameFlag == "GameClear")
        {
            //ゲームに勝った場合のテキストを表示
            clearText.text = "Clear!!";

            //クリア時間の表示
            clearTimeText.text = "ClearTime: " + gameManeger.clearTime.ToString("f1") + "s";

            //ゲームをプレイした合計時間を表示
            TotalTimeText.text = "TotalTime: " + GameManeger.totalTime.ToString("f1") + "s";
        }

        //ゲームオーバーフラグが立っていたら
        else if (gameManeger.gameFlag == "GameOver")
        {
            //ゲームに負けた場合のテキストを表示
            clearText.text = "GameOver";
        }
    }
}
