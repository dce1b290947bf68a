// Stand-in for the Unity engine (UnityEngine), which is the host program and cannot run here.
// It keeps the scene hierarchy, components and values that the project's scripts use, calls
// Awake on AddComponent and OnDestroy on Destroy as the engine does, and draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Deactivates the GameObject (and its children) and calls OnDestroy on its behaviours.
        public static void Destroy(Object obj)
        {
            // Unity also accepts components and defers destruction to the end of the frame; this
            // stub acts at once, only on GameObjects, and calls no OnDisable.
            GameObject go = obj as GameObject;
            if (go == null || go.isDestroyed)
            {
                return;
            }
            go.isDestroyed = true;
            go.SetActive(false);
            for (int i = go.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(go.transform.GetChild(i).gameObject);
            }
            go.transform.parent = null;
            foreach (MonoBehaviour behaviour in go.components)
            {
                behaviour.Call("OnDestroy");
            }
        }
    }

    public class GameObject : Object
    {
        internal readonly List<MonoBehaviour> components = new List<MonoBehaviour>();
        internal bool isDestroyed;
        public string name;
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform(this);
        }

        // Active only while it and every parent are active, as the engine counts it.
        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // Only sets the flag; Unity also calls OnEnable or OnDisable on the behaviours.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            T behaviour = new T();
            behaviour.gameObject = this;
            components.Add(behaviour);
            // Unity calls Awake only on an active object and then calls OnEnable; this stub always
            // calls Awake and never calls OnEnable.
            behaviour.Call("Awake");
            return behaviour;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // The engine's frame: calls the named method on every behaviour of this object.
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour behaviour in components.ToList())
            {
                behaviour.Call(methodName);
            }
        }
    }

    public class MonoBehaviour : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public bool useGUILayout = true;

        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null)
            {
                method.Invoke(this, null);
            }
        }
    }

    public class Transform
    {
        readonly List<Transform> _children = new List<Transform>();
        Transform _parent;
        public GameObject gameObject { get; }
        public Vector3 localPosition;

        public Transform(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null)
                {
                    _parent._children.Remove(this);
                }
                _parent = value;
                if (_parent != null)
                {
                    _parent._children.Add(this);
                }
            }
        }

        public int childCount { get { return _children.Count; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color black { get { return new Color(0, 0, 0, 1); } }
        public static Color clear { get { return new Color(0, 0, 0, 0); } }
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Unity clamps each channel to 0..1 before scaling; this stub does not clamp.
        /// </summary>
        public static implicit operator Color32(Color c)
        {
            return new Color32((byte)Math.Round(c.r * 255), (byte)Math.Round(c.g * 255), (byte)Math.Round(c.b * 255), (byte)Math.Round(c.a * 255));
        }
        public override string ToString() { return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")"; }
    }

    public class Texture2D : Object
    {
        public string name;
    }

    public enum TextAnchor { MiddleLeft }

    public enum ScreenOrientation { Portrait, AutoRotation }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public static class Application
    {
        // The engine hands the address to the system browser; the stand-in keeps the last one.
        public static string lastOpenedURL;

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            global::System.Console.WriteLine(message);
        }
    }
}
