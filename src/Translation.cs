using UnityEngine;
using TMPro;

/// <summary>
/// Sets one text from the shared localize table by its key.
/// </summary>
public class Translation : MonoBehaviour
{
    [SerializeField]
    private string key;
    string Key
    {
        get { return key; }
        set { key = value; }
    }
    TextMeshProUGUI textMesh;
    Localize localize = null;
    #region Method
    // Start is called before the first frame update
    void Start()
    {
        localize = FindObjectOfType<Localize>();
        // With no Localize in the scene, falls back to the static font, language and table left by
        // an earlier scene. If Localize is present, that component sets the text itself.
        if(localize==null)
        {
            Set_Font(Localize.FontAsset);
            Set_Text(Localize.langage);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Set_Font(TMP_FontAsset fontAsset)
    {
        //First gets a component
        textMesh = GetComponent<TextMeshProUGUI>();
        textMesh.font = fontAsset;
    }
    public void Set_Text(Langage langage)
    {
        //First gets a component
        textMesh = GetComponent<TextMeshProUGUI>();
        switch (langage)
        {
            case Langage.English:
                //checks if there is a key in dictionary data
                if (Localize._localizeData.ContainsKey(Key))
                {
                    textMesh.text = Localize._localizeData[Key] [Localize.Key_English];
                }
                else
                {
                    Debug.Log("false");
                }
                break;
            case Langage.Japanese:
                //checks if there is a key in dictionary data
                if (Localize._localizeData.ContainsKey(Key))
                {
                    textMesh.text = Localize._localizeData[Key][Localize.Key_Japanese];
                }
                else
                {
                    Debug.Log("false");
                }
                break;
            default:
                break;
        }

    }
    #endregion
}
