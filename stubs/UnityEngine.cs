// Stand-in for the parts of the Unity engine that src/ calls. Unity is not here and is not
// rebuilt: objects, components, the frame life cycle, scenes, PlayerPrefs and Resources are kept
// plainly in memory so that the game's scripts run. Engine and SceneManager.Register are the
// stand-in's own: the host program builds the scenes and runs the frames with them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using StbImageWriteSharp;

[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object equals null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        internal Object Duplicate() => (Object)MemberwiseClone();

        /// <summary>
        /// Only a GameObject can be copied here: any other Object fails the cast and throws,
        /// whereas Unity also copies a lone component together with its GameObject.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => (T)(Object)Engine.Clone((GameObject)(Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Instantiate(original);
            ((GameObject)(Object)clone).transform.position = position;
            ((GameObject)(Object)clone).transform.rotation = rotation;
            return clone;
        }

        /// <summary>
        /// Destruction happens at once, not at the end of the frame as in Unity, and no OnDestroy
        /// is sent; the deactivation first only sends OnDisable to scripts that have started.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o)
            {
                return;
            }
            if (o is GameObject g)
            {
                g.SetActive(false);
                foreach (GameObject part in g.Tree(false).ToList())
                {
                    Engine.Kill(part);
                }
                g.transform.parent = null;
            }
            else
            {
                o.destroyed = true;
                ((Component)o).gameObject.components.Remove((Component)o);
            }
        }

        /// <summary>
        /// Unity keeps only root objects and warns for others; here the root above the object is
        /// found and kept with everything it holds.
        /// </summary>
        public static void DontDestroyOnLoad(Object o)
        {
            Transform t = ((o as GameObject) ?? ((Component)o).gameObject).transform;
            while (t.parent != null)
            {
                t = t.parent;
            }
            t.gameObject.kept = true;
        }

        public static Object FindObjectOfType(Type type) => FindObjectsOfType<Component>().FirstOrDefault(type.IsInstanceOfType);
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, kept;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Unity wakes a component added to an active object at once; here Awake and Start wait for
        /// the next Begin in Engine.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => Tree(true).SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        // Components that stop being active in the hierarchy get OnDisable.
        public void SetActive(bool value)
        {
            List<MonoBehaviour> live = Tree(false).Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                .OfType<MonoBehaviour>().Where(m => m.started).ToList();
            active = value;
            foreach (MonoBehaviour m in live.Where(m => !m.gameObject.activeInHierarchy))
            {
                Engine.Send(m, "OnDisable");
            }
        }

        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            yield return this;
            foreach (Transform child in transform.children.ToList())
            {
                if (!activeOnly || child.gameObject.active)
                {
                    foreach (GameObject g in child.gameObject.Tree(activeOnly))
                    {
                        yield return g;
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends neither OnEnable nor OnDisable, unlike Unity; it only gates Start
        /// and Update.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void Invoke(string methodName, float time)
        {
            Engine.invokes.Add((this, methodName, Engine.now + time));
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: unlike Unity, children do not move with their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value.x, value.y, value.z);
        }

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }
    }

    /// <summary>
    /// The stand-in's own driver: the host runs frames with Step and starts over with Reset.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "", pendingScene;
        internal static double now;

        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>
        /// Runs one frame: Awake, then Start, for what is new and active, Update, the Invokes that
        /// are due, then a scene load that was asked for.
        /// </summary>
        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            now += Time.deltaTime;
            Time.time = (float)now;
            Begin();
            // Only Update is sent each frame; there is no FixedUpdate or LateUpdate as in Unity.
            foreach (MonoBehaviour m in objects.SelectMany(g => g.components).OfType<MonoBehaviour>().Where(m => m.started).ToList())
            {
                if (m.enabled && Live(m))
                {
                    Send(m, "Update");
                }
            }
            invokes.RemoveAll(i => i.target.destroyed);
            foreach (var due in invokes.Where(i => i.time <= now + 1e-6).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(due);
                if (!due.target.destroyed)
                {
                    Send(due.target, due.method);
                }
            }
            if (pendingScene != null)
            {
                foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                {
                    Object.Destroy(g);
                }
                activeScene = pendingScene;
                pendingScene = null;
                scenes[activeScene]();
                // The new scene wakes and starts before the next input, as in Unity.
                Begin();
            }
        }

        static void Begin()
        {
            List<MonoBehaviour> all = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour m in all.Where(m => !m.awoken && Live(m)))
            {
                m.awoken = true;
                Send(m, "Awake");
            }
            foreach (MonoBehaviour m in all.Where(m => m.awoken && !m.started && m.enabled && Live(m)))
            {
                m.started = true;
                Send(m, "Start");
            }
        }

        public static void Reset()
        {
            objects.ToList().ForEach(Kill);
            objects.Clear();
            invokes.Clear();
            activeScene = "";
            pendingScene = null;
            now = 0;
            Time.time = 0;
            Time.timeScale = 1;
            PlayerPrefs.prefs = null;
            Application.HasQuit = false;
            QualitySettings.level = 0;
        }

        static bool Live(MonoBehaviour m) => !m.destroyed && m.gameObject.activeInHierarchy;

        internal static void Kill(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
        }

        // Calls a message the way Unity does: private methods too, and an error in one script
        // is logged without stopping the others.
        internal static void Send(MonoBehaviour m, string method)
        {
            try
            {
                m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(m, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        // Copies the tree with its components, then points the copies' references into the
        // original tree at their counterparts in the copy.
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped))
                        {
                            f.SetValue(c, mapped);
                        }
                        else if (f.GetValue(c) is Object[] array)
                        {
                            Array copied = Array.CreateInstance(f.FieldType.GetElementType(), array.Length);
                            for (int i = 0; i < array.Length; i++)
                            {
                                copied.SetValue(array[i] != null && map.TryGetValue(array[i], out Object m) ? m : array[i], i);
                            }
                            f.SetValue(c, copied);
                        }
                    }
                }
            }
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { active = original.active };
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.position = original.transform.position;
            copy.transform.rotation = original.transform.rotation;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private ones too, and shares any held array
                // or class that is not an Object array. Unity instead copies serialized fields by
                // value and leaves the other fields at their initial values.
                var clone = (Component)c.Duplicate();
                clone.gameObject = copy;
                if (clone is MonoBehaviour m)
                {
                    m.awoken = m.started = false;
                }
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, map).transform.parent = copy.transform;
            }
            return copy;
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

        public static float Distance(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    }

    // Kept as its Euler angles: nothing here composes rotations.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Texture2D : Object
    {
        public int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        // Unity counts rows from the bottom, PNG from the top.
        public void SetPixel(int x, int y, Color color)
        {
            int i = ((height - 1 - y) * width + x) * 4;
            pixels[i] = (byte)(color.r * 255);
            pixels[i + 1] = (byte)(color.g * 255);
            pixels[i + 2] = (byte)(color.b * 255);
            pixels[i + 3] = (byte)(color.a * 255);
        }

        public byte[] EncodeToPNG()
        {
            var stream = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, ColorComponents.RedGreenBlueAlpha, stream);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// Kept as key and value lines in a text file in Application.persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Unity writes prefs to disk on quit or on Save; here every Set rewrites the file at once,
        /// and the file is read only on first use after a Reset.
        /// </summary>
        internal static Dictionary<string, string> prefs;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                {
                    prefs = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Prefs.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>
    /// The Resources folder is the children of the GameObject named "Resources" that the host makes.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path) =>
            Engine.objects.FirstOrDefault(g => g.name == "Resources")?.transform.children.FirstOrDefault(t => t.gameObject.name == path)?.gameObject;

        /// <summary>
        /// The type is ignored, whereas Unity returns only an object of that type; the path has to
        /// equal a child's whole name.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance) => Load(path);
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static string persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        public static string identifier = "com.DefaultCompany.Game", companyName = "DefaultCompany";
        // Set by Quit; the host ends when it sees it.
        public static bool HasQuit;

        /// <summary>
        /// Unity ends the player; here only the flag is set, and frames keep running until the host
        /// checks it.
        /// </summary>
        public static void Quit() => HasQuit = true;

        // No browser is here.
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
    }

    public static class QualitySettings
    {
        internal static int level;

        public static int GetQualityLevel() => level;
        /// <summary>
        /// Only the index is kept; applyExpensiveChanges is ignored.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Unity stops reporting isPlaying when a clip ends; here it stays true until Stop.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
        public static bool pause;
    }

    public class Camera : Behaviour
    {
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    public class AsyncOperation
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.AI
{
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Any float is kept as given, with no onValueChanged event, whereas Unity's Slider clamps
        /// to its limits, 0 to 1 by default.
        /// </summary>
        public float value;
    }

    public class Toggle : Behaviour
    {
        /// <summary>
        /// Setting isOn raises no event, unlike Unity's Toggle.
        /// </summary>
        public bool isOn;
    }

    public class Image : Behaviour
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The stand-in's own: the host registers the code that builds each scene.
        /// </summary>
        public static void Register(string name, Action build) => Engine.scenes[name] = build;

        // The load happens at the end of the frame, as in Unity.
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName))
            {
                Engine.pendingScene = sceneName;
            }
            else
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
            }
        }

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
