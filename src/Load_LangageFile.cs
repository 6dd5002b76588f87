/*
 * Loads English and Japanese strings from a CSV in StreamingAssets into six static lists. It
 * applies the saved language to the title texts and fills a dropdown that switches and saves the
 * language. Set_LangageText reads these lists and the Langage property, so this Start must run
 * before they are indexed. Each list row is a comma-split line, and the column is chosen by the
 * language's integer value.
 */
using UnityEngine;
using TMPro;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using BayatGames.SaveGameFree;

public class Load_LangageFile : MonoBehaviour
{
    private string Path_LangageFile = null;
    [SerializeField]
    private TMP_FontAsset Japanese_Font = null;
    [SerializeField]
    private TextMeshProUGUI[] Texts_TitleScene = null;
    [SerializeField]
    private TextMeshProUGUI[] Texts_Setting = null;
    [SerializeField]
    private TMP_Dropdown dropdown = null;

    private int num_English;
    private int num_Japanese;

    //SaveGame.s関数に登録するゲームの名前
    private const string Game_Name = "3DG00";

    /// <summary>
    /// Rows keep file order and are read by position, so the nth row of a section pairs with the
    /// nth text in the matching array.
    /// </summary>
    public static List<string[]> list_TitleScene = new List<string[]>();
    public static List<string[]> list_Setting = new List<string[]>();
    public static List<string[]> list_Dropdown = new List<string[]>();
    public static List<string[]> list_PlayScene = new List<string[]>();
    public static List<string[]> list_Shortcut = new List<string[]>();
    public static List<string[]> list_HeatMap = new List<string[]>();

    private static Langage langage = Langage.English;
    /// <summary>
    /// Setting the property also saves through SaveGame under "Langage"; assigning the field
    /// directly, as Start does, does not save.
    /// </summary>
    public static Langage Langage
    {
        get
        {
            return langage;
        }
        set
        {
            langage = value;
            SaveGame.Save<Langage>("Langage", langage);
        }
    }
    static string mode_Text = null;
    public static string Mode_Text
    {
        get
        {
            return mode_Text;
        }
        set
        {
            mode_Text = value;
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        Path_LangageFile = Application.dataPath + "/StreamingAssets/Langage_FIle.csv";
        // Sections fill the lists in this fixed order; each "##" line inside the block moves on to
        // the next list.
        List<string[]>[] list_Ary = { list_TitleScene, list_Setting, list_Dropdown, list_PlayScene, list_Shortcut, list_HeatMap };
        using (StreamReader reader = new StreamReader(Path_LangageFile))
        {
            bool title = false;
            int l_num = -1;
            while (reader.EndOfStream != true)
            {
                string text = reader.ReadLine();
                // A line starting with a single "#" opens a block. Only the exact line "#3DG00,"
                // turns reading on, and any other single-"#" line turns it off. The header itself
                // is replaced by the next line, which is then handled below.
                if (text.StartsWith("#") && !text.StartsWith("##"))
                {
                    if (text == "#3DG00,") title = true;
                    else title = false;
                    if (title)
                    {
                        text = reader.ReadLine();
                    }
                }
                if (title)
                {
                    if (text.StartsWith("##"))
                    {
                        // l_num starts at -1, so the block's first data row must follow a "##"
                        // line; "##", "Start,スタート", "##", … puts that row in list_TitleScene and
                        // the rows after the second "##" in list_Setting.
                        l_num++;
                    }
                    else
                    {
                        string[] linetext = text.Split(',');
                        list_Ary[l_num].Add(linetext);
                    }
                }
            }
        }

        // Loaded into the field, so the value just read is not saved again.
        langage = SaveGame.Load<Langage>("Langage", Langage.English);
        Set_Langage(Langage, Texts_TitleScene, list_TitleScene);

        string[] options = { "English", "日本語" };
        dropdown.ClearOptions();
        List<TMP_Dropdown.OptionData> optionList = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < options.Length; i++)
        {
            optionList.Add(new TMP_Dropdown.OptionData(options[i]));
        }
        dropdown.AddOptions(optionList);
        // The dropdown index is the language value, matching the option order English then 日本語.
        dropdown.value = (int)Langage;
        dropdown.onValueChanged.AddListener(delegate
        {
            Langage = (Langage)dropdown.value;
            Set_Langage(Langage, Texts_TitleScene, list_TitleScene);
        });
    }

    // Update is called once per frame
    void Update()
    {
    }

    IEnumerator test()
    {
        for (int i = 0; i < list_TitleScene.Count; i++)
        {
            Debug.Log(list_TitleScene[i][0]);
            yield return null;
        }
        yield break;
    }

    /// <summary>
    /// Toggles between the two values through the property, so the choice is saved and the title
    /// texts are refreshed.
    /// </summary>
    public void Swith_Langage()
    {
        if (Langage == Langage.English)
        {
            Langage = Langage.Japanese;
            Set_Langage(Langage, Texts_TitleScene, list_TitleScene);
        }
        else
        {
            Langage = Langage.English;
            Set_Langage(Langage, Texts_TitleScene, list_TitleScene);
        }
    }

    /// <summary>
    /// Text i gets row i of the list, so the list needs at least as many rows as there are texts;
    /// every text gets Japanese_Font whatever the language.
    /// </summary>
    void Set_Langage(Langage lang, TextMeshProUGUI[] array_text, List<string[]> list_langageString)
    {
        for (int i = 0; i < array_text.Length; i++)
        {
            array_text[i].font = Japanese_Font;
            array_text[i].text = list_langageString[i][(int)lang];
        }
    }
}
