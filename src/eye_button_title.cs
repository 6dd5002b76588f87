/*
 * A dwell button that loads TitleScene once the pointer has stayed over it for one second. Pointer
 * enter and exit set and clear start_flg. FixedUpdate accumulates time while the flag is set and
 * resets the timer to zero as soon as it is cleared, so only uninterrupted hovering counts.
 */
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;


public class eye_button_title : MonoBehaviour,
  IPointerEnterHandler, IPointerExitHandler//eyemot.switchの影響受けてる
{
    //注視時間
    private float timer;
    //注視チェックフラグ
    public bool start_flg;

    public AudioClip se;

    private GameObject Child;

    // Use this for initialization
    void Start()
    {
        timer = 0;
    }

    //視線の判定
    void FixedUpdate()
    {
        //目玉マウスによる値が返っていれば動かす
        if (start_flg) { timer += Time.deltaTime; }
        else if (start_flg == false) { timer = 0; }
        // Inside FixedUpdate, Time.deltaTime equals the fixed step; at the default 0.02 s, about
        // 50 steps reach 1.0.
        if (timer >= 1.0f)
        {
            //ボタンを押す
            GetComponent<AudioSource>().PlayOneShot(se);
            {              
                SceneManager.LoadScene("TitleScene");
            }
        }
    }

    //目玉マウスのカーソルがボタンに入ったとき
    public void OnPointerEnter(PointerEventData eventData)
    {
        start_flg = true;
        Debug.Log("The cursor entered the selectable UI element.");
    }


    //目玉マウスのカーソルがボタンから出たとき
    public void OnPointerExit(PointerEventData eventData)
    {
        start_flg = false;
    }
}
