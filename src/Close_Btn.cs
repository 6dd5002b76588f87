/*
 * Closes the pause screen: plays the decision sound, hides the pause Canvas and sets
 * Time.timeScale back to 1 so time runs again.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class Close_Btn : MonoBehaviour
{
	public GameObject PauseUI;  //ポーズのUIを入れる変数
	public AudioSource Decision_SE;  //音源
										   //ポーズを閉じるボタンのボタン処理
	public void Pause_Close()
	{
		Decision_SE.PlayOneShot(Decision_SE.clip);  //音源を再生
		PauseUI.GetComponent<Canvas>().enabled = false;  //ポーズ画面のUIを非表示
		Time.timeScale = 1f;  //TimeScaleを1に設定
	}
}
