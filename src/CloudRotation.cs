using UnityEngine;

public class CloudRotation : MonoBehaviour {

	public float planetSpeedRotation = 3f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Turns about the local up axis by planetSpeedRotation degrees per second. At 3, one turn
		// takes 120 seconds.
		transform.Rotate (Vector3.up * Time.deltaTime*planetSpeedRotation);
	}
}
