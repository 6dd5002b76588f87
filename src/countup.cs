using UnityEngine;
using UnityEngine.UI;

public class countup : MonoBehaviour
{
	private float timer = 0;  //時間を計る変数
	private float start_time;  //スタート時間を格納する変数
	GameObject timer_text;  //timer_textを呼び出す変数
	public GameObject last_text;  //last_textを呼び出す変数

	void Start()
	{
		timer_text = GameObject.Find("countup");  //ヒエラルキーから見つけて代入する
		start_time = Time.time;  //タイマーをスタートする
	}

	// Update is called once per frame
	void Update()
	{
		//最終画面でないなら
		if (Manager.Complete_flag == 0)
		{
			// Time.time is scaled, so the count freezes while timeScale is 0. Updates stop once
			// Complete_flag leaves 0, which leaves the last value on screen.
			timer = Time.time - start_time;  //時間を計算して変数に入れる
			// N1 follows the current culture; for example, 1234.56 can show as 1,234.6s.
			timer_text.GetComponent<Text>().text = timer.ToString("N1") + "s";  //小数点第一位以下の桁を丸めて画面に表示します
			last_text.GetComponent<Text>().text = timer.ToString("N1") + "s";

		}
	}
}
