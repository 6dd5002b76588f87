/*
 * Connects each stage button on the title screen to a handler that plays the AudioSource clip,
 * records the button's label and stage number, and loads MainScene; NewMode loads New_Mode
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleManager : MonoBehaviour
{
    [SerializeField] Button[] button_SceneMove = new Button[3];

    AudioSource AS;

    void Start()
    {
        //ある1つのオブジェクトを取得する場合はGetComponent<コンポーネント名>()

        AS = GetComponent<AudioSource>();//←AudioSourceをAS変数に入れている
        Cursor.visible = true;


        for (int i = 0; i < button_SceneMove.Length; i++)
        {
            // Copying i gives each listener its own index. Capturing the loop variable directly
            // would make every button see the value it holds after the loop ends.
            int index = i;
            button_SceneMove[i].onClick.AddListener(() => SelectScene(index, button_SceneMove[index].gameObject));
        }
    }

    private void SelectScene(int StageNumber, GameObject button_object)
    {
        AS.PlayOneShot(AS.clip);
        StartCoroutine(GoToScene(StageNumber, "MainScene", button_object));
    }

    public void NewMode()
    {
        AS.PlayOneShot(AS.clip);
        SceneManager.LoadScene("New_Mode");
    }

    IEnumerator GoToScene(int set_number, string to_scene, GameObject button_object)
    {
        // The label comes from the TextMeshProUGUI on the button's first child, and
        // MouseHit.stagenum carries the button's index into the next scene.
        Load_LangageFile.Mode_Text = button_object.transform.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>().text;
        MouseHit.stagenum = set_number;
        while (Load_LangageFile.Mode_Text == null) yield return null;
        SceneManager.LoadScene(to_scene);
    }
}
