/*
 * Logs, every frame, the managed heap size in kilobytes under the label CPU, and an fps estimate
 * of 1/deltaTime; a deltaTime of 0.02 s gives 50.
 */
using UnityEngine;


public class Profiler : MonoBehaviour
{
    int usedMemory;

    void Start()
    {
        
    }

    void Update()
    {
        var fps = 1f / Time.deltaTime;
        usedMemory = (int)System.GC.GetTotalMemory(false);

        Debug.Log("CPU:" + (usedMemory/1024).ToString());
        Debug.Log("fps:" + fps.ToString());
    }
}
