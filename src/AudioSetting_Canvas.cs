using UnityEngine;

/// <summary>
/// Holds the mute state of the game's sound output.
/// </summary>
public static class AudioSetting_Canvas
{
    // 0 while the sound is on, 1 while muted; BGM_SE_MuteManagement uses it as the icon index.
    public static int num_static = 0;

    // Flips the mute state and sets the sound output to match.
    public static void MixerChange()
    {
        num_static = 1 - num_static;
        AudioListener.volume = 1 - num_static;
    }
}
