// Stand-in for the Unity engine: only the members that src/ and the start call. It runs the
// scripts' messages, frames, coroutines and 2D triggers; audio is printed and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object {
    internal bool destroyed;
    public virtual string name { get; set; }

    /// <summary>
    /// A destroyed object counts as null, as in Unity.
    /// </summary>
    public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
    public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => ReferenceEquals(this, o);
    public override int GetHashCode() => base.GetHashCode();

    /// <summary>
    /// Destroys at the end of the frame, as in Unity.
    /// </summary>
    public static void Destroy(Object o) => Engine.doomed.Add(o);

    public static void DestroyImmediate(Object o) {
        if (!o) return;
        if (o is GameObject g) {
            foreach (Transform t in g.transform) DestroyImmediate(t.gameObject);
            foreach (Component c in g.components.ToList()) DestroyImmediate(c);
            g.transform.parent = null;
            Engine.scene.Remove(g);
        }
        else if (o is Component c) {
            if (c is MonoBehaviour m && m.awake && c.gameObject.activeInHierarchy) m.Send("OnDisable");
            c.gameObject.components.Remove(c);
        }
        o.destroyed = true;
    }

    /// <summary>
    /// The copy keeps the original's name, unlike Unity, which appends (Clone) to it.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
        int count = Engine.scene.Count;
        GameObject g = Copy((GameObject)original, null);
        g.transform.position = position;
        g.transform.rotation = rotation;
        Engine.Wake(Engine.scene.Skip(count));
        return g;
    }

    static GameObject Copy(GameObject original, Transform parent) {
        GameObject g = new GameObject(original.name) { active = original.active };
        g.transform.parent = parent;
        g.transform.local = original.transform.local;
        g.transform.rotation = original.transform.rotation;
        foreach (Component c in original.components.Where(c => !(c is Transform))) {
            Component copy = (Component)c.MemberwiseClone();
            copy.gameObject = g;
            if (copy is MonoBehaviour m) {
                m.awake = m.started = false;
                m.routines = new List<(IEnumerator, double)>();
            }
            g.components.Add(copy);
        }
        foreach (Transform t in original.transform) Copy(t.gameObject, g.transform);
        return g;
    }

    public static T FindObjectOfType<T>() where T : Object => Engine.All<T>().FirstOrDefault();
}

public class GameObject : Object {
    internal List<Component> components = new List<Component>();
    internal bool active = true;
    public Transform transform;

    public GameObject(string name) {
        this.name = name;
        this.transform = AddComponent<Transform>();
        Engine.scene.Add(this);
    }

    internal bool activeInHierarchy => this.active && (this.transform.parent is null || this.transform.parent.gameObject.activeInHierarchy);

    public T AddComponent<T>() where T : Component, new() {
        T c = new T { gameObject = this };
        this.components.Add(c);
        if (c is MonoBehaviour m && !Engine.loading) Engine.Wake(m);
        return c;
    }

    public T GetComponent<T>() where T : Component => this.components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Finds an active object by name.
    /// </summary>
    public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

    public void SetActiveRecursively(bool value) {
        bool was = this.activeInHierarchy;
        this.active = value;
        if (was != this.activeInHierarchy) {
            foreach (MonoBehaviour m in this.components.OfType<MonoBehaviour>().ToList()) {
                if (!value) { if (m.awake) m.Send("OnDisable"); }
                else if (m.awake) m.Send("OnEnable");
                else Engine.Wake(m);
            }
        }
        foreach (Transform t in this.transform) t.gameObject.SetActiveRecursively(value);
    }

    public void SendMessage(string method) => Send(method, null);

    internal void Send(string method, object arg) {
        foreach (MonoBehaviour m in this.components.OfType<MonoBehaviour>().ToList()) m.Send(method, arg);
    }
}

public class Component : Object {
    public GameObject gameObject { get; internal set; }
    public Transform transform => this.gameObject.transform;
    public Camera camera => GetComponent<Camera>();
    public override string name { get => this.gameObject.name; set => this.gameObject.name = value; }
    public T GetComponent<T>() where T : Component => this.gameObject.GetComponent<T>();
}

/// <summary>
/// position is world: the parent's position plus a local offset. Rotation and scale are not composed.
/// </summary>
public class Transform : Component, IEnumerable {
    Transform _parent;
    List<Transform> _children = new List<Transform>();
    internal Vector3 local;
    public Quaternion rotation;

    public Vector3 position {
        get => (this._parent is null ? default : this._parent.position) + this.local;
        set => this.local = value - (this._parent is null ? default : this._parent.position);
    }

    /// <summary>
    /// Keeps the world position.
    /// </summary>
    public Transform parent {
        get => this._parent;
        set {
            Vector3 p = this.position;
            this._parent?._children.Remove(this);
            this._parent = value;
            value?._children.Add(this);
            this.position = p;
        }
    }

    public Transform FindChild(string name) => this._children.FirstOrDefault(t => t.name == name);
    public void Rotate(Vector3 euler) => this.rotation.eulerAngles += euler;
    public IEnumerator GetEnumerator() => this._children.ToList().GetEnumerator();
}

public class MonoBehaviour : Component {
    internal bool awake, started;
    internal List<(IEnumerator routine, double at)> routines = new List<(IEnumerator, double)>();

    /// <summary>
    /// Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);

    /// <summary>
    /// Calls a message by name, whatever its visibility, when the script has it.
    /// </summary>
    internal void Send(string method, object arg = null) {
        MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg });
    }
}

/// <summary>
/// The engine's part that the start drives: loading the scene it builds, key releases and frames.
/// </summary>
public static class Engine {
    internal static List<GameObject> scene = new List<GameObject>();
    internal static List<Object> doomed = new List<Object>();
    internal static bool loading, reload;
    internal static double time;
    internal static HashSet<KeyCode> released = new HashSet<KeyCode>();
    static HashSet<(BoxCollider2D, BoxCollider2D)> _touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
    public static Action build;

    /// <summary>
    /// Destroys the scene, builds it again, then wakes every script in it.
    /// </summary>
    public static void Load() {
        foreach (GameObject g in scene.ToList()) Object.DestroyImmediate(g);
        loading = true;
        build();
        loading = false;
        Wake(scene);
    }

    public static void Release(KeyCode key) => released.Add(key);

    internal static void Wake(IEnumerable<GameObject> objects) {
        foreach (MonoBehaviour m in objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList())) Wake(m);
    }

    internal static void Wake(MonoBehaviour m) {
        if (m.awake || !m || !m.gameObject.activeInHierarchy) return;
        m.awake = true;
        m.Send("Awake");
        m.Send("OnEnable");
    }

    internal static List<T> All<T>() => scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

    internal static void Step(MonoBehaviour m, IEnumerator routine) {
        if (routine.MoveNext()) {
            float wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
            m.routines.Add((routine, time + Math.Max(wait, Time.deltaTime) - Time.deltaTime / 2));
        }
    }

    /// <summary>
    /// Trigger messages come after LateUpdate and end-of-frame destruction, unlike Unity, which
    /// sends them in the physics step before Update.
    /// </summary>
    public static void Frame() {
        time += Time.deltaTime;
        foreach (MonoBehaviour m in All<MonoBehaviour>().Where(m => m.awake && !m.started)) {
            m.started = true;
            m.Send("Start");
        }
        foreach (MonoBehaviour m in All<MonoBehaviour>()) if (m && m.started) m.Send("Update");
        foreach (MonoBehaviour m in All<MonoBehaviour>()) {
            foreach (var r in m.routines.ToList().Where(r => time >= r.at)) {
                if (!m) break;
                m.routines.Remove(r);
                Step(m, r.routine);
            }
        }
        foreach (MonoBehaviour m in All<MonoBehaviour>()) if (m && m.started) m.Send("LateUpdate");
        doomed.ForEach(Object.DestroyImmediate);
        doomed.Clear();
        Triggers();
        released.Clear();
        if (reload) {
            reload = false;
            Load();
        }
    }

    /// <summary>
    /// Each collider is a unit square; a pair that starts to overlap sends OnTriggerEnter2D to both.
    /// </summary>
    static void Triggers() {
        // Neither isTrigger nor a Rigidbody2D is checked, unlike Unity, where a trigger message
        // needs a trigger collider and a Rigidbody2D on one of the pair.
        List<BoxCollider2D> all = All<BoxCollider2D>();
        var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        for (int i = 0; i < all.Count; i++) {
            for (int j = i + 1; j < all.Count; j++) {
                Vector3 d = all[i].transform.position - all[j].transform.position;
                if (Math.Abs(d.x) >= 1 || Math.Abs(d.y) >= 1) continue;
                now.Add((all[i], all[j]));
                if (_touching.Contains((all[i], all[j]))) continue;
                all[i].gameObject.Send("OnTriggerEnter2D", all[j]);
                all[j].gameObject.Send("OnTriggerEnter2D", all[i]);
            }
        }
        _touching = now;
    }
}

public record struct Vector3(float x, float y, float z) {
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float k) => new Vector3(a.x * k, a.y * k, a.z * k);
}

/// <summary>
/// Holds Euler angles; a 2D game turns about one axis, so rotations add.
/// </summary>
public record struct Quaternion(Vector3 eulerAngles);

public record struct Rect(float x, float y, float width, float height);

public enum KeyCode { A, D, LeftArrow, RightArrow }

public static class Input {
    public static bool GetKeyUp(KeyCode key) => Engine.released.Contains(key);
}

public static class Time {
    /// <summary>
    /// Fixed at 0.02, unlike Unity, where it is the length of the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
}

public static class Random {
    static System.Random _random = new System.Random();
    public static int Range(int min, int max) => _random.Next(min, max);
}

public static class Screen {
    /// <summary>
    /// Fixed at 800 by 600, unlike Unity, which reports the real window.
    /// </summary>
    public static int width = 800, height = 600;
}

/// <summary>
/// main matches the object's name, unlike Unity, which looks for the MainCamera tag.
/// </summary>
public class Camera : Component {
    public Rect rect = new Rect(0, 0, 1, 1);
    public float orthographicSize = 5;

    /// <summary>
    /// The camera on the object named "Main Camera".
    /// </summary>
    public static Camera main => Engine.All<Camera>().FirstOrDefault(c => c.name == "Main Camera");

    /// <summary>
    /// Orthographic: orthographicSize world units fill half the screen's height.
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 p) {
        // The camera's rect is not applied, unlike Unity, which maps into the camera's pixel rect.
        Vector3 d = p - this.transform.position;
        float k = Screen.height / 2f / this.orthographicSize;
        return new Vector3(Screen.width / 2f + d.x * k, Screen.height / 2f + d.y * k, d.z);
    }
}

public static class Resources {
    static Dictionary<string, Object> _assets = new Dictionary<string, Object>();

    public static Object Load(string path) => _assets.GetValueOrDefault(path);

    /// <summary>
    /// Registers an asset; a GameObject leaves the scene to become a prefab.
    /// </summary>
    public static void Add(string path, Object asset) {
        _assets[path] = asset;
        if (asset is GameObject g) Unlist(g);
    }

    static void Unlist(GameObject g) {
        Engine.scene.Remove(g);
        foreach (Transform t in g.transform) Unlist(t.gameObject);
    }
}

/// <summary>
/// Kept in PlayerPrefs.txt in the working directory, so values outlive a run.
/// </summary>
public static class PlayerPrefs {
    const string File = "PlayerPrefs.txt";
    static Dictionary<string, int> _ints;

    static Dictionary<string, int> Ints() => _ints ??= System.IO.File.Exists(File)
        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
        : new Dictionary<string, int>();

    public static int GetInt(string key) => Ints().GetValueOrDefault(key);

    public static void SetInt(string key, int value) {
        Ints()[key] = value;
        System.IO.File.WriteAllLines(File, _ints.Select(p => p.Key + "=" + p.Value));
    }
}

/// <summary>
/// loadedLevel is always 0 and LoadLevel ignores its level and rebuilds the one scene, unlike
/// Unity, where they report and load a scene by its build index.
/// </summary>
public static class Application {
    public static int loadedLevel => 0;

    /// <summary>
    /// The scene is destroyed and built again at the end of the frame.
    /// </summary>
    public static void LoadLevel(int level) => Engine.reload = true;
}

public class WaitForSeconds {
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class AudioClip : Object {}

/// <summary>
/// Prints what it plays and stops.
/// </summary>
public class AudioSource : Component {
    public AudioClip clip;
    public void Play() => PlayOneShot(this.clip);
    public void PlayOneShot(AudioClip clip) => Console.WriteLine(this.name + " plays " + clip.name);
    public void Stop() => Console.WriteLine(this.name + " stops");
}

public class Animator : Component {
    /// <summary>
    /// string.GetHashCode can differ between .NET processes, unlike Unity's StringToHash, which
    /// gives the same id on every run.
    /// </summary>
    public static int StringToHash(string name) => name.GetHashCode();
    /// <summary>
    /// Does nothing, unlike Unity, which sets the trigger parameter for the animator's transitions.
    /// </summary>
    public void SetTrigger(int id) {}
}

public class GUIText : Component {
    public string text;
}

public class SpriteRenderer : Component {
    public string sortingLayerName;
}

public class Collider2D : Component {}

public class BoxCollider2D : Collider2D {}

public class AddComponentMenu : Attribute {
    public AddComponentMenu(string menu) {}
}

/// <summary>
/// Has no effect, unlike Unity, where AddComponent also adds the required type.
/// </summary>
public class RequireComponent : Attribute {
    public RequireComponent(Type type) {}
}

public class ExecuteInEditMode : Attribute {}
