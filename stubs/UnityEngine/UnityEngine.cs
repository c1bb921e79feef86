// Stand-in for the Unity engine, which is not on these machines: objects, components and their
// lifecycle, a player loop run in fixed steps, scene and prefab loading, Resources placeholders and
// PlayerPrefs. The renderer, the audio device and the Java VM are not rebuilt: what would be seen,
// heard or called on Android is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's part: the scene's objects and the player loop.
    /// </summary>
    public static class Engine
    {
        // 1/64 s is exact in binary, so waits and tweens end on whole steps.
        public const double step = 1.0 / 64;
        internal static double time;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Creates a scene object with a component of type T, its serialized fields filled, as a
        /// saved scene holds it.
        /// </summary>
        public static T LoadScene<T>(string name) where T : MonoBehaviour
        {
            return (T)Build(typeof(T), name, null);
        }

        /// <summary>
        /// Runs the player loop for that many seconds: Start, Update, coroutines, tweens.
        /// </summary>
        public static void Run(float seconds)
        {
            for (long n = (long)Math.Round(seconds / step); n > 0; n--)
            {
                time += step;
                foreach (MonoBehaviour b in behaviours.ToList())
                {
                    if (b.gameObject.activeInHierarchy)
                    {
                        if (!b.started)
                        {
                            b.started = true;
                            b.Call("Start");
                        }
                        b.Call("Update");
                    }
                }
                foreach (Coroutine c in coroutines.ToList())
                {
                    if (!c.done && c.resumeAt <= time)
                    {
                        c.MoveNext();
                    }
                }
                coroutines.RemoveAll(c => c.done);
                DG.Tweening.DOTween.Step((float)step);
            }
        }

        /// <summary>
        /// Unloads the scene, its coroutines and tweens; its objects are destroyed.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
        }

        // Public instance fields of Component types get a blank child named after the field, and so
        // on down those of MonoBehaviour types, before Awake.
        internal static Component Build(Type type, string name, Transform parent)
        {
            GameObject go = new GameObject(name, type == typeof(RectTransform) ? type : typeof(Transform), true);
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            Component c = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.Attach(type);
            if (c is MonoBehaviour)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                    {
                        f.SetValue(c, Build(f.FieldType, f.Name, go.transform));
                    }
                }
                ((MonoBehaviour)c).Enable();
            }
            return c;
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as the engine reports it.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || (a is null || a.destroyed) && (b is null || b.destroyed);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o)
        {
            return base.Equals(o);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        /// <summary>
        /// Builds a fresh object from a prefab that Resources.Load gave.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            // Only a prefab GameObject from Resources.Load can be cloned here, and any other
            // Object fails the cast, whereas Unity can instantiate any Object. The clone is built
            // anew from the prefab's type with blank children and copies no state.
            GameObject prefab = (GameObject)original;
            return Engine.Build(prefab.prefabType, prefab.name + "(Clone)", null).gameObject;
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        /// <summary>
        /// Only components are searched, so typeof(GameObject) finds nothing here, whereas in Unity
        /// it returns the active GameObjects.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Type prefabType;
        private bool active = true;

        public Transform transform { get; private set; }

        public GameObject(string name) : this(name, typeof(Transform), true)
        {
        }

        internal GameObject(string name, Type transformType, bool inScene)
        {
            this.name = name;
            transform = (Transform)Attach(transformType);
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Attach(typeof(T));
            if (c is MonoBehaviour && activeInHierarchy)
            {
                (c as MonoBehaviour).Enable();
            }
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            c.name = name;
            components.Add(c);
            if (c is MonoBehaviour)
            {
                Engine.behaviours.Add((MonoBehaviour)c);
            }
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Hiding calls no OnDisable here, whereas Unity calls it on each behaviour whose object
        /// becomes inactive.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            Console.WriteLine("[screen] " + name + (value ? " shown" : " hidden"));
            if (!was && activeInHierarchy)
            {
                Wake();
            }
        }

        // Awake on first activation, OnEnable on each, down the active children.
        private void Wake()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                b.Enable();
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Wake();
                }
            }
        }

        /// <summary>
        /// Finds an active object by name, or by a path from a root object such as "Canvas/Panel".
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                bool fits = true;
                for (int i = parts.Length - 2; i >= 0 && fits; i--)
                {
                    t = t.parent;
                    fits = t != null && t.name == parts[i];
                }
                if (fits && (parts.Length == 1 || t.parent == null))
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// position is a plain field that is not tied to the parent, so moving a parent leaves its
        /// children where they are; in Unity, position is in world space and follows the hierarchy.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        /// <summary>
        /// worldPositionStays is ignored, since positions here do not depend on the parent.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (this.parent != null)
            {
                this.parent.children.Remove(this);
            }
            this.parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
        }
    }

    public class RectTransform : Transform
    {
    }

    public class MonoBehaviour : Component
    {
        private bool awoken;
        internal bool started;

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            Call("OnEnable");
        }

        // Unity calls the lifecycle methods by name, whatever their access.
        internal void Call(string method)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null)
            {
                // A lifecycle method written as an IEnumerator, such as Start, is only called
                // here, so its body never runs; Unity starts such a method as a coroutine.
                m.Invoke(this, null);
            }
        }

        /// <summary>
        /// Runs the routine to its first yield at once, and on in the player loop.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine();
            c.routine = routine;
            c.MoveNext();
            if (!c.done)
            {
                // The routine keeps running in the loop even if its object is hidden later,
                // whereas Unity stops a GameObject's coroutines when the object is deactivated.
                Engine.coroutines.Add(c);
            }
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal double resumeAt;
        internal bool done;

        // WaitForSeconds resumes after that much loop time, anything else after one step.
        internal void MoveNext()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            // Yielding a Coroutine or a nested IEnumerator waits only one step here, not until it
            // finishes as it does in Unity.
            WaitForSeconds wait = routine.Current as WaitForSeconds;
            resumeAt = Engine.time + (wait != null ? wait.seconds : 0);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white
        {
            get { return new Color(1, 1, 1, 1); }
        }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c)
        {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            Console.WriteLine("[screen] " + name + " plays");
        }

        public void Emit(int count)
        {
            Console.WriteLine("[screen] " + name + " emits " + count);
        }
    }

    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("[speaker] " + clip.name + " at volume " + volumeScale);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        /// <summary>
        /// A Sprite or AudioClip is a blank placeholder named by its path, as the art and sound are
        /// missing; a path whose last part names a MonoBehaviour class gives a prefab of it; any other
        /// path gives null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip))
            {
                // Each call makes a new placeholder, so loading the same path twice gives two
                // different objects, whereas Unity returns the same asset; Image.sprite therefore
                // reports a change even when the path is the same.
                T placeholder = (T)Activator.CreateInstance(typeof(T));
                placeholder.name = path;
                return placeholder;
            }
            string last = path.Substring(path.LastIndexOf('/') + 1);
            Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(last)).FirstOrDefault(t => t != null && t.IsSubclassOf(typeof(MonoBehaviour)));
            if (type == null)
            {
                return null;
            }
            GameObject prefab = new GameObject(last, typeof(Transform), false);
            prefab.prefabType = type;
            return prefab as T;
        }
    }

    /// <summary>
    /// Ints and strings kept in one file in the working directory, so that they last between runs.
    /// </summary>
    public static class PlayerPrefs
    {
        private const string file = "PlayerPrefs.txt";
        private static Dictionary<string, object> prefs;

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        // One "key TAB i|s TAB value" line a key.
                        foreach (string line in File.ReadAllLines(file))
                        {
                            string[] p = line.Split('\t');
                            prefs[p[0]] = p[1] == "i" ? (object)int.Parse(p[2]) : p[2];
                        }
                    }
                }
                return prefs;
            }
        }

        private static void Set(string key, object value)
        {
            Prefs[key] = value;
            // The file is rewritten on every set, whereas Unity writes PlayerPrefs to disk when
            // the application quits or on PlayerPrefs.Save.
            File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "s") + "\t" + p.Value));
        }

        public static bool HasKey(string key)
        {
            return Prefs.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return Prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static void DeleteAll()
        {
            prefs = new Dictionary<string, object>();
            File.Delete(file);
        }
    }

    /// <summary>
    /// There is no Java VM here: each call is printed, and one that must return a value throws.
    /// </summary>
    public class AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Console.WriteLine("[java] new " + className + "(" + string.Join(", ", args) + ")");
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine("[java] " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            Call(methodName, args);
            throw new InvalidOperationException("no Java VM to return " + className + "." + methodName);
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToList())
            {
                call();
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        /// <summary>
        /// color is a field here, so color.a can be set in place; in Unity, color is a property
        /// that returns a copy.
        /// </summary>
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        private string content = "";

        public string text
        {
            get { return content; }
            set
            {
                if (content != value)
                {
                    content = value;
                    Console.WriteLine("[screen] " + name + ": " + value);
                }
            }
        }
    }

    public class Image : Graphic
    {
        private Sprite current;

        public Sprite sprite
        {
            get { return current; }
            set
            {
                if (current != value)
                {
                    current = value;
                    Console.WriteLine("[screen] " + name + ": sprite " + (value != null ? value.name : "none"));
                }
            }
        }

        /// <summary>
        /// Empty here; Unity resizes the image's RectTransform to the sprite's pixel size.
        /// </summary>
        public void SetNativeSize()
        {
        }
    }

    public class Button : MonoBehaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class InputField : MonoBehaviour
    {
        /// <summary>
        /// text is a plain field here, so setting it fires no onValueChanged, which Unity's
        /// InputField.text setter does.
        /// </summary>
        public string text = "";
    }
}
