/*
 * Reads the Langage saved under the key "Langage", falling back to English when none is stored,
 * then gives every text in Texts the font fontAsset.
 */
using TMPro;
using UnityEngine;
using BayatGames.SaveGameFree;

public class Set_Langage : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text_Mode;
    [SerializeField] private TextMeshProUGUI[] Texts;
    [SerializeField] private TMP_FontAsset fontAsset;

    void Start()
    {
        var mode = SaveGame.Load<Langage>("Langage", Langage.English);
        Apply(mode);
    }

    void Update()
    {
    }

    /// <summary>
    /// The same font is applied whichever lang is passed.
    /// </summary>
    void Apply(Langage lang)
    {
        for(int i = 0; i < Texts.Length; i++)
        {
            Texts[i].font = fontAsset;
        }
    }


}
