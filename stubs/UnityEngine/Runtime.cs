/*
 * Plain stand-in for the rest of the Unity engine that the scripts call, written for this project:
 * time, input fed by the host, camera, animator with host-made animation events, particles,
 * renderers, materials, audio, cursor, screen, scenes, UI components and attributes. Nothing is
 * drawn or heard; each keeps the state the scripts and the host read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Scaled: zero while timeScale is 0.</summary>
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, LeftShift
    }

    /// <summary>Keys come from the host (Engine.Press and Engine.Hold), one frame at a time.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
        public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
        public static bool anyKey => Engine.held.Count > 0;
        public static bool GetButtonDown(string button) => button == "Jump" && GetKeyDown(KeyCode.Space);

        /// <summary>"Horizontal" from A/D and the side arrows, "Vertical" from S/W and the up and down arrows.</summary>
        public static float GetAxis(string axis)
        {
            bool h = axis == "Horizontal";
            float plus = GetKey(h ? KeyCode.D : KeyCode.W) || GetKey(h ? KeyCode.RightArrow : KeyCode.UpArrow) ? 1 : 0;
            float minus = GetKey(h ? KeyCode.A : KeyCode.S) || GetKey(h ? KeyCode.LeftArrow : KeyCode.DownArrow) ? 1 : 0;
            return plus - minus;
        }

        /// <summary>Unity's key names: "e", "1", "space", "escape".</summary>
        public static KeyCode Parse(string name) =>
            name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
    }

    public class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera" && !c.gameObject.dying);
    }

    public class Animator : Behaviour
    {
        sealed class AnimationEvent { public string parameter, method; public float interval; }
        List<AnimationEvent> events = new List<AnimationEvent>();
        float[] elapsed = new float[0];
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<string> triggers = new List<string>();

        /// <summary>Host side: while the bool parameter is true, method is sent every interval seconds;
        /// for a trigger, once each time it is set.</summary>
        public void AddEvent(string parameter, string method, float interval)
        {
            events.Add(new AnimationEvent { parameter = parameter, method = method, interval = interval });
            elapsed = new float[events.Count];
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name) h = (h ^ c) * 16777619;
                return h;
            }
        }

        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetFloat(int id, float value) => parameters["#" + id] = value;
        public void SetTrigger(string name) => triggers.Add(name);

        /// <summary>Animation events reach the enabled scripts of the animator's object.</summary>
        internal void Tick()
        {
            if (!enabled) return;
            var fired = new List<string>();
            for (int i = 0; i < events.Count; i++)
            {
                var e = events[i];
                if (triggers.Contains(e.parameter)) fired.Add(e.method);
                else if (!GetBool(e.parameter)) elapsed[i] = 0;
                else if ((elapsed[i] += Time.deltaTime) >= e.interval - 1e-5f) { elapsed[i] -= e.interval; fired.Add(e.method); }
            }
            triggers.Clear();
            foreach (var m in fired)
                foreach (var b in gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) Engine.Send(b, m);
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        bool isEnabled = true;
        Material[] mats = new Material[0];
        public bool enabled { get => isEnabled; set => isEnabled = value; }
        public Material[] sharedMaterials { get => (Material[])mats.Clone(); set => mats = (Material[])value.Clone(); }
        public Material material
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; }
        }
    }

    public class MeshRenderer : Renderer { }
    public class ParticleSystemRenderer : Renderer { }

    public class AudioSource : Behaviour
    {
        float playedAt = float.NegativeInfinity;
        public float volume = 1f;
        public bool loop;
        /// <summary>A sound counts as playing for one second of frames after Play, or for good when looping.</summary>
        public bool isPlaying => playedAt > float.NegativeInfinity && (loop || (Engine.frameCount - playedAt) * Engine.FrameStep < 1f);
        public void Play() => playedAt = Engine.frameCount;
    }

    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor { public static CursorLockMode lockState { get; set; } }

    public static class Shader
    {
        static readonly Dictionary<string, Vector4> globals = new Dictionary<string, Vector4>();
        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
        public static Vector4 GetGlobalVector(string name) => globals.TryGetValue(name, out var v) ? v : default;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
        /// <summary>Nothing is drawn, so only the fullscreen flag is kept.</summary>
        public static void SetResolution(int w, int h, bool fullscreen) => fullScreen = fullscreen;
    }

    public class Display
    {
        public static Display main { get; } = new Display();
        public int systemWidth => 1920;
        public int systemHeight => 1080;
    }

    public static class Application
    {
        /// <summary>Ends the host's run (Engine.QuitRequested).</summary>
        public static void Quit() => Engine.Quit();
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Output.WriteLine(message);
        public static void LogError(object message) => Engine.Output.WriteLine("Error: " + message);
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame with the builder the host registered for the name.</summary>
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour { public string text = ""; }
    public class InputField : Behaviour { public string text = ""; }
    public class Toggle : Behaviour { public bool isOn = true; }
    public class Image : Behaviour { public Color color = Color.white; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }
    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
