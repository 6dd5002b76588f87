/*
 * Builds per-scene background music choices from audio files in a folder beside the data path.
 * Each .mp3 there is converted to a 44.1 kHz, 16-bit, mono .wav and then deleted. Every .wav is
 * then loaded in name order into a shared clip list whose entry 0 is the default clip. Each name
 * in sceneBGMEntry gets a dropdown of those names; its choice is restored from and saved to
 * SaveGame under a key per scene, and changing it previews the clip. SetAudioClip answers which
 * clip a scene slot uses. The static lists are loaded once per run, guarded by OnlyAwakeLoadBGM,
 * and later Awake calls only rebuild the dropdowns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;
using System;
using System.Linq;
using BayatGames.SaveGameFree;


public class Selected_BGM : MonoBehaviour {

    /// <summary>
    /// Key prefix; the saved key is this prefix followed by the scene entry name.
    /// </summary>
    readonly static string bgm_name_data = "bgm_name_data";

    [SerializeField] string[] sceneBGMEntry;
    [SerializeField] AudioClip[] bgmDefaltClip;
    [SerializeField] GameObject bgmDropdownObj;
    [SerializeField] Transform bgmDropdownObj_Parent;
    [SerializeField] AudioSource defaltbgm_audiosource;
    //ステージ背景音を入れるファイルパス
    const string BGM_PATH = @"\..\YOUR_RESOURCES\BGM\";

    static List<string> bgmname_list;                  //BGMをファイル名で格納していく
    static List<AudioClip> bgm_clip_list;              //BGMをAudioClip型で格納していく
    List<GameObject> bgmDropdownObj_List;                               //ドロップダウンのリストを複製していく
    /// <summary>
    /// One entry per scene slot in sceneBGMEntry order; 0 means the scene's built-in clip, any
    /// other value indexes bgm_clip_list.
    /// </summary>
    static List<int> bgmDropdownValue_List;           //ドロップダウンの選択したナンバーを格納する
    static List<AudioClip> bgmDefaltClip_List;         //Defaltの時にシーンによってAudioClipは格納する

    /// <summary>
    /// Static, so it stays true across scene loads and files are scanned only on the first Awake.
    /// </summary>
    static bool OnlyAwakeLoadBGM = false;

    [SerializeField] AudioSource titlebgm_audiosource;
    [SerializeField] Image audio_image;
    [SerializeField] Sprite[] audio_sprite;

    //---------------------------------------------------------------
    private void Awake()
    {
        bgmDropdownObj_List = new List<GameObject>();
        if(OnlyAwakeLoadBGM == false)
        {
            bgmname_list = new List<string>();
            bgm_clip_list = new List<AudioClip>();
            bgmDropdownValue_List = new List<int>();
            bgmDefaltClip_List = new List<AudioClip>(bgmDefaltClip);
            //上記なしでランタイム時に実行すると値が保存されなくなる

            bgmname_list.Add("Defalt_BGM");
            bgm_clip_list.Add(defaltbgm_audiosource.clip);
            StartCoroutine(GetBGM());
            OnlyAwakeLoadBGM = true;
        }
        else
        {
            StartCoroutine(CreateBGMEntry());
        }
    }

    /// <summary>
    /// Musicファイルフォルダ内の音声ファイルを探して格納する。
    /// なるべく且つ.wavファイルにして管理するのが望ましい
    /// </summary>




    IEnumerator Convert_mp3_to_wav(string name)
    {
        var outFormat = new NAudio.Wave.WaveFormat(44100, 16, 1);//sample rate, bit depth, channels

        using (var mp3 = new NAudio.Wave.Mp3FileReader(Application.dataPath + BGM_PATH + name + ".mp3"))
        using (var convertedFormat = new NAudio.Wave.WaveFormatConversionStream(outFormat, mp3))
        {
            NAudio.Wave.WaveFileWriter.CreateWaveFile(Application.dataPath + BGM_PATH + name + ".wav", convertedFormat);
        }

        // Conversion runs synchronously; this yield only spaces files one frame apart.
        yield return null;
    }

    IEnumerator GetBGM()
    {
        DirectoryInfo di = new DirectoryInfo(Application.dataPath + BGM_PATH);

        List<FileInfo> fileinfo = new List<FileInfo>();
        fileinfo.AddRange(di.GetFiles("*.mp3"));
        //"/"か"¥"でファイルが検知されない時がある
        foreach(FileInfo f in fileinfo)
        {
            yield return StartCoroutine(Convert_mp3_to_wav(Path.GetFileNameWithoutExtension(f.Name)));
        }

        //mp3ファイルの削除
        foreach (FileInfo f in fileinfo)
        {
            // Read-only files are reset to Normal first so Delete can remove them.
            if ((f.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                f.Attributes = FileAttributes.Normal;

            f.Delete();
        }

        List<FileInfo> fileinfos = new List<FileInfo>();
        fileinfos.AddRange(di.GetFiles("*.wav"));
        // Sorting by name fixes the order, so a name's index is the same dropdown value on every
        // run with the same files.
        fileinfos.Sort((x, y) => x.Name.CompareTo(y.Name));
        //一応関節的に.mp3ファイルで突き合わせておいて、吸引するとき.wavに変更している（ファイル名が混じらないように.wavにはしている）

        foreach (FileInfo f in fileinfos)
        {
            //読み込み
            string path = "File://" + f;
            WWW www = new WWW(path);
            yield return www;
            // Clip and name are appended in the same pass, so bgm_clip_list[k] always belongs to
            // bgmname_list[k].
            bgm_clip_list.Add(www.GetAudioClip(true, true));
            bgmname_list.Add(Path.GetFileNameWithoutExtension(path).Replace(",",""));
        }
        StartCoroutine(CreateBGMEntry());
    }

    IEnumerator CreateBGMEntry() {
        // Used in the listener to turn an entry name back into its scene slot; with duplicate
        // names IndexOf gives the first slot.
        var entry_list = sceneBGMEntry.ToList();
        foreach (string name in sceneBGMEntry) {
            GameObject bgmDropdownObjs = Instantiate(bgmDropdownObj);
            bgmDropdownObjs.transform.SetParent(bgmDropdownObj_Parent, false);
            bgmDropdownObjs.GetComponentInChildren<TextMeshProUGUI>().text = " " + name;

            TMP_Dropdown drp = bgmDropdownObjs.GetComponentInChildren<TMP_Dropdown>();
            drp.ClearOptions();
            drp.AddOptions(bgmname_list);
            // One frame passes before the stored selection is applied.
            yield return null;

            var file_name = SaveGame.Load(bgm_name_data + name, "Defalt_BGM");
            if (bgmname_list.Contains(file_name))
            {
                drp.value = bgmname_list.IndexOf(file_name);
            }
            else
            {
                // A saved name no longer among the loaded files, such as a deleted track, falls
                // back to index 0.
                drp.value = 0;                                                                  //デフォルト値が見つからなかったらDefalt_BGMにして保存する
                SaveGame.Save(bgm_name_data + name, "Defalt_BGM");
            }

            // Added after the initial value is set, so restoring a saved choice neither saves
            // again nor starts a preview.
            drp.onValueChanged.AddListener(delegate (int a) {
                SaveGame.Save(bgm_name_data + name, drp.captionText.text);
                Debug.Log("bgm_name_data-> " + drp.captionText.text + ":" + entry_list.IndexOf(name));      //保存したデータの確認

                StartCoroutine(TestBGM_Play(entry_list.IndexOf(name), drp.value));
            });
            bgmDropdownValue_List.Add(drp.value);
            yield return null;
        }
        yield return null;
        // Runs once every dropdown exists, stopping previews and restarting title music with slot
        // 0's clip.
        TestBGM_Stop();
    }

    IEnumerator TestBGM_Play(int i , int drp_value)
    {
            // Stored first so SetAudioClip below and later SetBGM calls see the new choice.
            bgmDropdownValue_List[i] = drp_value;
            if (titlebgm_audiosource != null) titlebgm_audiosource.Stop();
            if (defaltbgm_audiosource.isPlaying) defaltbgm_audiosource.Stop();

            yield return null;
            if(drp_value == 0)
            {
                defaltbgm_audiosource.clip = SetAudioClip(i);
            }
            else
            {
                defaltbgm_audiosource.clip = bgm_clip_list[drp_value];
            }
            defaltbgm_audiosource.Play();
    }
    public void TestBGM_Stop()
    {
        defaltbgm_audiosource.Stop(); 
        AudioClip defaltSetAudioClip = SetAudioClip(0);
        if (titlebgm_audiosource != null)
        {
            titlebgm_audiosource.Stop();
            titlebgm_audiosource.clip = defaltSetAudioClip;
            titlebgm_audiosource.Play();
        } 
    }

    /// <summary>
    /// Example: with bgmDropdownValue_List = [0, 3], slot 0 returns bgmDefaltClip_List[0] and slot
    /// 1 returns bgm_clip_list[3].
    /// </summary>
    public static AudioClip SetAudioClip(int scene_num)
    {
        Debug.Log("scene_num:" + scene_num);
        if (bgmDropdownValue_List[scene_num] == 0)
        {             
            return bgmDefaltClip_List[scene_num];             
        }
        else      
        {             
            return bgm_clip_list[bgmDropdownValue_List[scene_num]];         
        }     
    }
}
//=====================================================================
public class SetBGM : MonoBehaviour
{
    /// <summary>
    /// Static and shared by every SetBGM; the most recent Awake's AudioSource is the one used.
    /// </summary>
    static AudioSource audiosource;
    public void Awake()
    {
        audiosource = GetComponent<AudioSource>();
        AudioChange();
        AudioPlay();
    }

    public void AudioChange()
    {
        int scene_num = MouseHit.stagenum;
        // Stage numbers 0, 1 and 2 map to slots 1, 2 and 3, leaving slot 0 to the title music;
        // other values pass through unchanged.
        if (scene_num == 0) { scene_num = 1; }
        else if (scene_num == 1) { scene_num = 2; }
        else if (scene_num == 2) { scene_num = 3; }

        audiosource.clip = Selected_BGM.SetAudioClip(scene_num);

        // A null clip is only logged; AudioPlay still runs.
        if (audiosource.clip == null)
        {
            Debug.Log("Audio_null");
        }
    }

    public void AudioPlay()
    {
        audiosource.Play();
    }
    public void AudioStop()
    {
        audiosource.Stop();
    }
}
