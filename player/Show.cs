// What the screen shows, with no renderer: `show` lists the texts, images, canvases, sliders,
// dropdowns and cursor on screen; `show NAME` one object's place and its components' state.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Show
{
    /// <summary>
    /// Every report line goes through Debug.Log, so the listing ends up wherever the host sends the
    /// log.
    /// </summary>
    static void Line(string s) { Debug.Log(s); }

    internal static void Screen()
    {
        Line("scene " + SceneManager.GetActiveScene().name);
        // LiveObjects keeps creation order, so the listing follows the order in which objects were
        // made, not draw order.
        foreach (var go in Engine.LiveObjects().Where(g => g.activeInHierarchy))
        {
            var canvas = go.GetComponent<Canvas>();
            // A canvas gets its line even when hidden, so a hidden canvas still appears once,
            // while the next line skips the components of any hidden object.
            if (canvas != null) Line("canvas " + go.name + " (order " + canvas.sortingOrder + "): " + (Visible(go) ? "shown" : "hidden"));
            if (!Visible(go)) continue;
            foreach (var c in go.GetComponents<Component>())
            {
                // Text and TMP_Text give the same kind of line, so the listing does not say which
                // of the two components holds the text.
                if (c is Text) Line("text " + go.name + ": \"" + ((Text)c).text + "\"");
                if (c is TMP_Text) Line("text " + go.name + ": \"" + ((TMP_Text)c).text + "\"");
                // A disabled Image is left out, but texts, sliders and dropdowns are listed
                // whether their components are enabled or not.
                if (c is Image && ((Image)c).enabled)
                    Line("image " + go.name + ": " + (((Image)c).sprite == null ? "no sprite" : "sprite " + ((Image)c).sprite.name) + ", colour " + ((Image)c).color);
                if (c is Slider) Line("slider " + go.name + ": " + Value(((Slider)c).value));
                if (c is TMP_Dropdown)
                {
                    var d = (TMP_Dropdown)c;
                    // The value is the index of the chosen option: 1 with options [Low, High]
                    // means High is chosen.
                    Line("dropdown " + go.name + ": " + d.value + " of [" + string.Join(", ", d.options.Select(o => o.text)) + "]");
                }
            }
        }
        // The cursor line always comes last, after every object.
        Line("cursor " + (Cursor.visible ? "visible" : "hidden") + (Cursor.image == null ? "" : ", image " + Cursor.image.name));
    }

    internal static void Object(GameObject go)
    {
        var t = go.transform;
        Line(go.name + " (tag " + go.tag + ", layer " + go.layer + ")");
        Line("  position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale);
        // A UI object's position is taken as screen pixels and printed with its rect size. Any
        // other object is projected through the main camera, and with no main camera it gets no
        // screen line.
        if (t is RectTransform) Line("  on screen " + (Vector2)t.position + " size " + ((RectTransform)t).sizeDelta);
        else if (Camera.main != null) Line("  on screen " + (Vector2)Camera.main.WorldToScreenPoint(t.position));
        // Transform is skipped because the position line already shows its values.
        foreach (var c in go.GetComponents<Component>().Where(c => !(c is Transform)))
            Line("  " + c.GetType().Name + ": " + State(c));
    }

    /// <summary>
    /// Builds comma-joined name=value pairs. The walk runs from the component's own class up to
    /// Behaviour or Component and stops there, so fields declared in those bases are never listed,
    /// and enabled is added by hand instead.
    /// </summary>
    static string State(Component c)
    {
        var parts = new System.Collections.Generic.List<string>();
        // For components whose type sits in Engine's assembly, every field and every public
        // property is listed. For components from other assemblies, only fields not marked
        // NonSerialized are listed, and no properties.
        bool engine = c.GetType().Assembly == typeof(Engine).Assembly;
        if (c is Behaviour) parts.Add("enabled=" + ((Behaviour)c).enabled);
        for (var type = c.GetType(); type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
        {
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsNotSerialized || engine) parts.Add(f.Name + "=" + Format(f.GetValue(c)));
            if (!engine) continue;
            // Indexers are skipped because GetValue is called with no index. Write-only properties
            // are skipped because they have no getter.
            foreach (var p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                if (p.GetIndexParameters().Length == 0 && p.CanRead) parts.Add(p.Name + "=" + Format(p.GetValue(c)));
        }
        return string.Join(", ", parts);
    }

    static string Format(object v)
    {
        if (v == null || v is UnityEngine.Object && (UnityEngine.Object)v == null) return "null";
        // A referenced object prints by its name only, so the output never recurses into other
        // objects.
        if (v is UnityEngine.Object) return ((UnityEngine.Object)v).name;
        if (v is string) return "\"" + v + "\"";
        if (v is float) return Value((float)v);
        // Items are formatted recursively, space-separated, with at most eight shown: a list of 0
        // to 9 prints "[0 1 2 3 4 5 6 7 ...]".
        if (v is IList) return "[" + string.Join(" ", ((IList)v).Cast<object>().Take(8).Select(Format)) + (((IList)v).Count > 8 ? " ..." : "") + "]";
        // This test comes after the string and IList tests, since both are IEnumerable. Delegates,
        // events and other sequences print only their type name.
        if (v is Delegate || v is UnityEngine.Events.UnityEventBase || v is IEnumerable) return v.GetType().Name;
        return Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Up to three decimals with trailing zeros dropped: 0.5f gives "0.5", 1.23456f gives "1.235",
    /// and 2f gives "2".
    /// </summary>
    static string Value(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }

    /// <summary>On screen: active, and every canvas above it enabled.</summary>
    internal static bool Visible(GameObject go)
    {
        if (!go.activeInHierarchy) return false;
        // The walk starts at the object itself, so a disabled canvas on the object hides it too.
        for (var t = go.transform; t != null; t = t.parent)
        {
            var canvas = t.GetComponent<Canvas>();
            if (canvas != null && !canvas.enabled) return false;
        }
        return true;
    }

    static Canvas RootCanvas(GameObject go)
    {
        Canvas found = null;
        // found is overwritten at every canvas on the way up, so the result is the outermost
        // canvas, not the nearest one, and null when no ancestor has a canvas.
        for (var t = go.transform; t != null; t = t.parent) found = t.GetComponent<Canvas>() ?? found;
        return found;
    }

    /// <summary>The canvas whose graphic lies over this UI object's centre with a higher sortingOrder.</summary>
    internal static GameObject CoveredBy(GameObject go)
    {
        var rect = go.transform as RectTransform;
        var own = RootCanvas(go);
        // Non-UI objects and objects under no canvas are never reported as covered.
        if (rect == null || own == null) return null;
        var centre = (Vector2)rect.position;
        // The first match in creation order is returned, even when a later one has a higher
        // sortingOrder.
        foreach (var g in Engine.LiveObjects().Where(Visible))
        {
            var graphic = g.GetComponent<Graphic>();
            var r = g.transform as RectTransform;
            var canvas = RootCanvas(g);
            // Only enabled graphics with raycastTarget on can cover, so decorative graphics with
            // raycasts off never count.
            if (graphic == null || !graphic.enabled || !graphic.raycastTarget || r == null || canvas == null) continue;
            // Root canvases are compared, and an equal sortingOrder does not count as covering.
            // The result is the covering canvas's object, not the graphic's.
            if (canvas.sortingOrder > own.sortingOrder && r.ScreenRect().Contains(centre)) return canvas.gameObject;
        }
        return null;
    }
}
