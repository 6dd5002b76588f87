/*
 * Settings panel for the gaze icon drawn by Gaze_Display. Start reads the saved on/off flag and
 * icon number to set the background colour and label, and to brighten the chosen icon button while
 * dimming the rest. Icon clicks pass their index to Gaze_Display.Set_Icon. Slider changes go
 * through ChangeEnable, which sets Is_Enable, and that setter also saves the flag. Gaze_Display is
 * found once in Start, so it must already exist in the scene then.
 */
using UnityEngine;
using UnityEngine.UI;
using BayatGames.SaveGameFree;

public class GazeViewPropaty : MonoBehaviour {
    [SerializeField] Button[] IconButton = new Button[2];
    [SerializeField] public Slider Enable_Swich;
    [SerializeField] Text enable_Text;
    [SerializeField] Image backGround;
    Gaze_Display gaze_Display;
	// Use this for initialization
	void Start () {
        gaze_Display = FindObjectOfType<Gaze_Display>();
        if(SaveGame.Load<bool>("GazeView"))
        {
            backGround.color = Color.green;
            enable_Text.text = "ON";
        }
        else
        {
            backGround.color = Color.red;
            enable_Text.text = "OFF";
        }

        // An icon button is drawn at full brightness only when its index equals this saved number.
        int current_num = SaveGame.Load<int>("GazeView_Sprite_Num");
        for (int i = 0; i < IconButton.Length; i++)
        {
            Color img_Color;
            if (i == current_num)
            {
                img_Color = new Color(1f, 1f, 1f, 1f);
            }
            else
            {
                img_Color = new Color(0.3f, 0.3f, 0.3f, 1f);
            }
            IconButton[i].GetComponent<Image>().color = img_Color;
        }
        for(int i = 0; i < IconButton.Length; i++)
        {
            // Copied so each closure keeps its own index rather than the loop's final value.
            int num = i;
            IconButton[i].onClick.AddListener(() =>
            {
                gaze_Display.Set_Icon(num);
                for (int j = 0; j < IconButton.Length; j++)
                {
                    Color img_Color;
                    if (num == j)
                    {
                        img_Color = new Color(1f, 1f, 1f, 1f);
                    }
                    else
                    {
                        img_Color = new Color(0.3f, 0.3f, 0.3f, 1f);
                    }
                    IconButton[j].GetComponent<Image>().color = img_Color;
                }
            });
        }
        Enable_Swich.onValueChanged.AddListener(delegate (float a) {
            // The slider value is truncated: 1 turns the display on, any other value turns it off.
            ChangeEnable((int)Enable_Swich.value);
        });
    }

    private void OnEnable()
    {
        if (SaveGame.Load<bool>("GazeView"))
        {
            // Unity calls OnEnable before Start, so on the first enable no listener is attached
            // yet and this only positions the slider.
            Enable_Swich.value = 1;
        }
        else
        {
            Enable_Swich.value = 0;
        }
    }
    // Update is called once per frame
    void Update () {
		
	}

    public void ChangeEnable(int num)
    {
        if (num == 1)
        {
            gaze_Display.Is_Enable = true;
            backGround.color = Color.green;
            enable_Text.text = "ON";
        }
        else
        {
            gaze_Display.Is_Enable = false;
            backGround.color = Color.red;
            enable_Text.text = "OFF";
        }
    }
}
