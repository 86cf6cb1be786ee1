// Stand-in for the Unity engine (UnityEngine): the object model, the Transform hierarchy and the
// player loop, which Host runs frame by frame for the example and the tests. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
  public class Object {
    static int count;
    internal int id = ++count;
    internal bool destroyed;
    public virtual string name { get; set; }

    // A destroyed object compares equal to null, as the scripts expect.
    public static bool operator ==(Object a, Object b) {
      bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
      return an || bn ? an && bn : ReferenceEquals(a, b);
    }
    public static bool operator !=(Object a, Object b) => !(a == b);
    public override bool Equals(object o) => o is Object b ? this == b : o is null && destroyed;
    public override int GetHashCode() => id;

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
      var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
      var copy = Copy((GameObject)original, map, null);
      copy.name += "(Clone)";
      foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
      copy.transform.position = position;
      copy.transform.rotation = rotation;
      var made = map.Values.OfType<GameObject>().ToList();
      Host.objects.AddRange(made);
      foreach (var go in made.Where(g => g.activeInHierarchy)) foreach (var c in go.components.ToArray()) Host.Awake(c);
      return copy;
    }

    static GameObject Copy(GameObject src, Dictionary<Object, Object> map, Transform parent) {
      var go = new GameObject(true) { name = src.name, tag = src.tag, activeSelf = src.activeSelf };
      map[src] = go;
      foreach (var c in src.components) {
        var k = (Component)c.MemberwiseClone();
        k.id = ++count;
        k.gameObject = go;
        k.awoken = k.started = false;
        if (k is Transform t) t.children = new List<Transform>();
        go.components.Add(k);
        map[c] = k;
      }
      go.transform.parent_ = parent;
      parent?.children.Add(go.transform);
      foreach (var ch in src.transform.children) Copy(ch.gameObject, map, go.transform);
      return go;
    }

    // Fields and arrays that point into the original point into the copy.
    static void Remap(Component c, Dictionary<Object, Object> map) {
      for (var t = c.GetType(); t != typeof(Object); t = t.BaseType) {
        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
          var v = f.GetValue(c);
          if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
          else if (v is Object[] a) {
            var b = (Object[])a.Clone();
            for (int i = 0; i < b.Length; i++) if (b[i] is not null && map.TryGetValue(b[i], out var m)) b[i] = m;
            f.SetValue(c, b);
          }
        }
      }
      c.Copied();
    }

    public static void Destroy(Object o) {
      if (o is not null) Host.doomed.Add(o);
    }

    public static void DontDestroyOnLoad(Object o) {
      var t = (o as GameObject ?? ((Component)o).gameObject).transform;
      while (t.parent_ is not null) t = t.parent_;
      t.gameObject.keep = true;
    }

    public static Object FindObjectOfType(Type type) =>
      Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
  }

  public sealed class GameObject : Object {
    internal List<Component> components = new List<Component>();
    internal bool keep;
    public string tag = "Untagged";
    public bool activeSelf { get; internal set; } = true;

    internal GameObject(bool bare) {
      if (!bare) components.Add(new Transform { gameObject = this });
    }

    public GameObject(string name) : this(false) {
      this.name = name;
      Host.objects.Add(this);
    }

    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => activeSelf && (transform.parent_ is null || transform.parent_.gameObject.activeInHierarchy);
    /// <summary>
    /// Only the flag changes here. Unity also calls OnEnable or OnDisable and runs Awake at once on
    /// first activation, whereas this stub runs Awake at the loop's next pass over the objects.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;
    public bool GetActive() => activeSelf;

    public T AddComponent<T>() where T : Component {
      var c = (T)Activator.CreateInstance(typeof(T), true);
      c.gameObject = this;
      components.Add(c);
      if (!Host.loading && activeInHierarchy && Host.objects.Contains(this)) Host.Awake(c);
      return c;
    }

    public T GetComponent<T>() {
      foreach (var c in components) if (c is T t) return t;
      return default;
    }
    public T[] GetComponents<T>() => components.OfType<T>().ToArray();

    /// <summary>
    /// Compares the whole name. Unity's Find also takes a path such as Parent/Child, which matches
    /// nothing here.
    /// </summary>
    public static GameObject Find(string name) => Host.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    /// <summary>
    /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
  }

  public class Component : Object {
    internal bool awoken, started;
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public string tag { get => gameObject.tag; set => gameObject.tag = value; }
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponents<T>() => gameObject.GetComponents<T>();
    internal virtual void Copied() { }
  }

  public class Behaviour : Component {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour {
    public void Invoke(string methodName, float time) => Host.invokes.Add((Host.time + time, this, methodName));
  }

  public class HideInInspector : Attribute { }

  public class Transform : Component {
    internal Transform parent_;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    // Setting the parent keeps the world position, rotation and scale.
    public Transform parent {
      get => parent_;
      set {
        var p = position; var r = rotation; var s = lossyScale;
        parent_?.children.Remove(this);
        parent_ = value;
        value?.children.Add(this);
        position = p;
        rotation = r;
        localScale = value is null ? s : Vector3.Div(s, value.lossyScale);
      }
    }
    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
    internal bool Within(Transform root) => ReferenceEquals(this, root) || parent_ is not null && parent_.Within(root);

    public Vector3 position {
      get => parent_ is null ? localPosition : parent_.TransformPoint(localPosition);
      set => localPosition = parent_ is null ? value : Vector3.Div(Quaternion.Inverse(parent_.rotation) * (value - parent_.position), parent_.lossyScale);
    }
    public Quaternion rotation {
      get => parent_ is null ? localRotation : parent_.rotation * localRotation;
      set => localRotation = parent_ is null ? value : Quaternion.Inverse(parent_.rotation) * value;
    }
    internal Vector3 lossyScale => parent_ is null ? localScale : Vector3.Scale(parent_.lossyScale, localScale);
    internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
    public Vector3 forward => rotation * Vector3.forward;
    public Vector3 right => rotation * Vector3.right;

    public void LookAt(Vector3 target) {
      var d = target - position;
      if (d.magnitude > 1e-5f) rotation = Quaternion.LookRotation(d);
    }
    public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
  }

  public static class Time {
    public static float time => Host.time;
    /// <summary>
    /// Every frame lasts exactly 1/45 s here, whereas Unity measures real frame time.
    /// fixedDeltaTime is fixed at 0.02 and cannot be set, unlike in Unity.
    /// </summary>
    public static float deltaTime => Host.inFixed ? fixedDeltaTime : 1f / 45;
    public static float fixedDeltaTime => 0.02f;
  }

  public static class Debug {
    public static void Log(object message) => Console.WriteLine(message);
  }

  /// <summary>
  /// The player loop that Unity would run, driven by the example and the tests: one call of Frame is
  /// one frame of 1/45 s.
  /// </summary>
  public static class Host {
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> doomed = new List<Object>();
    internal static List<(float at, MonoBehaviour target, string method)> invokes = new List<(float, MonoBehaviour, string)>();
    internal static List<Action> later = new List<Action>();
    internal static float time, fixedTime;
    internal static bool inFixed, paused;
    static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

    /// <summary>While true, AddComponent defers Awake to the first frame, as a scene load does.</summary>
    public static bool loading;
    public static bool quit;
    public static IEnumerable<GameObject> Objects => objects.Where(g => g.activeInHierarchy);

    /// <summary>Clears the scene and every service for a new start, with PlayerPrefs kept in prefsPath.</summary>
    public static void Reset(string prefsPath) {
      PhotonNetwork.Reset();
      foreach (var g in objects) Kill(g);
      objects.Clear(); doomed.Clear(); invokes.Clear(); later.Clear();
      time = fixedTime = 0;
      quit = paused = loading = false;
      Random.rng = new System.Random(1);
      Input.keys.Clear();
      Resources.assets.Clear();
      SceneManagement.SceneManager.active = "Main";
      PlayerPrefs.Load(prefsPath);
      Advertisements.Advertisement.ready = false;
      GoogleMobileAd.Reset();
    }

    public static void Run(float seconds) {
      for (int i = 0; i < Mathf.RoundToInt(seconds * 45) && !quit && !paused; i++) Frame();
    }

    public static void Frame() {
      var calls = later.ToArray();
      later.Clear();
      foreach (var a in calls) a();
      Each(-1);
      time += 1f / 45;
      while (fixedTime + 0.02f <= time + 1e-4f) {
        fixedTime += 0.02f;
        inFixed = true;
        Each(2);
        Physics.Step();
        inFixed = false;
      }
      Each(3);
      var due = invokes.Where(i => i.at <= time).OrderBy(i => i.at).ToList();
      invokes.RemoveAll(i => i.at <= time);
      foreach (var i in due) if (!i.target.destroyed) Call(i.target, i.method, null, false);
      Each(4);
      Input.clicked = false;
      foreach (var o in doomed) {
        if (o is GameObject g) { g.transform.parent_?.children.Remove(g.transform); Kill(g); }
        else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
      }
      doomed.Clear();
      objects.RemoveAll(g => g.destroyed);
    }

    public static void Click(float x, float y) {
      Input.mousePosition = new Vector3(x, y, 0);
      Input.clicked = true;
      Frame();
    }

    public static void Press(KeyCode key, bool down) {
      if (down) Input.keys.Add(key); else Input.keys.Remove(key);
    }

    /// <summary>The app goes to the background (frames stop) or comes back.</summary>
    public static void Pause(bool pause) {
      paused = pause;
      Broadcast("OnApplicationPause", pause);
    }

    static void Kill(GameObject g) {
      g.destroyed = true;
      foreach (var c in g.components) c.destroyed = true;
      foreach (var ch in g.transform.children) Kill(ch.gameObject);
    }

    // Awake for every live component first, then Start, then the hook (FixedUpdate, Update, OnGUI).
    static readonly string[] hookNames = { "Awake", "Start", "FixedUpdate", "Update", "OnGUI" };
    static readonly Dictionary<Type, MethodInfo[]> hookCache = new Dictionary<Type, MethodInfo[]>();

    /// <summary>
    /// The loop calls only Awake, Start, FixedUpdate, Update and OnGUI, with OnGUI once per frame.
    /// Unity also calls OnEnable, OnDisable, LateUpdate and OnDestroy, and calls OnGUI once for
    /// each GUI event.
    /// </summary>
    static void Hook(Component c, int hook) {
      var type = c.GetType();
      if (!hookCache.TryGetValue(type, out var hooks))
        hookCache[type] = hooks = hookNames.Select(n => Methods(type, n).FirstOrDefault(m => m.GetParameters().Length == 0)).ToArray();
      if (hooks[hook] != null) Invoke(hooks[hook], c, null);
    }

    static void Each(int hook) {
      var live = new List<Component>();
      foreach (var g in objects) if (g.activeInHierarchy) live.AddRange(g.components);
      foreach (var c in live) if (!c.awoken && !c.destroyed) Awake(c);
      foreach (var c in live) {
        if (c.destroyed || c is Behaviour b && !b.enabled || !c.gameObject.activeInHierarchy) continue;
        if (!c.started) { c.started = true; Hook(c, 1); }
        if (hook >= 0) Hook(c, hook);
      }
    }

    internal static void Awake(Component c) {
      c.awoken = true;
      Hook(c, 0);
    }

    internal static void Later(Action a) => later.Add(a);

    /// <summary>A message to every active object, as Unity and Photon send them.</summary>
    public static void Broadcast(string method, object arg = null) {
      foreach (var g in objects.Where(g => g.activeInHierarchy).ToArray()) Send(g, method, arg, arg != null);
    }

    internal static void Send(GameObject g, string method, object arg, bool hasArg) {
      foreach (var c in g.components.ToArray()) if (!c.destroyed) Call(c, method, arg, hasArg);
    }

    // A method that takes the argument gets it; one that takes none is called without.
    static void Call(Component c, string name, object arg, bool hasArg) {
      var all = Methods(c.GetType(), name);
      if (all.Length == 0) return;
      var m = all.FirstOrDefault(x => hasArg && x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(arg))
        ?? all.FirstOrDefault(x => x.GetParameters().Length == 0);
      if (m != null) Invoke(m, c, m.GetParameters().Length == 0 ? null : new[] { arg });
    }

    internal static MethodInfo[] Methods(Type type, string name) {
      if (!methods.TryGetValue((type, name), out var found)) {
        var list = new List<MethodInfo>();
        for (var t = type; t != typeof(Component); t = t.BaseType)
          list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(m => m.Name == name));
        methods[(type, name)] = found = list.ToArray();
      }
      return found;
    }

    // As in Unity, an exception in a script is reported and the loop goes on.
    internal static void Invoke(MethodInfo m, object target, object[] args) {
      try { m.Invoke(target, args); }
      catch (TargetInvocationException e) {
        Console.Error.WriteLine($"{e.InnerException.GetType().Name}: {e.InnerException.Message}\n{e.InnerException.StackTrace?.Split('\n')[0]}");
      }
    }
  }
}

namespace UnityEngine.SceneManagement {
  public struct Scene {
    public string name;
    public int buildIndex;
  }

  public static class SceneManager {
    internal static string active = "Main";
    static readonly List<string> built = new List<string> { "Main" };

    public static Scene GetActiveScene() => new Scene { name = active, buildIndex = built.IndexOf(active) };

    /// <summary>Makes the named scene active and removes every object not kept by DontDestroyOnLoad.</summary>
    public static void LoadScene(string name) {
      // Any name is accepted, whereas Unity refuses a scene missing from the build settings. No
      // objects of the new scene are made, and the old root objects go at the end of the frame
      // through Destroy.
      if (!built.Contains(name)) built.Add(name);
      active = name;
      foreach (var g in Host.objects.Where(g => g.transform.parent_ is null && !g.keep)) Object.Destroy(g);
    }
  }
}
