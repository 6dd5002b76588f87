using UnityEngine;

public class X_rot : MonoBehaviour
{
    public float speed = 20f;
    public GameObject gameObject;
    public GameObject gameObject2;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // The first object spins about its z axis and the second about y in the opposite sense,
        // both at speed degrees per second.
        gameObject.transform.Rotate(0, 0, speed * Time.deltaTime);
        gameObject2.transform.Rotate(0, -speed * Time.deltaTime, 0);
    }
}
