// Plain engine stand-in (not Unity): application, screen, input, time-free services, sound and
// textures. With no renderer or sound card, output is printed or written as blank files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Console-only imitations of Unity's engine services. Debug writes to standard output under a
    /// lock. Application, Screen and SystemInfo give fixed values or read them from the operating
    /// system. Input keeps key and mouse state that host-side calls fill in and EndFrame clears
    /// after each frame. Sounds are printed as log lines, textures and clips take only their sizes
    /// or lengths from file headers, and scene queries and load requests go to Engine.
    /// </summary>
    public static class Debug
    {
        static readonly object gate = new object();

        // May be called from another thread (a process's output handler, say).
        public static void Log(object message)
        {
            lock (gate) Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        }

        /// <summary>
        /// An empty body, unlike Unity, which draws the ray in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        public static int targetFrameRate = -1;
        public static bool isPlaying { get { return true; } }
        public static string dataPath { get { return Environment.CurrentDirectory + "/Assets"; } }
        public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }

        public static string persistentDataPath
        {
            get { return Directory.CreateDirectory(Environment.CurrentDirectory + "/PersistentData").FullName; }
        }

        /// <summary>
        /// Only sets Engine.quitRequested, while Unity closes the player.
        /// </summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub, unlike Unity, which reports the size of the current
        /// window.
        /// </summary>
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static bool fullScreen;
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible = true;
        public static Texture2D image { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) { image = texture; }
    }

    public enum GraphicsDeviceType { Null }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string processorType { get { return Field("/proc/cpuinfo", "model name") ?? "Unknown CPU"; } }
        public static string graphicsDeviceName { get { return "Null Device"; } }
        public static GraphicsDeviceType graphicsDeviceType { get { return GraphicsDeviceType.Null; } }

        /// <summary>
        /// Read from /proc/meminfo, so it is 0 where that file is missing, while Unity reports the
        /// size in megabytes on every platform.
        /// </summary>
        public static int systemMemorySize
        {
            get
            {
                var kb = Field("/proc/meminfo", "MemTotal");
                return kb == null ? 0 : (int)(long.Parse(kb.Split(' ')[0]) / 1024);
            }
        }

        static string Field(string file, string key)
        {
            if (!File.Exists(file)) return null;
            var line = File.ReadLines(file).FirstOrDefault(l => l.StartsWith(key));
            return line?.Substring(line.IndexOf(':') + 1).Trim();
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        Mouse0, Mouse1, Mouse2, JoystickButton0, JoystickButton1,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Vector3 mouse;
        static Vector2 moved;

        // The project's Input Manager: each button name the scripts ask for and its key.
        static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
        {
            { "joystick", KeyCode.JoystickButton0 },
            { "ResetObject", KeyCode.JoystickButton1 },
        };

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Key(name)); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return down.Contains(KeyCode.Mouse0 + button); }

        public static float GetAxis(string name)
        {
            if (name == "Mouse X") return moved.x * 0.1f;
            if (name == "Mouse Y") return moved.y * 0.1f;
            throw new ArgumentException("Input Axis " + name + " is not setup.");
        }

        public static bool GetButtonDown(string name)
        {
            KeyCode key;
            if (!buttons.TryGetValue(name, out key)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return GetKeyDown(key);
        }

        static KeyCode Key(string name)
        {
            KeyCode key;
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            if (Enum.TryParse(name, true, out key)) return key;
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }

        /// <summary>The host presses a key (or mouse button): GetKeyDown is true for this frame.</summary>
        public static void Press(KeyCode key)
        {
            // A key already held is not marked down again. Unity's Input has no such host calls as
            // Press, Release, MoveMouse or EndFrame.
            if (held.Add(key)) down.Add(key);
        }

        public static void Release(KeyCode key) { held.Remove(key); }

        public static void MoveMouse(float x, float y)
        {
            moved += new Vector2(x - mouse.x, y - mouse.y);
            mouse = new Vector3(x, y, 0);
        }

        internal static void EndFrame()
        {
            down.Clear();
            moved = Vector2.zero;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            // Only logs the clip's name, while Unity plays the sound.
            Print(clip);
        }

        public void Stop() { isPlaying = false; }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null) Debug.Log("PlayOneShot was called with a null AudioClip.");
            else Print(oneShot);
        }

        void Print(AudioClip played)
        {
            if (played == null) return;
            bool silent = AudioListener.volume == 0 || mute || volume == 0;
            Debug.Log("[audio] " + name + ": " + played.name + (silent ? " (muted)" : ""));
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();
        public void SetTrigger(string name) { triggers.Add(name); }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        // Reads the picture's size from a PNG's header; there is no renderer to hold its pixels.
        public bool LoadImage(byte[] data)
        {
            // A JPEG gives false here, while Unity's LoadImage loads JPEG as well.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    public static class ScreenCapture
    {
        // Written at the end of the frame; a relative name is taken from the data folder.
        public static void CaptureScreenshot(string filename) { Engine.screenshots.Add(filename); }

        internal static void Write(string filename)
        {
            var path = filename.Replace('\\', '/');
            if (!Path.IsPathRooted(path)) path = Application.dataPath + "/" + path;
            try
            {
                using (var bmp = new System.Drawing.Bitmap(Screen.width, Screen.height))
                using (var file = File.Create(path))
                    bmp.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            catch (Exception e)
            {
                Debug.Log("Failed to store screen shot (" + filename + "): " + e.Message);
            }
        }
    }

    // Reads a local file; GetAudioClip takes a WAV's length from its header.
    public class WWW : IDisposable
    {
        readonly string path;
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            // Only local paths are read, at once, and isDone is fixed at true, while Unity's WWW
            // also downloads from the web over several frames.
            path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url;
            try { bytes = File.ReadAllBytes(path); }
            catch (Exception e) { error = e.Message; }
        }

        public AudioClip GetAudioClip(bool threeD, bool stream)
        {
            var name = Path.GetFileNameWithoutExtension(path.Replace('\\', '/'));
            if (bytes == null || bytes.Length < 44) return AudioClip.Create(name, 0, 1, 44100, stream);
            int rate = BitConverter.ToInt32(bytes, 28);
            int i = 12;
            while (i + 8 <= bytes.Length && Encoding.ASCII.GetString(bytes, i, 4) != "data") i += 8 + BitConverter.ToInt32(bytes, i + 4);
            int size = i + 8 <= bytes.Length ? BitConverter.ToInt32(bytes, i + 4) : 0;
            return AudioClip.Create(name, (int)((long)size * 44100 / Math.Max(rate, 1)), 1, 44100, stream);
        }

        public void Dispose() { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        readonly Engine.SceneData data;
        internal Scene(Engine.SceneData data) { this.data = data; }

        // An unloaded scene has no name, as in Unity.
        public string name { get { return data != null && data.loaded ? data.name : null; } }
        public int buildIndex { get { return data == null ? -1 : data.buildIndex; } }
        public string path { get { return name == null ? null : Engine.ScenePath(name); } }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, Scene> activeSceneChanged;

        public static void LoadScene(string sceneName) { Engine.RequestLoad(sceneName); }
        public static Scene GetActiveScene() { return new Scene(Engine.active); }

        // Loading is single, so the one loaded scene is the active one.
        public static Scene GetSceneAt(int index)
        {
            if (index != 0) throw new ArgumentException("Invalid scene index");
            return GetActiveScene();
        }

        internal static void Changed(Scene old, Scene current)
        {
            var handlers = activeSceneChanged;
            if (handlers == null) return;
            foreach (Events.UnityAction<Scene, Scene> h in handlers.GetInvocationList()) Engine.Safe(() => h(old, current));
        }
    }
}

namespace UnityEngine.Experimental.PlayerLoop
{
    // Names a step of Unity's player loop; the scripts only import the namespace.
    public struct Update { }
}

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static bool GetButtonDown(string name) { return UnityEngine.Input.GetButtonDown(name); }
    }
}
