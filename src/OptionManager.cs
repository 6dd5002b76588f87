/*
 * Shows an options canvas when the option button is pressed and hides it on the return button,
 * playing button_SE both times; the canvas starts hidden.
 */
using UnityEngine.UI;
using UnityEngine;

public class OptionManager : MonoBehaviour
{
    [SerializeField] private AudioSource button_SE;
    [SerializeField] private Button Btn_Option;     //オプション
    [SerializeField] private Button Btn_Return;     //オプション消える


    private Canvas option_Canvas;                  //オプション

    void Start()
    {
        // A Canvas must be on this same object; its enabled flag alone controls whether the
        // options are visible.
        option_Canvas = GetComponent<Canvas>();
        option_Canvas.enabled = false;

        Btn_Option.onClick.AddListener(() =>
        {
            option_Canvas.enabled = true;
            button_SE.Play();

        });

        Btn_Return.onClick.AddListener(() =>
        {
            option_Canvas.enabled = false;
            button_SE.Play();
        });

    }
    
    void Update()
    {
        

    }
}
