using UnityEngine;

public class Cubes_manager : MonoBehaviour
{
	/// <summary>
	/// Public counters; nothing in this class changes them.
	/// </summary>
	public int break_count;  //壊したキューブを数える数
	public int exp_count;  //爆発した数を数える数
	// Start is called before the first frame update
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
