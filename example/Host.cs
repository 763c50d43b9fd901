// The host: runs the engine stand-in's frame loop and plays a player's commands, one a line, each
// echoed with what it changed on screen.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Command numbers parse the same way whatever the machine's locale, so "0.5" always reads as
    /// one half.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // Settings from the environment: FPS (frame rate), SEED (random seed), ONLINE (serve the remote
    // settings, CONFIG_FILE or stubs/web's config.json, and point the config URLs at them through
    // CONFIG_HOST); PREFS_FILE, AD_FAIL, PERMISSION_DENY and PERMISSION_GRANTED are read where they
    // act.
    public static void Start()
    {
        // This runs before scenes are registered and loaded, so anything those scenes read from
        // CONFIG_HOST sees the served address.
        if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ONLINE")))
            Environment.SetEnvironmentVariable("CONFIG_HOST", ConfigServer.Start(Environment.GetEnvironmentVariable("CONFIG_FILE") ?? Path.Combine(AppContext.BaseDirectory, "config.json")));
        // Only a positive integer applies: FPS=30 gives frames of 1/30 s. Anything else leaves
        // frameLength as it was.
        if (int.TryParse(Environment.GetEnvironmentVariable("FPS"), out int fps) && fps > 0) EngineHost.frameLength = 1f / fps;
        if (int.TryParse(Environment.GetEnvironmentVariable("SEED"), out int seed)) UnityEngine.Random.InitState(seed);
        // One frame is stepped before any command is read, so the first command acts on scene 0
        // after that frame.
        Scenes.Register();
        EngineHost.LoadScene(0);
        EngineHost.Step();
    }

    public static void Main()
    {
        Start();
        string line;
        // Stops when the engine quits, input ends or a quit line arrives, whichever comes first.
        while (!Application.isQuitting && (line = Console.ReadLine()) != null)
        {
            if (line.Trim() == "quit") break;
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>
    /// Builds a root-first path: lv under MainUI under Canvas gives "Canvas/MainUI/lv".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

    static IEnumerable<GameObject> Live() => EngineHost.Objects();

    // The first active object whose name, or path ending, is NAME and that has a T.
    public static T Find<T>(string name) where T : Component
    {
        // NAME may be a bare name or a path ending such as "coin/price", which picks one of
        // several objects that share a name. Among matches, the first in EngineHost.Objects order
        // that carries a T wins.
        var hit = Live().Where(g => g.activeInHierarchy && (g.name == name || PathOf(g.transform).EndsWith("/" + name)))
            .Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
        return hit ?? throw new ArgumentException("no active " + typeof(T).Name + " named " + name);
    }

    // An active overlay drawn after the control or one of its parents stops the tap.
    static bool Covered(Transform t) => t.parent != null
        && (t.parent.Cast<Transform>().SkipWhile(c => c != t).Any(c => c.gameObject.activeSelf && c.GetComponent<Overlay>() != null) || Covered(t.parent));

    // Every active text and label on screen, with its path.
    public static Dictionary<string, string> Screen()
    {
        var shown = new Dictionary<string, string>();
        // Texts come first, then text meshes, then GUI labels by index. A later entry with the
        // same path replaces the earlier one.
        foreach (var t in Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.enabled && !string.IsNullOrEmpty(t.text)))
            shown[PathOf(t.transform)] = t.text;
        foreach (var t in Live().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<TextMesh>()).Where(t => t != null && !string.IsNullOrEmpty(t.text)))
            shown[PathOf(t.transform)] = t.text;
        for (int i = 0; i < GUI.labels.Count; i++) shown["label " + i] = GUI.labels[i];
        return shown;
    }

    public static string Do(string line)
    {
        // Splits into at most three words and the third keeps its spaces, so drag receives "dx dy"
        // whole.
        string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return "";
        var before = Screen();
        string did;
        // Bad names, bad numbers or missing arguments answer "? message" and step no frame.
        try { did = Act(w); }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException) { return "? " + e.Message; }
        // As in the engine, an exception in a handler is logged and play goes on.
        catch (Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message); did = line.Trim() + " (failed)"; }
        // show only lists the screen: no frame passes and no diff is printed.
        if (w[0] == "show") return did;
        // wait already ran its own frames, so only the other commands add one.
        if (w[0] != "wait") EngineHost.Step();
        var after = Screen();
        var lines = new List<string> { "> " + did };
        // Lines marked + are texts that are new or changed since the snapshot taken before the
        // command. Lines marked - are texts gone from the screen.
        foreach (var p in after) if (!before.TryGetValue(p.Key, out var old) || old != p.Value) lines.Add("  + " + p.Key + ": " + p.Value);
        foreach (var p in before) if (!after.ContainsKey(p.Key)) lines.Add("  - " + p.Key);
        return string.Join("\n", lines);
    }

    static string Act(string[] w)
    {
        // Every command but show needs a NAME; show takes none.
        string name = w.Length > 1 ? w[1] : w[0] == "show" ? "" : throw new ArgumentException("usage: " + w[0] + " NAME ...");
        string arg = w.Length > 2 ? w[2] : "";
        float F(string s) => float.Parse(s, Inv);
        switch (w[0])
        {
            case "wait":
                EngineHost.Run(F(name));
                return "waited " + name + " s";
            case "show":
                return string.Join("\n", Screen().Select(p => p.Key + ": " + p.Value));
            case "click":
                var b = Find<Button>(name);
                if (!b.interactable || !b.enabled) throw new ArgumentException(name + " is not interactable");
                if (Covered(b.transform)) throw new ArgumentException(name + " is under an overlay");
                // The button is selected before its listeners run, so a handler shared by many
                // buttons can see which one was clicked.
                EventSystem.current.currentSelectedGameObject = b.gameObject;
                b.onClick.Invoke();
                return "clicked " + name;
            case "type":
                Find<Text>(name).text = arg;
                return "typed " + arg + " into " + name;
            case "slide":
                var s = Find<Selectable>(name);
                if (s is Slider sl) sl.value = F(arg); else ((Scrollbar)s).value = F(arg);
                return "slid " + name + " to " + arg;
            case "toggle":
                var t = Find<Toggle>(name);
                EventSystem.current.currentSelectedGameObject = t.gameObject;
                t.isOn = !t.isOn;
                return "toggled " + name + (t.isOn ? " on" : " off");
            case "select":
                Find<Dropdown>(name).value = int.Parse(arg);
                return "selected " + arg + " in " + name;
            case "press":
                var pressed = Find<Transform>(name);
                EventSystem.current.currentSelectedGameObject = pressed.gameObject;
                // Only pointer-down handlers run; the press lasts until a release command.
                foreach (var h in pressed.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData { position = Input.mousePosition });
                return "pressed " + name;
            case "release":
                foreach (var h in Find<Transform>(name).GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData { position = Input.mousePosition });
                return "released " + name;
            case "drag":
                string[] d = arg.Split(' ');
                // ARG is "dx dy", spread over ten steps of one frame each. For example, "100 0"
                // moves the pointer 10 right per step, so eleven frames pass counting the one Do
                // adds.
                Vector3 delta = new Vector3(F(d[0]), F(d[1]), 0);
                var go = Find<Transform>(name);
                // The pointer starts at the object's own position, so the drag begins on it.
                Input.mousePosition = go.position;
                foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(new PointerEventData { position = Input.mousePosition });
                for (int i = 1; i <= 10; i++)
                {
                    Input.mousePosition += delta / 10;
                    foreach (var h in go.GetComponents<IDragHandler>()) h.OnDrag(new PointerEventData { position = Input.mousePosition });
                    EngineHost.Step();
                }
                foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(new PointerEventData { position = Input.mousePosition });
                return "dragged " + name + " by " + arg;
            case "goto":
                var target = Find<Transform>(name);
                // Moves only the bus transform, to the named object's world position.
                Scenes.Bus().position = target.position;
                return "the bus is at " + name;
        }
        throw new ArgumentException("unknown command " + w[0]);
    }
}

// A full-screen overlay (a locked city's mask): on a screen it stops taps on what lies beneath it.
public class Overlay : MonoBehaviour { }
