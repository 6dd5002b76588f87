/*
 * Every frame, writes MouseHit_Hard.clear_count and cube_num as a fraction, such as 3/10, into the
 * Text on obj.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clear_num_hard : MonoBehaviour
{
    public GameObject obj;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        obj.GetComponent<Text>().text = MouseHit_Hard.clear_count.ToString() + "/" + MouseHit_Hard.cube_num.ToString();
    }
}
