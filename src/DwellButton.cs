/*
 * Clicks a UI button after the pointer has rested on it for 1.5 seconds, filling a slider as a
 * progress bar. Pointer enter and exit events set on. FixedUpdate adds elapsed time while on is
 * set, and calls Start to reset time, slider and on whenever the pointer is away or the click
 * fires.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DwellButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    #region 変数
    //秒数
    private const float enter = 1.5f;

    //秒を格納する変数
    private float time;
    //カーソルがボタンにあるかどうか
    private bool on;

    //スライダー
    [SerializeField]
    private Slider slider;

    #endregion

    #region 関数
    // Start is called before the first frame update
    void Start()
    {
        //秒数を初期化
        time = 0;
        //スライダーの大きさを初期化
        slider.value = 0;
        //スライダーの最大数を指定
        slider.maxValue = enter;
        //boolを初期化
        on = false;
    }

    /// <summary>
    /// Because the reset clears on before the click, the pointer has to leave and re-enter before
    /// the button can fire again.
    /// </summary>
    private void FixedUpdate()
    {
        //ボタンを見つめているとき
        if (on)
        {
            //秒数を増やす
            time += Time.deltaTime;
            //スライダーに秒数を格納する
            slider.value = time;
            //時間しだい
            if (time >= enter)
            {
                //初期化
                Start();
                //ボタンを押す
                GetComponent<Button>().onClick.Invoke();
            }
        }
        else
        {
            //初期化
            Start();
        }
    }

    // ポインターがボタンの範囲に入ったとき
    public void OnPointerEnter(PointerEventData eventData)
    {
        on = true;
    }

    //ポインターがボタンの範囲から出たとき
    public void OnPointerExit(PointerEventData eventData)
    {
        on = false;
    }
    #endregion
}
