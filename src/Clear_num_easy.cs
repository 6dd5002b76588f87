/*
 * Every frame, writes MouseHit_easy.clear_count over cube_num, such as 3/10, into this object's
 * Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class Clear_num_easy : MonoBehaviour
{
    void Start()
    {
        
    }
    void Update()
    {
        gameObject.GetComponent<Text>().text = MouseHit_easy.clear_count.ToString() + "/" + MouseHit_easy.cube_num.ToString();
    }
}
