/*
 * Draws an icon that follows Exe_Awake.Eyes_X and Eyes_Y on a canvas kept across scene loads. Only
 * the first instance survives; later ones destroy themselves. Is_Enable keeps the on/off flag in a
 * static, shows or hides the canvas and saves the flag. Set_Icon picks a sprite, sizing index 0 at
 * 50×50 and any other at 130×130, and saves the number. Pressing Z toggles the display, going
 * through the settings slider when a GazeViewPropaty exists so its label follows.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using BayatGames.SaveGameFree;
public class Gaze_Display : MonoBehaviour {

    [SerializeField] Sprite[] circle_Icon = new Sprite[2];
    [SerializeField] GameObject move_Icon;
    [SerializeField] Canvas canvas;
    RectTransform icon_Transform;
    /// <summary>
    /// Static, so the flag is shared by every instance.
    /// </summary>
    static bool is_Enable;

    GazeViewPropaty viewPropaty;

    static bool is_Exist;
    public bool Is_Enable
    {
        get
        {
            return Gaze_Display.is_Enable;
        }
        set
        {
            is_Enable = value;
            canvas.enabled = value;
            SaveGame.Save<bool>("GazeView", is_Enable);
        }
    }

    private void Awake()
    {
        if (!is_Exist)
        {
            is_Exist = true;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
        // Destroy is deferred, so this still runs on a duplicate; the canvas stays hidden until
        // Start reads the saved flag.
        canvas.enabled = false;
    }

    // Use this for initialization
    void Start () {
        icon_Transform = move_Icon.GetComponent<RectTransform>();
        // The setter also enables the canvas and writes the flag back to SaveGame.
        Is_Enable = SaveGame.Load<bool>("GazeView");
        canvas.enabled = Is_Enable;
        int current_Num = SaveGame.Load<int>("GazeView_Sprite_Num");
        move_Icon.GetComponent<Image>().sprite = circle_Icon[current_Num];
        if (current_Num == 0)
        {
            icon_Transform.sizeDelta = new Vector2(50f, 50f);
        }
        else
        {
            icon_Transform.sizeDelta = new Vector2(130f, 130f);
        }
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Z))
        {
            viewPropaty = FindObjectOfType<GazeViewPropaty>();
            Debug.Log(viewPropaty);
            if (viewPropaty != null)
            {
                // 1 minus the value flips 0 and 1, which fires the slider listener and so
                // ChangeEnable.
                viewPropaty.Enable_Swich.value = 1 - viewPropaty.Enable_Swich.value;
            }
            else
            {
                Is_Enable = !Is_Enable;
                Debug.Log(Is_Enable);
            }
        }
        icon_Transform.position = new Vector2(Exe_Awake.Eyes_X, Exe_Awake.Eyes_Y);
    }

    public void Set_Icon(int num)
    {
        move_Icon.GetComponent<Image>().sprite = circle_Icon[num];
        // Fetched again so this works even if called before Start has set icon_Transform.
        icon_Transform = move_Icon.GetComponent<RectTransform>();
        if (num == 0)
        {
            icon_Transform.sizeDelta = new Vector2(50f, 50f);
        }
        else
        {
            icon_Transform.sizeDelta = new Vector2(130f, 130f);
        }
        SaveGame.Save<int>("GazeView_Sprite_Num", num);
    }
}
