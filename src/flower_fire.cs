using UnityEngine;

public class flower_fire : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // A single upward impulse in the y direction, applied only once at spawn.
        GetComponent<Rigidbody>().AddForce(new Vector3(0.0f, 32f, 0.0f));
    }

    // Update is called once per frame
    void Update()
    {

    }
}
