using UnityEngine;

public class font_3d : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector; nothing here reads it.
    /// </summary>
    public GameObject obj;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
