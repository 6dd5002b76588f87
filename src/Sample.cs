using UnityEngine;

public class Sample : MonoBehaviour
{
    RectTransform rect;

    // Start is called before the first frame update
    void Start()
    {
        rect = gameObject.GetComponent<RectTransform>();   
    }

    // Update is called once per frame
    void Update()
    {
        // Pins this UI element to the cursor every frame, in screen pixels.
        rect.position = Input.mousePosition;
    }
}
