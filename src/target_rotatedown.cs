using UnityEngine;

public class target_rotatedown : MonoBehaviour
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
        // Same orbit as target_rotate but about local down, so it turns the opposite way.
        var dir = transform.TransformDirection(Vector3.down); //下方向ベクトル
        transform.RotateAround(target.position, dir, speed * Time.deltaTime);


    }
}
