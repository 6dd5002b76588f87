// The start: does Unity's part for the scripts. It builds the scenes (Scenes.cs), starts in the
// first, and reads typed commands from standard input, one a line (see README.md).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        // Written without a byte order mark, so the first bytes of output are the first characters
        // written.
        Console.OutputEncoding = new System.Text.UTF8Encoding(false);
        // A script's exception on another thread is logged, as Unity's console does (App.config
        // keeps such a thread from ending the game).
        AppDomain.CurrentDomain.UnhandledException += (s, e) => Engine.LogException((Exception)e.ExceptionObject);
        Scenes.AddAll();
        // Starts in the first scene name; Scenes.AddAll adds TitleScene first.
        Engine.LoadNow(Engine.SceneNames.First());
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are notes, so a command file can carry them.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (line == "quit") break;
            try
            {
                // At most two parts, the command word and the rest, so an argument keeps its inner
                // spaces.
                Run(line.Split(new[] { ' ' }, 2), line);
            }
            catch (Exception e)
            {
                // A failing command is reported and reading goes on with the next line.
                Console.WriteLine("error: " + e.Message);
            }
            // A script that asks to quit ends reading after the command that ran it.
            if (Engine.QuitRequested) break;
        }
        Engine.Quit();
        Console.Out.Flush();
        // Exit ends the process even while other threads still run; the return is never reached.
        Environment.Exit(0);
        return 0;
    }

    static void Run(string[] words, string line)
    {
        string arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "frames": Frames(int.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "seconds":
                // With no frame rate target (0 or below), a second counts as 60 frames: "seconds
                // 1.5" runs 90 frames. Math.Round takes a half to the even side, so 0.5 s at 5 fps
                // runs 2 frames.
                float fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 60;
                Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) * fps));
                break;
            case "key":
                var key = Key(arg);
                Input.Press(key);
                // The key is down for exactly one frame, then released.
                Engine.Frame();
                Input.Release(key);
                break;
            // Stays down across commands until a matching release.
            case "hold": Input.Press(Key(arg)); break;
            case "release": Input.Release(Key(arg)); break;
            case "mouse":
                // X and Y must be split by a single space; a double space gives an empty part,
                // which float.Parse rejects.
                var xy = arg.Split(' ').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
                if (xy.Length != 2) throw new FormatException("mouse takes X Y");
                Input.MoveMouse(xy[0], xy[1]);
                break;
            case "click":
                Input.Press(KeyCode.Mouse0);
                Engine.Frame();
                Input.Release(KeyCode.Mouse0);
                break;
            case "button":
                var button = Ui<Button>(arg);
                Engine.Frame(() => button.onClick.Invoke());
                break;
            case "enter":
            case "exit":
                var target = Ui<Component>(arg).gameObject;
                var data = new PointerEventData(EventSystem.current);
                Engine.Frame(() =>
                {
                    foreach (var c in target.GetComponents<Component>())
                    {
                        if (words[0] == "enter" && c is IPointerEnterHandler) ((IPointerEnterHandler)c).OnPointerEnter(data);
                        if (words[0] == "exit" && c is IPointerExitHandler) ((IPointerExitHandler)c).OnPointerExit(data);
                    }
                });
                break;
            case "choose":
                // N is after the last space, so NAME may itself hold spaces.
                int cut = arg.LastIndexOf(' ');
                if (cut < 0) throw new FormatException("choose takes NAME N");
                float n = float.Parse(arg.Substring(cut + 1), CultureInfo.InvariantCulture);
                var chosen = Ui<Selectable>(arg.Substring(0, cut));
                // A dropdown index is N cut toward zero: 2.7 selects entry 2.
                if (chosen is TMP_Dropdown) Engine.Frame(() => ((TMP_Dropdown)chosen).value = (int)n);
                else if (chosen is Slider) Engine.Frame(() => ((Slider)chosen).value = n);
                else throw new ArgumentException(chosen.name + " is neither a dropdown nor a slider");
                break;
            case "show":
                if (arg == "") Show.Screen();
                else Show.Object(Named(arg));
                break;
            case "load":
                if (!LicenceAccepted()) throw new InvalidOperationException("the licence has not been accepted");
                Engine.LoadNow(arg);
                Engine.Frame();
                break;
            default: throw new FormatException("unknown command: " + line);
        }
    }

    static void Frames(int n)
    {
        // Stops early once a script asks to quit.
        for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
    }

    static KeyCode Key(string name)
    {
        KeyCode key;
        // Case matters, and Enum.TryParse also takes a numeric string as a key value.
        if (!Enum.TryParse(name, false, out key)) throw new FormatException("no key named " + name);
        return key;
    }

    // As LicenceAcseptManager reads it: the first line of the acceptance file is "OK".
    static bool LicenceAccepted()
    {
        var path = Application.streamingAssetsPath + "/LicenceAccept.txt";
        return File.Exists(path) && File.ReadLines(path).FirstOrDefault() == "OK";
    }

    /// <summary>An active object by name; "NAME:i" takes the i-th of that name.</summary>
    internal static GameObject Named(string name)
    {
        int index = 0;
        int colon = name.LastIndexOf(':');
        // Only a whole number after the last colon is an index: "Cube:2" is the third active Cube,
        // while "a:b" is looked up as given. A failed parse leaves index at 0, and a negative
        // index finds nothing.
        if (colon > 0 && int.TryParse(name.Substring(colon + 1), out index)) name = name.Substring(0, colon);
        var found = Engine.LiveObjects().Where(g => g.name == name && g.activeInHierarchy).ElementAtOrDefault(index);
        if (found == null) throw new ArgumentException("no active object named " + name);
        return found;
    }

    // The event system reaches a UI object only when it is on screen and no enabled canvas of a
    // higher sortingOrder covers it.
    static T Ui<T>(string name) where T : Component
    {
        var go = Named(name);
        var c = go.GetComponent<T>();
        if (c == null) throw new ArgumentException(name + " has no " + typeof(T).Name);
        // Checked in this order, so the first reason that blocks the object is the one reported.
        if (EventSystem.current == null) throw new InvalidOperationException("there is no EventSystem");
        if (!Show.Visible(go)) throw new InvalidOperationException(name + " is not on screen");
        var cover = Show.CoveredBy(go);
        if (cover != null) throw new InvalidOperationException(name + " is covered by " + cover.name);
        return c;
    }
}
