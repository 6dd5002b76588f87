/*
 * Plays a select sound, calls AudioSetting_Canvas.MixerChange, then sets the mute button's sprite
 * to the entry of muteState_Sprite indexed by AudioSetting_Canvas.num_static. Start copies the
 * inspector references into static fields, and the static methods use those fields, so Start must
 * have run before either static method is called.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BGM_SE_MuteManagement : MonoBehaviour {

    [SerializeField] AudioSource selectSE;
    [SerializeField] Button muteState_Button;
    [SerializeField] Sprite[] muteState_Sprite;

    static AudioSource staticSlectSE_AudioSource;
    static Image staticMuteState_Image;
    static Sprite[] staticmuteState_Sprite;

    // Use this for initialization
    IEnumerator Start()  {
        muteState_Button.onClick.AddListener(
            () => {
                // MuteStateChange is static, so this instance starts it as a coroutine.
                StartCoroutine(MuteStateChange());
            });

        staticSlectSE_AudioSource = selectSE;
        staticMuteState_Image = muteState_Button.GetComponent<Image>();
        staticmuteState_Sprite = muteState_Sprite;

        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();
        MuteStateImageCheck();
    }

    public static IEnumerator MuteStateChange() {

        staticSlectSE_AudioSource.Play();
        AudioSetting_Canvas.MixerChange();

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        MuteStateImageCheck();
    }

    public static void MuteStateImageCheck() {
        // num_static must be a valid index into the sprite array.
        staticMuteState_Image.sprite = staticmuteState_Sprite[AudioSetting_Canvas.num_static];
        Debug.Log("AudioSetting_Canvas.num_static::" + AudioSetting_Canvas.num_static);
    }
}
