/*
 * Shows a licence prompt until the user accepts it and keeps the answer in a text file under
 * StreamingAssets. Awake wires both buttons, then shows or hides the prompt based on the file's
 * first line.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System;

public class LicenceAcseptManager : MonoBehaviour
{
    private const string LicenceAcceptName = "LicenceAccept";
    /// <summary>
    /// パス
    /// </summary>
    private static string LicencePath = (Application.streamingAssetsPath + "\\LicenceAccept.txt");
    [SerializeField]
    private Canvas LicenceCanvas = null;
    [SerializeField]
    private Button Y_Btn = null;
    [SerializeField]
    private Button N_Btn = null;
    [SerializeField]
    private AudioSource selectSE = null;

    private void Awake()
    {
        // Accepting overwrites the file with "OK" on the first line, then the time, user and
        // machine names and system details, and hides the prompt.
        Y_Btn.onClick.AddListener(() =>
        {
            StreamWriter sw = new StreamWriter(LicencePath, false);
            sw.WriteLine("OK");
            sw.WriteLine("Date:" + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss"));
            sw.WriteLine("UserName:" + System.Environment.UserName);
            sw.WriteLine("Host:" + System.Environment.MachineName);
            sw.WriteLine("OS:" + SystemInfo.operatingSystem.ToString());
            sw.WriteLine("CPU:" + SystemInfo.processorType.ToString());
            sw.WriteLine("GPU:" + SystemInfo.graphicsDeviceName.ToString());
            sw.WriteLine("GPU_API:" + SystemInfo.graphicsDeviceType.ToString());
            sw.WriteLine("Memory:" + SystemInfo.systemMemorySize.ToString() + "MB");
            sw.Close();
            LicenceCanvas.enabled = false;
            selectSE.Play();
        });
        // Declining overwrites the file with "No" and quits, so the prompt appears again on the
        // next run.
        N_Btn.onClick.AddListener(() =>
        {
            StreamWriter sw = new StreamWriter(LicencePath, false);
            sw.WriteLine("No");
            sw.Close();
            Application.Quit();
            selectSE.Play();
        });
        // Only an exact first line "OK" hides the canvas; a missing file, an empty file or any
        // other text, such as "No", shows it.
        if (File.Exists(LicencePath))
        {
            using (StreamReader sr = new StreamReader(LicencePath))
            {
                if (sr.ReadLine() != "OK") LicenceCanvas.enabled = true;
                else LicenceCanvas.enabled = false;
            }
        }
        else LicenceCanvas.enabled = true;
    }
}
