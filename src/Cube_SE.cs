/*
 * Plays a landing sound when this cube hits an object tagged floor and a switching sound when it
 * hits another Cube, but only when the relative speed exceeds 5.
 */
using UnityEngine;

public class Cube_SE : MonoBehaviour
{
	public AudioClip SE;  //キューブの切り替えの音源
	public AudioClip floor_SE;  //床にキューブがぶつかった時の音源
	void OnCollisionEnter(Collision col)  //当たり判定
	{
		if (col.gameObject.tag == "floor")  //キューブが床にぶつかったなら
		{
			if (col.relativeVelocity.magnitude > 5f)  //相対速度が5より大きかったら
				GetComponent<AudioSource>().PlayOneShot(floor_SE);  //音源再生
		}

		if (col.gameObject.tag == "Cube")  //キューブ同士がぶつかったなら
		{
			if (col.relativeVelocity.magnitude > 5f)  //相対速度が5より大きかったら
			{
				GetComponent<AudioSource>().PlayOneShot(SE);  //音源再生
			}
		}
	}
}
