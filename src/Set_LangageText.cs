/*
 * Fills the play-scene, shortcut-menu and heat-map texts in the current language once at Start,
 * taking them from Load_LangageFile's static lists. It also shows Load_LangageFile.Mode_Text as
 * the mode name. Those lists must already be loaded, since every text is found by row index.
 */
using UnityEngine;
using TMPro;

public class Set_LangageText : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI Text_Modename = null;
    [SerializeField]
    private TextMeshProUGUI[] texts_PlayScene = null;
    [SerializeField]
    private TextMeshProUGUI[] texts_Shortcut = null;
    [SerializeField]
    private TextMeshProUGUI[] texts_Heatmap = null;
    [SerializeField]
    private TMP_FontAsset fontAsset = null;
    public static string Mode_Name { get; set; }

    string leftChunk_ShortcutMenu = "";
    string rightChunk_ShortcutMenu = "";
    void Start()
    {
        Set_Langage(Load_LangageFile.Langage);
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Set_Langage(Langage lang)
    {
        //プレイメニューの設定
        for (int i = 0; i < texts_PlayScene.Length; i++)
        {
            // Only the play-scene texts get fontAsset assigned here.
            texts_PlayScene[i].font = fontAsset;
            texts_PlayScene[i].text = Load_LangageFile.list_PlayScene[i][(int)lang];
        }
        //ショートカットメニューの設定
        {
            // The shortcut list is read as two columns of five: rows 0–4 go to the left text and
            // rows 5–9 to the right, each followed by a blank line, so the list needs at least ten
            // rows.
            int length = 5;
            for (int i = 0; i < length; i++)
            {
                leftChunk_ShortcutMenu += Load_LangageFile.list_Shortcut[i][(int)lang] + "\n\n";
                rightChunk_ShortcutMenu += Load_LangageFile.list_Shortcut[i + length][(int)lang] + "\n\n";
            }
        }
        texts_Shortcut[0].text = leftChunk_ShortcutMenu;
        texts_Shortcut[1].text = rightChunk_ShortcutMenu;
        //ヒートマップメニューの設定
        for (int i = 0; i < texts_Heatmap.Length; i++)
        {
            texts_Heatmap[i].text = Load_LangageFile.list_HeatMap[i][(int)lang];
        }
        Text_Modename.text = Load_LangageFile.Mode_Text;
    }
}
