/*
 * Gives the assigned ball a single push of 200 along positive X at start.
 */
using UnityEngine;

public class Ball_f2 : MonoBehaviour
{
    public GameObject ball;
    void Start()
    {
        ball.GetComponent<Rigidbody>().AddForce(new Vector3(200, 0, 0));
    }

    
    void Update()
    {
        
    }
}
