using System;
using System.IO.Ports;
using UnityEngine;

/// <summary>
/// Sends messages to the vibration device through its serial port. The port is static so
/// MouseHit can write without a reference; with no device, or no VibemanState in the scene,
/// nothing is sent.
/// </summary>
public class VibemanState : MonoBehaviour
{
    [SerializeField]
    private string portName = "COM3";

    static SerialPort port = null;
    // Set once opening has failed, so the failure is logged only once.
    static bool open_Failed = false;

    void Start()
    {
        if (port != null || open_Failed) return;
        try
        {
            port = new SerialPort(portName, 9600);
            port.Open();
        }
        catch (Exception e)
        {
            port = null;
            open_Failed = true;
            Debug.Log("VibemanState: cannot open " + portName + ": " + e.Message);
        }
    }

    public static void Write_Messeage(string message)
    {
        if (port != null) port.Write(message);
    }

    void OnApplicationQuit()
    {
        OnDestroy();
    }

    void OnDestroy()
    {
        if (port != null) port.Close();
        port = null;
    }
}
