/*
 * Gives the assigned ball a single push of 1000 along negative X at start.
 */
using UnityEngine;

public class ball_F : MonoBehaviour
{
    public GameObject ball;
    void Start()
    {
        ball.GetComponent<Rigidbody>().AddForce(new Vector3(-1000, 0, 0));
    }

    
    void Update()
    {
        
    }
}
