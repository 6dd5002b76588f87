/*
 * Loads TitleScene after the pointer has stayed on this UI element for one second, playing se as
 * it does. Moving the pointer off the element sets the timer back to zero on the next frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class Title_Click : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    private float timer; //時間を格納するタイマー
    public bool start_flg;
    public AudioClip se;

    private GameObject Child;

    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (start_flg)
        {
            // Time.deltaTime is scaled by Time.timeScale, so the timer does not advance while the
            // game is paused at 0.
            timer += Time.deltaTime;
        }
        else if(start_flg == false)
        {
            timer = 0;
        }

        // Any hover lasting one second or more reaches this; nothing resets the timer after the
        // load is triggered.
        if (timer >= 1f)
        {
            GetComponent<AudioSource>().PlayOneShot(se);

            SceneManager.LoadScene("TitleScene");
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        start_flg = true;
        Debug.Log("The cursor entered the selectable UI element.");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        start_flg = false;
    }
}
