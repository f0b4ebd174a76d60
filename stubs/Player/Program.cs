// The host's part: a console player. It loads scene 0 of the build's scene list, runs frames, and reads typed commands
// (one a line, standing in for the screen and touch input); logs go to standard error, the commands' output to standard output.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        TextReader input = Console.In;
        int script = Array.IndexOf(args, "--script");
        if (script >= 0 && script + 1 < args.Length) input = File.OpenText(args[script + 1]);
        BuildScenes.Register();
        Engine.LoadSceneNow(0);
        Engine.Step();
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) continue;
            if (!Run(line)) break;
            Engine.Step();
            if (Application.QuitRequested) break;
        }
        Engine.Quit();
        return 0;
    }

    /// <summary>Runs one command; false for quit.</summary>
    public static bool Run(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (parts[0])
            {
                case "quit": return false;
                case "frames": Frames(int.Parse(arg)); break;
                case "wait": Frames((int)Math.Ceiling(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture) / Time.FrameSeconds)); break;
                case "show": if (arg.Length == 0) ShowHierarchy(); else ShowType(arg); break;
                case "click": Click(arg); break;
                case "type": TypeText(arg); break;
                case "drag": Drag(arg); break;
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
                case "scene": SceneManager.LoadScene(int.Parse(arg)); break;
                default: Console.WriteLine("unknown command: " + parts[0]); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
        }
        return true;
    }

    static void Frames(int n) { for (int i = 1; i < n; i++) Engine.Step(); }

    static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

    static void ShowHierarchy()
    {
        foreach (GameObject root in Engine.Roots) Show(root.transform);
    }

    static void Show(Transform t)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string comps = string.Join(", ", t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name));
        string state = string.Join(" ", t.GetComponents<Component>().Select(State).Where(s => s != null));
        Console.WriteLine(PathOf(t) + (comps.Length > 0 ? " [" + comps + "]" : "") + (state.Length > 0 ? " " + state : ""));
        foreach (Transform child in t) Show(child);
    }

    static string State(Component c)
    {
        switch (c)
        {
            case Text text: return "text=\"" + text.text + "\"";
            case InputField field: return "input=\"" + field.text + "\"";
            case Toggle toggle: return toggle.isOn ? "on" : "off";
            case Button button: return button.interactable ? "interactable" : "not-interactable";
            case Dropdown dropdown: return "option=" + dropdown.value + (dropdown.value < dropdown.options.Count ? " \"" + dropdown.options[dropdown.value].text + "\"" : "");
            case Slider slider: return "value=" + slider.value.ToString(System.Globalization.CultureInfo.InvariantCulture);
            case AudioSource audio: return (audio.isPlaying ? "playing" : "silent") + " volume=" + audio.volume.ToString(System.Globalization.CultureInfo.InvariantCulture);
            case Renderer r when r.isPartOfStaticBatch: return "static-batched";
            case Behaviour b when !b.enabled: return "disabled";
            default: return null;
        }
    }

    static string Describe(object value)
    {
        switch (value)
        {
            case null: return "null";
            case GameObject go: return go == null ? "null (destroyed)" : PathOf(go.transform) + (go.activeInHierarchy ? "" : " (inactive)") + Widget(go);
            case Component c: return c == null ? "null (destroyed)" : c.GetType().Name + " on " + PathOf(c.transform) + Widget(c.gameObject);
            case string s: return "\"" + s + "\"";
            case ICollection col: return value.GetType().Name + " (" + col.Count + ")";
            default:
                try { return value.ToString(); }
                catch (Exception e) { return value.GetType().Name + " (" + e.GetType().Name + ")"; }
        }
    }

    static string Widget(GameObject go)
    {
        string state = string.Join(" ", go.GetComponents<Component>().Select(State).Where(s => s != null));
        return state.Length > 0 ? " " + state : "";
    }

    static Component[] Live(string typeName)
    {
        return Engine.Roots.SelectMany(r => r.GetComponentsInChildren<Component>(false))
            .Where(c => c.GetType().Name == typeName || c.GetType().FullName == typeName).ToArray();
    }

    static void ShowType(string typeName)
    {
        Component[] found = Live(typeName);
        if (found.Length == 0) Console.WriteLine("no live " + typeName);
        foreach (Component c in found)
        {
            Console.WriteLine(c.GetType().Name + " on " + PathOf(c.transform) + ":" + (State(c) != null ? " " + State(c) : ""));
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.Name.Contains("<")) Console.WriteLine("  " + f.Name + " = " + Describe(f.GetValue(c)));
        }
    }

    /// <summary>A hierarchy path, or TYPE.field of a live component whose value is an object or widget.</summary>
    static GameObject Resolve(string target)
    {
        int dot = target.LastIndexOf('.');
        if (dot > 0 && !target.Contains("/"))
        {
            foreach (Component c in Live(target.Substring(0, dot)))
            {
                FieldInfo f = null;
                for (Type t = c.GetType(); t != null && f == null; t = t.BaseType)
                    f = t.GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                object value = f?.GetValue(c);
                if (value is GameObject go) return go;
                if (value is Component comp) return comp.gameObject;
            }
        }
        string[] names = target.Split('/');
        var found = Engine.Roots.Where(r => r.name == names[0]).SelectMany(r => Below(r.transform, names, 1)).Select(t => t.gameObject).ToList();
        return found.FirstOrDefault(go => go.activeInHierarchy) ?? found.FirstOrDefault(); // a shown object before a hidden one of the same path
    }

    /// <summary>Every object at the path's names from index i on below t (a hidden list template and its shown copy may share one).</summary>
    static IEnumerable<Transform> Below(Transform t, string[] names, int i)
    {
        if (i == names.Length) return new[] { t };
        return t.Cast<Transform>().Where(child => child.name == names[i]).SelectMany(child => Below(child, names, i + 1));
    }

    static void Click(string target)
    {
        GameObject go = Resolve(target);
        if (go == null) { Console.WriteLine("no target " + target); return; }
        if (!go.activeInHierarchy) { Console.WriteLine(target + " is not active"); return; }
        if (go.GetComponent<Collider>() != null) // a touch on a 3-D object: Unity's mouse messages
        {
            foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton" }) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            return;
        }
        var data = new PointerEventData(EventSystem.current) { pointerPress = go };
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerDownHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.pointerUpHandler);
        if (ExecuteEvents.ExecuteHierarchy(go, data, ExecuteEvents.pointerClickHandler) == null)
            Console.WriteLine(target + " has no click handler");
    }

    /// <summary>A swipe on a hierarchy path: the drag begins, moves the pointer by (DX, DY) in one step, and ends.</summary>
    static void Drag(string arg)
    {
        string[] parts = arg.Split(' ');
        GameObject go = Resolve(string.Join(" ", parts.Take(parts.Length - 2)));
        if (go == null || !go.activeInHierarchy) { Console.WriteLine("no active target " + arg); return; }
        var data = new PointerEventData(EventSystem.current) { pointerDrag = go,
            delta = new Vector2(float.Parse(parts[parts.Length - 2], System.Globalization.CultureInfo.InvariantCulture), float.Parse(parts[parts.Length - 1], System.Globalization.CultureInfo.InvariantCulture)) };
        ExecuteEvents.Execute(go, data, ExecuteEvents.initializePotentialDrag);
        ExecuteEvents.Execute(go, data, ExecuteEvents.beginDragHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.dragHandler);
        ExecuteEvents.Execute(go, data, ExecuteEvents.endDragHandler);
    }

    // The target is the shortest leading part naming an input field (paths may hold spaces); the rest is the text.
    static void TypeText(string arg)
    {
        string[] words = arg.Split(' ');
        for (int n = 1; n <= words.Length; n++)
        {
            InputField field = Resolve(string.Join(" ", words.Take(n)))?.GetComponent<InputField>();
            if (field != null) { field.TypeAndEndEdit(string.Join(" ", words.Skip(n))); return; }
        }
        Console.WriteLine("no input field " + words[0]);
    }
}
