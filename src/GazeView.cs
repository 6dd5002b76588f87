/*
 * Records the mouse pointer position as a gaze sample on every physics step. On request it writes
 * the samples to a CSV file, passes them to Calc_Class, shows two PNGs on canvases and overlays
 * one of them on a screenshot. Start clears the sample lists and schedules a screenshot one second
 * in. HeatMapCrateing then runs CreateHeatMap, which stops recording and runs EyeLog,
 * HeatMap_Calc_Method and DelayMethod in that order. GameTime and both position lists each gain
 * one entry per FixedUpdate, and playDate, set in Awake, names every file the session writes or
 * reads.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using HeatMap_Calc;

/// <summary>
/// ・視線座標の記録
/// </summary>
public class GazeView : MonoBehaviour
{
    /// <summary>
    /// Resolved against Application.dataPath, so this folder sits beside the data folder; the
    /// screenshot paths further down are resolved against the working directory instead.
    /// </summary>
    private const string app_path = "/../YOUR_RECORD";
    public static bool Reset_Data = false;
    /// <summary>
    /// 視線座標を格納しておく変数
    /// </summary>
    public static List<float> Eyepos_x;
    /// <summary>
    /// Static and recreated in Start, so a new GazeView instance discards samples from any earlier
    /// one.
    /// </summary>
    public static List<float> Eyepos_y;
    /// <summary>
    /// Running total of Time.deltaTime over recorded steps; inside FixedUpdate this advances by the
    /// fixed timestep, giving each sample's timestamp in seconds.
    /// </summary>
    private float timer;
    private string filename;
    private string fileDate;
    private int time;
    /// <summary>
    /// Number of samples taken; copied to countend when recording stops and used as the CSV row
    /// count.
    /// </summary>
    private int count;
    private int countend;
    /// <summary>
    /// 0 while recording; CreateHeatMap sets it to 1 and nothing here sets it back, so recording
    /// ends for the rest of the session.
    /// </summary>
    private int countstop;
    [SerializeField]
    private GameObject hm_canvas;
    [SerializeField]
    private GameObject line_canvas;
    private string playDate;
    private string playTime;

    /// <summary>
    /// ゲームの時間を記録
    /// </summary>
    private List<float> GameTime = new List<float>();
    private int see;
    private bool debugBool;
    private int heatmap_flag;
    public bool createPrimitive = false;
    private string panelNum;
    public Camera camera;
    // 各ステージナンバー
    public static int stagenum = 0;
    // playdata格納用List
    public static List<string> PlayData = new List<string>();
    private Vector3[] positionArray;
    /// <summary>
    /// Samples as integer pixel pairs, row i holding x in column 0 and y in column 1, the shape
    /// passed to Calc_Class.Calc.
    /// </summary>
    private int[,] pos_calc;
    /// <summary>
    /// Screen width then height, taken when CreateHeatMap runs.
    /// </summary>
    private int[] resolution;
    private int datacount;
    private int i;

    private void Awake()
    {
        Reset_Data = false;
        camera = GameObject.Find("Main Camera").GetComponent<Camera>();
        // Session stamp in yyyyMMdd_HHmmss form; it names the CSV, the PNGs and the screenshot, so
        // two sessions started in the same second share files.
        playDate = DateTime.Now.ToString("yyyyMMdd_HHmmss");
        playTime = DateTime.Now.ToString("");
    }

    // Start is called before the first frame update
    void Start()
    {
        debugBool = false;
        // Both canvases are sized to the current screen, the same width and height later written
        // as the resolution.
        hm_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        line_canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        heatmap_flag = 0;
        count = 0;
        timer = 0;
        countstop = 0;
        Eyepos_x = new List<float>();
        Eyepos_y = new List<float>();
        // Started here so the screenshot is taken one second after the scene starts.
        StartCoroutine(TakeScreenShot_Coroutine());
    }

    /// <summary>
    /// FixedUpdate runs at the physics rate rather than once per rendered frame, so samples are
    /// evenly spaced in game time whatever the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        if (countstop == 0)
        {
            timer += Time.deltaTime;
            GameTime.Add(timer);
            Eyepos_x.Add(Input.mousePosition.x);
            Eyepos_y.Add(Input.mousePosition.y);
            count+=1;
        }
    }

    /// <summary>
    /// Public entry point for the whole export chain; it returns at once while the coroutine runs
    /// over several frames.
    /// </summary>
    public void HeatMapCrateing()
    {
        StartCoroutine(CreateHeatMap());
    }

    private string gazeViewSceenShot_1Second;
    const string gazeViewSceenShot_1SecondPath = @".\YOUR_RECORD\";
    const string conbineSSAndHMPath = @".\YOUR_RECORD\";

    private IEnumerator CreateHeatMap()
    {
        // Recording is stopped before anything is read, so the lists stay fixed while they are
        // written and copied.
        countend = count;
        countstop = 1;
        yield return null;
        datacount = Eyepos_x.Count;
        pos_calc = new int[Eyepos_x.Count, 2];
        resolution = new int[2];
        resolution[0] = Screen.width;
        resolution[1] = Screen.height;
        // The CSV is written before the integer copy; the cast truncates toward zero, so x = 123.9
        // becomes 123.
        yield return StartCoroutine(EyeLog());
        for (i = 0; i < Eyepos_x.Count; i++)
        {
            pos_calc[i, 0] = (int)Eyepos_x[i];
            pos_calc[i, 1] = (int)Eyepos_y[i];
        }
        // Each step is awaited with yield return StartCoroutine, so DelayMethod only runs after
        // all three Calc calls have returned.
        yield return StartCoroutine(HeatMap_Calc_Method());
        yield return StartCoroutine(DelayMethod());
    }

    private IEnumerator EyeLog()
    {
        string logFolderDirectory = Application.dataPath + app_path;
        if (!Directory.Exists(logFolderDirectory))
        {
            Directory.CreateDirectory(logFolderDirectory);
        }
        Encoding enc = Encoding.GetEncoding("UTF-8");
        // Opened in append mode and named by the session stamp, so a second export in the same
        // session adds another header and rows to the same file.
        StreamWriter sw = new StreamWriter(logFolderDirectory + "/" + playDate + ".csv", true, enc);//csvファイルを出力するフォルダ
        PlayData.Add(playDate);
        //タイトル入力
        sw.WriteLine(resolution[0].ToString()+","+ resolution[1].ToString() + "," + datacount.ToString() + ",30");
        for (int i = 0; i < countend; i++)
        {
            sw.Write(GameTime[i].ToString("f3"));//時間
            sw.Write(",");
            sw.Write(Eyepos_x[i]);//X座標を出力
            sw.Write(",");
            sw.Write(Eyepos_y[i]);//Y座標を出力
            sw.WriteLine("");
        }
        sw.Flush();
        sw.Close();
        yield return null;
    }

    IEnumerator HeatMap_Calc_Method()
    {
        // Calc runs three times on the same data, each call with exactly one of the three bool
        // flags set to true.
        Calc_Class calc = new Calc_Class();
        calc.Calc(pos_calc, resolution, datacount, 30, true, false, false, playDate, "");
        calc.Calc(pos_calc, resolution, datacount, 30, false, true, false, playDate, "");
        calc.Calc(pos_calc, resolution, datacount, 30, false, false, true, playDate, "");
        heatmap_flag = 1;
        yield return null;
        yield break;
    }

    private IEnumerator DelayMethod()
    {
        // Both images are expected in dataPath/../YOUR_RECORD under the session stamp; opening a
        // missing file throws FileNotFoundException.
        Texture2D tex = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_HM.png");
        Texture2D tex2 = ReadPng(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_Line.png");
        // Vector2.zero puts each sprite's pivot at its bottom-left corner.
        Sprite tex_Spr = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
        Sprite tex_Spr2 = Sprite.Create(tex2, new Rect(0, 0, tex2.width, tex2.height), Vector2.zero);
        hm_canvas.SetActive(true);
        line_canvas.SetActive(true);
        hm_canvas.GetComponent<UnityEngine.UI.Image>().sprite = tex_Spr;
        line_canvas.GetComponent<UnityEngine.UI.Image>().sprite = tex_Spr2;
        // The overlay reads the screenshot captured one second after Start, so it depends on that
        // capture already being on disk.
        ConbineSSAndHM_Method();
        yield return null;
        yield break;
    }

    public static Texture2D ReadPng(string path)
    {
        byte[] readBinary = ReadPngFile(path);

        // A PNG file starts with an 8-byte signature followed by the IHDR length and type (4 bytes
        // each), so width is at bytes 16–19 and height at 20–23, big-endian; bytes 00 00 07 80
        // give ((0·256+0)·256+7)·256+128 = 1920.
        int pos = 16; // 16バイトから開始

        int width = 0;
        for (int i = 0; i < 4; i++)
        {
            width = width * 256 + readBinary[pos++];
        }

        int height = 0;
        for (int i = 0; i < 4; i++)
        {
            height = height * 256 + readBinary[pos++];
        }

        Texture2D texture = new Texture2D(width, height);
        // LoadImage decodes the whole file into the texture and replaces its contents; the size
        // read above only sets the first allocation.
        texture.LoadImage(readBinary);

        return texture;
    }

    private static byte[] ReadPngFile(string path)
    {
        Stream stream = new FileStream(path, FileMode.Open, FileAccess.Read);
        BinaryReader bin = new BinaryReader(stream);
        // Reads the whole file in one call, with the length cast to int; closing the reader also
        // closes the stream.
        byte[] values = bin.ReadBytes((int)bin.BaseStream.Length);

        bin.Close();
        return values;
    }

    private IEnumerator TakeScreenShot_Coroutine()
    {
        yield return new WaitForSeconds(1.0f);
        //フォルダパスが確認できなかった時
        if (!Directory.Exists(gazeViewSceenShot_1SecondPath))
        {
            //フォルダ作成
            Directory.CreateDirectory(gazeViewSceenShot_1SecondPath);
        }
        //記録用のファイル名を入れておく
        gazeViewSceenShot_1Second = gazeViewSceenShot_1SecondPath + playDate + ".png";
        // The capture is written at the end of the frame, not at once. It is written to the full
        // path of gazeViewSceenShot_1Second, the file ConbineSSAndHM_Method opens.
        ScreenCapture.CaptureScreenshot(Path.GetFullPath(gazeViewSceenShot_1Second));
    }

    /// <summary>
    /// Draws the _HM.png image at the screenshot's top-left corner at its own size and saves the
    /// result as playDate_SS_HM.png in the relative YOUR_RECORD folder; screenshot areas it does
    /// not cover stay visible.
    /// </summary>
    private void ConbineSSAndHM_Method()
    {
        // Read and written through streams, so the Windows-style relative paths open on Mono too.
        Bitmap bmp = new Bitmap(new MemoryStream(File.ReadAllBytes(gazeViewSceenShot_1Second)));
        Bitmap icon = new Bitmap(Application.dataPath + "/../YOUR_RECORD/" + playDate + "_HM.png");

        // Graphicsオブジェクトを作成
        System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(bmp);
        Debug.Log("bmp1::" + bmp.Width.ToString() + ",," + bmp.Height.ToString());
        Debug.Log("bmp2::" + icon.Width.ToString() + ",," + icon.Height.ToString());
        // Icon画像を左上に描く
        g.DrawImage(icon, 0, 0, icon.Width, icon.Height);
        g.Dispose();

        // File.Create overwrites any earlier combined image for this session.
        using (var file = File.Create(conbineSSAndHMPath + playDate + "_SS_HM.png")) bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
        bmp.Dispose();
        // Disposing icon releases the lock that a Bitmap built from a path keeps on its file.
        icon.Dispose();
    }
}
