// Stand-in for UnityEngine's rendering, physics, animation, IMGUI and Android bridge (not Unity's code).
// Nothing is drawn or simulated: calls are accepted and keep their values. GUI.Button answers true for the
// caption a test pressed with GUI.Press; AndroidJavaClass/Object answer defaults and record their calls (AndroidJavaObject.calls), so no native SDK answers.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 1;
        public Matrix4x4 projectionMatrix = Matrix4x4.identity;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public void ResetProjectionMatrix() { projectionMatrix = Matrix4x4.identity; }

        public static Camera main
        {
            get
            {
                foreach (Object o in FindObjectsOfType(typeof(Camera))) if (((Camera)o).tag == "MainCamera") return (Camera)o;
                return null;
            }
        }

        /// <summary>
        /// Uses the screen pixel as world x and y and ignores this camera's position and
        /// projection, unlike Unity, which casts the ray through the camera.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, -1000), Vector3.forward); }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Bounds bounds;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = new Material[0];
        public Bounds bounds;
        Material own;

        // the renderer's own material, as Unity's renderer.material is: a clone of a prefab does not share it
        public Material material
        {
            get { return own ?? (own = new Material()); }
            set { own = value; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }

    public enum WrapMode { Once = 1, Loop = 2 }

    public class AnimationClip : Object
    {
        public float length;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public WrapMode wrapMode;
    }

    public class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        string playing;

        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // An unknown name gets a new state whose clip is created on the spot, where
                // Unity's indexer gives null.
                if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                return s;
            }
        }

        public bool isPlaying { get { return playing != null; } }

        public bool IsPlaying(string name) { return playing == name; }

        public bool Play() { playing = clip == null ? null : clip.name; return playing != null; }

        /// <summary>
        /// An unknown name still plays and returns true, unlike Unity, which returns false when no
        /// clip has that name.
        /// </summary>
        public bool Play(string name) { playing = this[name].name; return true; }

        public void CrossFade(string name) { Play(name); }

        public void CrossFade(string name, float fadeLength) { Play(name); }

        public void Stop() { playing = null; }

        public AnimationClip GetClip(string name) { return this[name].clip; }

        public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }
    }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        internal static string pressed;
        public static Color color = Color.white, contentColor = Color.white, backgroundColor = Color.white;
        public static Matrix4x4 matrix = Matrix4x4.identity;

        /// <summary>The next frame's OnGUI sees the button with this caption pressed.</summary>
        public static void Press(string caption) { pressed = caption; }

        public static bool Button(Rect position, string text) { return text == pressed; }

        public static void Label(Rect position, string text) { }

        public static void Box(Rect position, string text) { }

        public static string TextField(Rect position, string text) { return text; }

        public static string TextArea(Rect position, string text) { return text; }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount) { return Math.Max(selected, Array.IndexOf(texts, pressed)); }

        public static void DrawTexture(Rect position, Texture image) { }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            func(id);
            return clientRect;
        }

        public static void DragWindow() { }
    }

    public static class GUIUtility
    {
        public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint) { }

        public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        /// <summary>The native calls made so far, "class.method(arg, ...)"; none is ever answered.</summary>
        public static readonly List<string> calls = new List<string>();

        readonly string className;

        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        public void Call(string methodName, params object[] args) { Record(methodName, args); }

        /// <summary>
        /// Returns default(T) without reaching Java and without adding to calls, unlike Call and
        /// CallStatic, which record.
        /// </summary>
        public T Call<T>(string methodName, params object[] args) { return default(T); }

        public void CallStatic(string methodName, params object[] args) { Record(methodName, args); }

        void Record(string methodName, object[] args)
        {
            lock (calls) calls.Add(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T GetStatic<T>(string fieldName) { return default(T); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
