using UnityEngine;

public class target_rotate : MonoBehaviour
{
    public float speed = 10f;
    public Transform target;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The axis is this object's own up, so it turns with the object. speed is in degrees per
        // second.
        var dir = transform.TransformDirection(Vector3.up); //上方向ベクトル
        transform.RotateAround(target.position, dir, speed * Time.deltaTime);


    }
}
