/*
 * The user's hands and eyes: one command a line (see Usage). Commands that act run two frames after:
 * the one the click or key press happens in, and the next, where what it set off (a scene's Start, an
 * answer from the Photon stand-in) follows. wait and hold run frames for that long.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Photon.Pun;

/// <summary>
/// Parses one text command a line and drives the running game with it: Execute splits the line on
/// whitespace, Run dispatches on the first word, and each handler acts on scene objects found by
/// name or type, writing results or errors to the writer given at construction. Commands that
/// change the game fall through to a two-frame run at the end of Run, while hold and wait advance
/// the engine themselves and show and look only read. Bad arguments and unmatched forms print the
/// usage text, and any other exception prints as one error line, so a failing command does not end
/// the loop that feeds Execute.
/// </summary>
public class Commands
{
    /// <summary>
    /// Printed both when no case of Run matches and when an argument fails to parse.
    /// </summary>
    const string Usage = "usage: click TYPE.METHOD [ARG] | type NAME TEXT | toggle NAME | key KEY | hold KEY SECONDS | wait SECONDS"
        + " | show | look NAME | scene NAME | remote room NAME [hidden] | remote join NICK | remote avatar 0|1 | remote leave"
        + " | remote level NAME | remote rpc OBJECT METHOD [ARGS]";
    /// <summary>
    /// Number parsing uses the invariant culture, so "0.5" reads the same whatever the machine's
    /// locale.
    /// </summary>
    static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    readonly TextWriter output;

    public Commands(TextWriter output) { this.output = output; }

    public void Execute(string line)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so "  type Name
        // Hello   world" gives four words.
        var w = (line ?? "").Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with "#" are skipped, which lets command
        // files carry comments.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        try
        {
            if (!Run(w)) output.WriteLine(Usage);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
        {
            output.WriteLine(Usage);
        }
        catch (Exception e)
        {
            // Anything else, including exceptions from engine calls, is reported on one line and
            // the caller goes on with the next command.
            output.WriteLine("error: " + e.Message);
        }
    }

    bool Run(string[] w)
    {
        // rest rejoins the words after the command (after the name too, for type) with single
        // spaces, so "type Name Hello   world" sets "Hello world".
        string rest = string.Join(" ", w.Skip(w[0] == "type" ? 2 : 1));
        switch (w[0])
        {
            // Everything after TYPE.METHOD, rejoined, is the single argument; with nothing there
            // Click gets null.
            case "click" when w.Length >= 2: Click(w[1], w.Length > 2 ? string.Join(" ", w.Skip(2)) : null); break;
            case "type" when w.Length >= 3: SetText(w[1], rest); break;
            case "toggle" when w.Length >= 2: Toggle(rest); break;
            case "key" when w.Length == 2: Engine.Press(Key(w[1])); break;
            // hold and wait return at once because they already advance the engine for their own
            // length, so the two-frame run below is skipped; show and look only read and skip it
            // too.
            case "hold" when w.Length == 3: Engine.Hold(Key(w[1]), Seconds(w[2])); return true;
            case "wait" when w.Length == 2: Engine.RunSeconds(Seconds(w[1])); return true;
            case "show" when w.Length == 1: Show(); return true;
            case "look" when w.Length >= 2: Look(rest); return true;
            case "scene" when w.Length == 2: SceneManager.LoadScene(w[1]); break;
            // Remote is called inside the guard and acts there; when it rejects the sub-command
            // the case fails and default leads to the usage text.
            case "remote" when w.Length >= 2 && Remote(w): break;
            default: return false;
        }
        // Two frames: the one the action lands in and the next, where what it started takes
        // effect.
        Engine.RunFrames(2);
        return true;
    }

    static KeyCode Key(string name) => Input.Parse(name);

    static float Seconds(string s)
    {
        float f = float.Parse(s, Invariant);
        // Negative values and NaN (which fails any comparison) throw, and Execute turns that into
        // the usage text.
        return f >= 0 ? f : throw new FormatException();
    }

    /// <summary>The other player, through the Photon stand-in's other side.</summary>
    bool Remote(string[] w)
    {
        switch (w[1])
        {
            // Because && binds tighter than ||, the four-word form needs "hidden" last; the second
            // argument is true only for the three-word form.
            case "room" when w.Length == 3 || w.Length == 4 && w[3] == "hidden": PhotonRemote.CreateRoom(w[2], w.Length == 3); return true;
            case "join" when w.Length == 3: PhotonRemote.Join(w[2]); return true;
            case "avatar" when w.Length == 3 && (w[2] == "0" || w[2] == "1"): PhotonRemote.SetProperty("playerAvatar", int.Parse(w[2])); return true;
            case "leave" when w.Length == 2: PhotonRemote.Leave(); return true;
            case "level" when w.Length == 3: PhotonRemote.LoadLevel(w[2]); return true;
            // Each argument after the method name is typed by Value: "remote rpc Player Hit 3
            // true" passes the int 3 and the bool true.
            case "rpc" when w.Length >= 4: PhotonRemote.Rpc(Find(w[2]), w[3], w.Skip(4).Select(Value).ToArray()); return true;
        }
        return false;
    }

    /// <summary>An RPC argument: int, else float, else bool, else x,y,z as a Vector3, else the string.</summary>
    static object Value(string s)
    {
        // Order matters: "3" becomes an int, never a float, and "3.5" fails the int parse and
        // becomes a float.
        if (int.TryParse(s, NumberStyles.Integer, Invariant, out var i)) return i;
        if (float.TryParse(s, NumberStyles.Float, Invariant, out var f)) return f;
        if (bool.TryParse(s, out var b)) return b;
        // NumberStyles.Float allows no commas, so "0,1.5,-2" fails both number parses above and
        // becomes Vector3(0, 1.5, -2) here; any other count of parts stays a string.
        var v = s.Split(',');
        var n = new float[3];
        // TryParse writes each part straight into n[k]; All stops at the first part that fails and
        // the half-filled array is dropped.
        if (v.Length == 3 && v.Select((x, k) => float.TryParse(x, NumberStyles.Float, Invariant, out n[k])).All(ok => ok))
            return new Vector3(n[0], n[1], n[2]);
        return s;
    }

    /// <summary>The active object of that name, else a hidden one in the scene.</summary>
    public static GameObject Find(string name) => GameObject.Find(name) ?? Engine.FindAny(name);

    /// <summary>
    /// Any parameter type that is neither string nor primitive makes a click argument name a
    /// GameObject rather than a value.
    /// </summary>
    static bool Simple(Type t) => t == typeof(string) || t.IsPrimitive;

    /// <summary>
    /// A button press: the public method on the first active, enabled component of that type. An
    /// argument goes to a string (or number) parameter; for a method whose one parameter is of
    /// another kind (OnPointerClick), it names the GameObject to click and the method gets null.
    /// </summary>
    void Click(string target, string arg)
    {
        // The last dot separates type from method, so "A.B.Script.Method" keeps "A.B.Script" as
        // the type; no dot, or one at either end, is a format error.
        int dot = target.LastIndexOf('.');
        if (dot <= 0 || dot == target.Length - 1) throw new FormatException();
        string typeName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        // Only Component types in the assemblies holding PlayerMove and PhotonNetwork are
        // searched; the first match in assembly order wins.
        var type = new[] { typeof(PlayerMove).Assembly, typeof(PhotonNetwork).Assembly }.SelectMany(a => a.GetTypes())
            .FirstOrDefault(t => typeof(Component).IsAssignableFrom(t)
                && (t.FullName == typeName || t.Name == typeName && (t.Namespace == null || t.Namespace == "Photon.Chat.Demo")));
        if (type == null)
        {
            output.WriteLine("error: no script type " + typeName);
            return;
        }
        var methods = type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == methodName).ToList();
        // With an argument the first one-parameter overload is taken whatever its parameter type;
        // without one, a parameterless overload is preferred over the fallback.
        var method = methods.FirstOrDefault(m => m.GetParameters().Length == (arg == null ? 0 : 1))
            ?? (arg == null ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && !Simple(m.GetParameters()[0].ParameterType)) : null);
        if (method == null)
        {
            output.WriteLine("error: " + typeName + " has no public method " + methodName + (arg == null ? " without arguments" : " with one argument"));
            return;
        }
        var parameter = method.GetParameters().FirstOrDefault();
        // Example: "click Foo.OnPointerClick StartButton" finds a non-simple parameter, so byName
        // is true and StartButton names the object to search.
        bool byName = arg != null && !Simple(parameter.ParameterType);
        // Objects are tried in Engine.SceneObjects order; components that are not Behaviours have
        // no enabled flag and always qualify.
        var component = Engine.SceneObjects.Where(g => g.activeInHierarchy && (!byName || g.name == arg))
            .Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null && (!(c is Behaviour b) || b.enabled));
        if (component == null)
        {
            output.WriteLine("error: no active " + typeName + (byName ? " on " + arg : ""));
            return;
        }
        // A parameterless method gets a null array; otherwise one slot holds null (by name, or no
        // argument) or the text converted to the parameter type, e.g. "3" to 3.
        var args = parameter == null ? null : new[] { byName || arg == null ? null : Convert.ChangeType(arg, parameter.ParameterType, Invariant) };
        try
        {
            // Exceptions thrown inside the method come wrapped and are reported with their own
            // type; exceptions from Invoke itself go up to Execute.
            method.Invoke(component, args);
        }
        catch (TargetInvocationException e)
        {
            output.WriteLine("error: " + e.InnerException.GetType().Name + ": " + e.InnerException.Message + " (in " + target + ")");
        }
    }

    void SetText(string name, string text)
    {
        var g = Find(name);
        // When an object has both, only the InputField is written.
        var input = g == null ? null : g.GetComponent<InputField>();
        var label = g == null ? null : g.GetComponent<Text>();
        if (input != null) input.text = text;
        else if (label != null) label.text = text;
        else output.WriteLine("error: no InputField or Text named " + name);
    }

    void Toggle(string name)
    {
        var g = Find(name);
        var toggle = g == null ? null : g.GetComponent<Toggle>();
        if (toggle != null) toggle.isOn = !toggle.isOn;
        else output.WriteLine("error: no Toggle named " + name);
    }

    /// <summary>The scene's name, then each enabled Text on an active object.</summary>
    void Show()
    {
        output.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var g in Engine.SceneObjects.Where(g => g.activeInHierarchy))
            foreach (var t in g.GetComponents<Text>().Where(t => t.enabled))
                output.WriteLine(g.name + ": " + t.text.Replace("\n", "\\n"));
    }

    /// <summary>An object's state: active, position, material, behaviours, particles, audio, children.</summary>
    void Look(string name)
    {
        var g = Find(name);
        if (g == null)
        {
            output.WriteLine("error: no object named " + name);
            return;
        }
        var parts = new List<string> { name + ": " + (g.activeInHierarchy ? "active" : "inactive"), "at " + g.transform.position };
        var renderer = g.GetComponent<Renderer>();
        if (renderer != null)
            parts.Add("material " + (renderer.material == null ? "none" : renderer.material.name) + (renderer.enabled ? "" : " (renderer off)"));
        var behaviours = g.GetComponents<Behaviour>();
        parts.Add("behaviours: " + string.Join(" ", behaviours.Where(b => b.enabled).Select(b => b.GetType().Name)));
        if (behaviours.Any(b => !b.enabled)) parts.Add("off: " + string.Join(" ", behaviours.Where(b => !b.enabled).Select(b => b.GetType().Name)));
        var toggle = g.GetComponent<Toggle>();
        if (toggle != null) parts.Add("toggle " + (toggle.isOn ? "on" : "off"));
        var particles = g.GetComponent<ParticleSystem>();
        if (particles != null) parts.Add("particles " + (particles.isPlaying ? "playing" : "stopped"));
        var audio = g.GetComponent<AudioSource>();
        // Volume shows at most two decimals: 0.5 as "0.5", 1 as "1", 0.333 as "0.33".
        if (audio != null) parts.Add("audio " + (audio.isPlaying ? "playing" : "stopped") + ", volume " + audio.volume.ToString("0.##", Invariant));
        // Enumerating a Transform yields only its direct children, so grandchildren are not
        // listed.
        if (g.transform.childCount > 0) parts.Add("children: " + string.Join(" ", g.transform.Cast<Transform>().Select(t => t.name)));
        output.WriteLine(string.Join("; ", parts));
    }
}
