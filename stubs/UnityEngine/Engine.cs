// Stand-in for the Unity engine: the frame loop, scenes, input, GUI and application calls, with
// only the members that the scripts in src/ call. Engine is the one class that the host and the
// tests call in Unity's place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Engine
    {
        public class Control
        {
            public string Kind;
            public string Text;
            public bool On;
        }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static int pendingLevel = -1;
        private static readonly List<Object> doomed = new List<Object>();
        private static string click;

        /// <summary>The host's builder for each level index.</summary>
        public static readonly Dictionary<int, Action> Levels = new Dictionary<int, Action>();
        public static int Level { get; private set; } = -1;
        /// <summary>The controls drawn in the last OnGUI pass, in drawing order.</summary>
        public static readonly List<Control> Controls = new List<Control>();
        public static readonly List<string> Opened = new List<string>();
        public static bool HasQuit;

        public static IEnumerable<GameObject> Roots => scene.Where(o => o.transform.parent is null);

        /// <summary>Empties the scene, the levels, the resources and the input.</summary>
        public static void Reset()
        {
            ClearScene();
            Levels.Clear();
            resources.Clear();
            axes.Clear();
            touches.Clear();
            doomed.Clear();
            Controls.Clear();
            Opened.Clear();
            HasQuit = false;
            pendingLevel = -1;
            click = null;
            Level = -1;
        }

        private static void ClearScene()
        {
            scene.ToList().ForEach(Kill);
            Physics.Reset();
        }

        /// <summary>Takes the object and its children out of the scene: it never runs and Find doesn't see it.</summary>
        public static GameObject MakeAsset(GameObject obj)
        {
            scene.Remove(obj);
            foreach (Transform child in obj.transform.children)
            {
                MakeAsset(child.gameObject);
            }
            return obj;
        }

        public static void AddResource(string name, Object asset) => resources[name] = asset;

        /// <summary>Destroys the running scene's objects and builds the level's scene.</summary>
        public static void LoadLevel(int level)
        {
            ClearScene();
            Level = level;
            Levels[level]();
        }

        /// <summary>Queues a click for the next OnGUI pass; false, and none queued, when the last pass drew no such control.</summary>
        public static bool Click(string text)
        {
            bool drawn = Controls.Any(c => c.Kind != "texture" && c.Text.StartsWith(text, StringComparison.Ordinal));
            click = drawn ? text : null;
            return drawn;
        }

        public static void SetAxis(string name, float value) => axes[name] = value;

        /// <summary>That finger down or moved at pixel (x, y), origin at the bottom left.</summary>
        public static void SetTouch(int fingerId, float x, float y)
        {
            Touch touch = new Touch { fingerId = fingerId, position = new Vector2(x, y) };
            int i = touches.FindIndex(t => t.fingerId == fingerId);
            if (i < 0)
            {
                touches.Add(touch);
            }
            else
            {
                touches[i] = touch;
            }
        }

        public static void Release(int fingerId) => touches.RemoveAll(t => t.fingerId == fingerId);

        /// <summary>
        /// One fixed step: Start where due, FixedUpdate, physics, Update, one OnGUI pass, then the
        /// destroys and a level load.
        /// </summary>
        public static void RunFrame()
        {
            StartPending();
            // Exactly one FixedUpdate runs per frame, where Unity may run none or several.
            Phase("FixedUpdate");
            Physics.Step(Live());
            StartPending();
            Phase("Update");
            Controls.Clear();
            Phase("OnGUI");
            click = null;
            doomed.ForEach(Kill);
            doomed.Clear();
            if (pendingLevel >= 0)
            {
                int level = pendingLevel;
                pendingLevel = -1;
                LoadLevel(level);
            }
        }

        private static List<GameObject> Live() => scene.Where(o => o.active).ToList();

        private static List<MonoBehaviour> Scripts() => Live().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        private static void StartPending()
        {
            List<MonoBehaviour> fresh;
            while ((fresh = Scripts().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Invoke(b, "Start");
                }
            }
        }

        private static void Phase(string method)
        {
            foreach (MonoBehaviour b in Scripts().Where(b => b.started && !b.destroyed))
            {
                Invoke(b, method);
            }
        }

        internal static void Send(GameObject obj, string method, params object[] args)
        {
            foreach (MonoBehaviour b in obj.components.OfType<MonoBehaviour>().ToList())
            {
                Invoke(b, method, args);
            }
        }

        private static void Invoke(MonoBehaviour b, string method, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        internal static bool Draw(string kind, string text, bool on)
        {
            bool clicked = click != null && text.StartsWith(click, StringComparison.Ordinal);
            if (clicked)
            {
                click = null;
            }
            Controls.Add(new Control { Kind = kind, Text = text, On = clicked != on });
            return clicked;
        }

        internal static void Destroy(Object obj)
        {
            if (obj is not null)
            {
                doomed.Add(obj);
            }
        }

        private static void Kill(Object obj)
        {
            if (obj is GameObject o)
            {
                o.transform.children.ToList().ForEach(child => Kill(child.gameObject));
                o.transform.SetParent(null);
                o.components.ForEach(c => c.destroyed = true);
                scene.Remove(o);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            obj.destroyed = true;
        }

        /// <summary>A copy of each object of the hierarchy and of each of its components, in the running scene.</summary>
        internal static Object Clone(Object original)
        {
            if (original is not GameObject obj)
            {
                return original.Copy();
            }
            GameObject copy = CloneTree(obj, null);
            copy.name = obj.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { active = original.active };
            Transform t = copy.transform;
            Transform o = original.transform;
            t.SetParent(parent);
            t.localPosition = o.localPosition;
            t.localRotation = o.localRotation;
            t.localScale = o.localScale;
            foreach (Component c in original.components.Skip(1))
            {
                Component k = (Component)c.Copy();
                if (k is MonoBehaviour b)
                {
                    b.started = false;
                }
                copy.Attach(k);
            }
            foreach (Transform child in o.children)
            {
                CloneTree(child.gameObject, t);
            }
            return copy;
        }
    }

    public static class Application
    {
        /// <summary>Loads the level at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.pendingLevel = index;
        public static void OpenURL(string url) => Engine.Opened.Add(url);
        /// <summary>
        /// This only sets the flag the host polls; Unity closes the player.
        /// </summary>
        public static void Quit() => Engine.HasQuit = true;
    }

    public enum ScaleMode
    {
        ScaleToFit
    }

    public static class GUI
    {
        /// <summary>True when the host clicked a control whose text starts with the given words.</summary>
        public static bool Button(Rect position, string text) => Engine.Draw("button", text, false);

        /// <summary>
        /// This is also matched by text with the position ignored; a click flips the value it
        /// returns.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) => Engine.Draw("toggle", text, value) != value;

        /// <summary>
        /// It draws nothing: it only records the texture's name and ignores the other arguments.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
        {
            Engine.Controls.Add(new Engine.Control { Kind = "texture", Text = image.name });
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>
        /// Unset names give 0 here, where Unity throws for an axis that isn't set up; values come
        /// back as set, with no smoothing.
        /// </summary>
        public static float GetAxis(string axisName) => Engine.axes.TryGetValue(axisName, out float value) ? value : 0;
        public static int touchCount => Engine.touches.Count;
        public static Touch GetTouch(int index) => Engine.touches[index];
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1024 by 768, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
    }

    public static class Time
    {
        /// <summary>
        /// Always 0.02, unlike Unity, where it is the time the last frame took.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class SystemInfo
    {
        public static string operatingSystem => RuntimeInformation.OSDescription;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
    }
}
