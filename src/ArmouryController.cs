/*
 * Moves and turns this object from keyboard and mouse each frame. W/S/A/D translate it along its
 * own axes at 10 units per second. Horizontal mouse motion yaws the whole object, and vertical
 * mouse motion pitches only MainCamera, so looking up or down never tilts the direction of WASD
 * movement.
 */
using UnityEngine;
using TMPro;

public class ArmouryController : MonoBehaviour
{
    public Camera MainCamera;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Translate works in local space by default, so "forward" follows the current yaw; at 60
        // fps one frame moves 10 × 1/60 ≈ 0.17 units.
        if(Input.GetKey(KeyCode.W))
        {
            this.transform.Translate(Vector3.forward*10*Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            this.transform.Translate(Vector3.back * 10 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.A))
        {
            this.transform.Translate(Vector3.left * 10 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D))
        {
            this.transform.Translate(Vector3.right * 10 * Time.deltaTime);
        }

        // Mouse input only acts past a dead zone (0.2 horizontally, 0.5 vertically) and then turns
        // at a fixed 250 or 150 degrees per second, however far the mouse moved.
        if(Input.GetAxis("Mouse X")<-0.2)
        {
            this.transform.Rotate(Vector3.down*250*Time.deltaTime);
        }
        if (Input.GetAxis("Mouse X") >0.2)
        {
            this.transform.Rotate(Vector3.up*250 * Time.deltaTime);
        }

        if (Input.GetAxis("Mouse Y") < -0.5)
        {
            MainCamera.transform.Rotate(Vector3.left*150 * Time.deltaTime);
        }
        if (Input.GetAxis("Mouse Y") >0.5)
        {
            MainCamera.transform.Rotate(Vector3.right*150 * Time.deltaTime);
        }
    }
}
