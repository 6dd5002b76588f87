/*
 * Builds a static table from the "#3DG03,," block of the same language CSV and applies the saved
 * language to every Translation component in the scene. The file's first line names the columns.
 * Each data row maps its first field to a dictionary from column name to text. Translation looks
 * up its key in _localizeData with Key_English or Key_Japanese, and the dropdown here switches all
 * texts at once.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using TMPro;
using BayatGames.SaveGameFree;

public class Localize : MonoBehaviour
{
    private const string _localizeCSVPath = "/StreamingAssets/Langage_FIle.csv"; //LocalizeData.csv file path name
    /// <summary>
    /// Static, so it survives scene loads; Start clears it before refilling, so Add never meets
    /// keys left from an earlier load.
    /// </summary>
    public static Dictionary<string, Dictionary<string, string>> _localizeData = new Dictionary<string, Dictionary<string, string>>(); //Localize dictionary data

    public static Langage langage = Langage.English;
    public static string Key_English = null;
    public static string Key_Japanese = null;
    //SaveGame.s関数に登録するゲームの名前
    private const string GAME_NAME = "3DG03";
    [SerializeField]
    private TMP_FontAsset font_Asset = null;
    public static TMP_FontAsset FontAsset = null;
    [SerializeField]
    private TMP_Dropdown dropdown = null;

    Langage Langage
    {
        get { return langage; }
        set { langage = value; SaveGame.Save<Langage>("Langage", langage); }
    }
    Translation[] array_Translation = null;

    private void Start()
    {
        FontAsset = font_Asset;
        // Found once here, so Translation objects created later are not updated by the dropdown.
        array_Translation = FindObjectsOfType<Translation>();

        // clean-up before starting. just in case it may contaimn something weird.
        if (_localizeData.Count != 0)
        {
            _localizeData.Clear();
        }
        # region Read LocalizeData.csv file.
        // Reade LocalizeData.csv file.
        string[] all_Contents = Load_File_GetLine(Application.dataPath + _localizeCSVPath); //Read the LocalizeData.csv file

        Debug.Log(all_Contents[0]);
        // Column 0 is the key column; columns 1 and 2 give the names later used as the English and
        // Japanese lookup keys.
        string[] split_Keyword = all_Contents[0].Split(',');
        Key_English = split_Keyword[1];
        Key_Japanese = split_Keyword[2];

        //Read rows, words in a row and wrote them down in a dictionary
        for (int i = 1; i < all_Contents.Length; i++)
        {
            // Lines starting with "#", including "##" group lines, are skipped. With header
            // "Key,English,Japanese", the row "Play,Play,プレイ" stores _localizeData["Play"] = {
            // English: "Play", Japanese: "プレイ" }.
            if (!all_Contents[i].StartsWith("#"))
            {
                string[] words = all_Contents[i].Split(',');
                Dictionary<string, string> _localizeWord = new Dictionary<string, string>();
                for (int j = 1; j < words.Length; j++)
                {
                    // A row with more fields than the header throws IndexOutOfRangeException, and
                    // a repeated first field throws ArgumentException from Dictionary.Add.
                    _localizeWord.Add(split_Keyword[j], words[j]);
                }
                _localizeData.Add(words[0], _localizeWord);
            }
        }
        // Read into the field, so loading does not save again; only the property setter saves.
        langage = SaveGame.Load<Langage>("Langage", Langage.English);
        #endregion
        #region Set the texts and the language dropdown.
        for (int i = 0; i < array_Translation.Length; i++)
        {
            // These calls can run before a Translation's own Start; Set_Font and Set_Text fetch
            // the TextMeshProUGUI themselves, so that order works, and Translation.Start only
            // applies text itself when no Localize exists.
            array_Translation[i].Set_Font(FontAsset);
            array_Translation[i].Set_Text(langage);
        }
        // Without a dropdown the texts are still set once, but the language cannot be changed
        // here.
        if (dropdown != null)
        {
            dropdown.ClearOptions();
            string[] options = { "English", "日本語" };
            List<TMP_Dropdown.OptionData> optionList = new List<TMP_Dropdown.OptionData>();
            for (int i = 0; i < options.Length; i++)
            {
                optionList.Add(new TMP_Dropdown.OptionData(options[i]));
            }
            dropdown.AddOptions(optionList);
            dropdown.value = (int)langage;
            dropdown.onValueChanged.AddListener(delegate
            {
                Langage = (Langage)dropdown.value;
                for (int i = 0; i < array_Translation.Length; i++)
                {
                    array_Translation[i].Set_Text(Langage);
                }
            });
        }
        #endregion
    }
    void Update()
    {

    }

    /// <summary>
    /// Returns the file's first line followed by every line of the "#3DG03,," block. The header
    /// must match exactly, trailing commas included, and any other single-"#" line ends the block.
    /// "##" lines inside the block stay in the result and are dropped by the caller.
    /// </summary>
    string[] Load_File_GetLine(string file_path)
    {
        List<string> list_res = new List<string>();
        using (StreamReader sr = new StreamReader(file_path))
        {
            list_res.Add(sr.ReadLine());//第１行

            bool title = false;
            while (sr.EndOfStream != true)
            {
                string text = sr.ReadLine();
                if (text.StartsWith("#") && !text.StartsWith("##"))
                {
                    if (text == "#3DG03,,") title = true;
                    else title = false;
                    if (title)
                    {
                        text = sr.ReadLine();
                    }
                }
                if (title)
                {
                    //第１行以外
                    list_res.Add(text);
                }
            }
        }
        return list_res.ToArray();
    }
}
