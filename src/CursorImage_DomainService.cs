/*
 * Replaces the mouse cursor at start with a software-drawn texture whose hotspot sits 64 pixels in
 * on each axis.
 */
using UnityEngine;

public class CursorImage_DomainService : MonoBehaviour
{
    [SerializeField] private Texture2D Cursor_Image= null;
    // 画像の中心をカーソルの中心にするか(今回は中心に指定)
    private readonly Vector2 Hotspot =  new Vector2(64, 64);

    void Start()
    {
        //カーソルを切り替える()
        Cursor.SetCursor(Cursor_Image, Hotspot, CursorMode.ForceSoftware);
    }
   
}
