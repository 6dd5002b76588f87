/*
 * Shows and hides the credits canvas on this object: it starts hidden, the credit button shows it,
 * the return button hides it, and each press plays the sound effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditController : MonoBehaviour {

    [SerializeField] Button credit_Button;
    [SerializeField] Button return_Button;
    Canvas credit_Canvas;
    [SerializeField] AudioSource SE_Audio;

    void Start () {
        credit_Canvas = GetComponent<Canvas>();
        credit_Canvas.enabled = false;
        credit_Button.onClick.AddListener(() =>
        {
            Change_State_CreditCanvas(true);
        });
        return_Button.onClick.AddListener(() =>
        {
            Change_State_CreditCanvas(false);
        });
    }

    // Update is called once per frame
    void Update () {
		
	}
    void Change_State_CreditCanvas(bool value)
    {
        credit_Canvas.enabled = value;
        SE_Audio.Play();
    }
}
