/*
 * Plays the completion sequence once Manager.Complete_flag becomes 1. It shows the cursor, and on
 * the first such frame it swaps the BGM to the clear clip, shows the title, restart and exit
 * buttons and starts all six firework particle systems. BGM_flag keeps that block to a single run.
 * On every completion frame it tilts this object backward while its local X angle is at least 330,
 * and turns physics on for both screens so they fall.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Complete_script : MonoBehaviour
{
	GameObject[] fireworks;  //fireworkを格納する配列
	public AudioSource BGM;  //BGM
	public AudioClip BGM_clear;  //clearBGM
	public GameObject fireworks1;  //fireworks1
	public GameObject fireworks2;  //fireworks2
	public GameObject fireworks3;  //fireworks3
	public GameObject fireworks4;  //fireworks4
	public GameObject fireworks5;  //fireworks5
	public GameObject fireworks6;  //fireworks6
	public GameObject screen;  //screen
	public GameObject screen2;  //内観screen
	AudioSource audioSource;  //audioSourceを格納する
	int BGM_flag;  //BGM
	int Move_flag;  //Moveflag
	public GameObject Btn_Title;  //btnタイトル
	public GameObject Btn_Restart;  //btnリスタート
	public GameObject Btn_Exit;  //btnexit
	private bool gaze;
	
	void Start()
	{
		//フラグの初期化
		gaze = false;
		BGM_flag = 0;
		//フラグの初期化
		Move_flag = 0;
		//fireworksの初期化
		fireworks = new GameObject[100];

	}


	// Update is called once per frame
	void Update()
	{
		//完成画面になったら
		if (Manager.Complete_flag == 1)
		{
			//マウスカーソルを見えるようにする
			Cursor.visible = true;
			//BGMフラグが0なら
			if (BGM_flag == 0)
			{
				//BGMの切り替え
				BGM.GetComponent<AudioSource>().clip = BGM_clear;
				//BGM再生
				BGM.Play();
				//BGMフラグを1に変える
				BGM_flag = 1;
				//完成画面へ移行
				Btn_Title.SetActive(true);
				Btn_Restart.SetActive(true);
				Btn_Exit.SetActive(true);
				//花火を表示し完成画面らしく
				fireworks1.SetActive(true);
				fireworks2.SetActive(true);
				fireworks3.SetActive(true);
				fireworks4.SetActive(true);
				fireworks5.SetActive(true);
				fireworks6.SetActive(true);
				//花火のエフェクトを再生
				fireworks1.GetComponent<ParticleSystem>().Play();
				fireworks2.GetComponent<ParticleSystem>().Play();
				fireworks3.GetComponent<ParticleSystem>().Play();
				fireworks4.GetComponent<ParticleSystem>().Play();
				fireworks5.GetComponent<ParticleSystem>().Play();
				fireworks6.GetComponent<ParticleSystem>().Play();
			}
			//Moveフラグが0なら
			if (Move_flag == 0){
				//壁を回転させる
				if (gameObject.transform.localEulerAngles.x >= 330) {
					// Tilts by speed * Time.deltaTime degrees about X, so 6 degrees per second,
					// about 0.1 degree per frame at 60 fps.
					gameObject.transform.Rotate (-speed * Time.deltaTime, 0, 0);
				} else {
					// gaze limits the heat map call to the first completion frame on which the X
					// angle is below 330.
					if (!gaze) {
						gaze = true;
						GameObject.FindObjectOfType<GazeView>().HeatMapCrateing();
					}
				}
			}

			//落下まで行う
			screen.GetComponent<Rigidbody>().useGravity = true;
			// Clearing isKinematic as well as turning on gravity lets both Rigidbodies fall; this
			// is repeated every completion frame, not only once.
			screen.GetComponent<Rigidbody>().isKinematic = false;
			screen2.GetComponent<Rigidbody>().useGravity = true;
			screen2.GetComponent<Rigidbody>().isKinematic = false;

		}
	}

	

	/// <summary>
	/// Degrees per second for the tilt in Update; it is negated there so the X angle decreases.
	/// </summary>
	private int speed = 6;  //壁の回転数
}
