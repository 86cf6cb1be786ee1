// Stand-in for the rest of the Unity engine that the scripts call (UnityEngine): the application,
// screen, saved prefs, resources, input, immediate GUI, and the parts that hold what they are given
// (animator, audio, renderers, materials, textures). Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
  public enum RuntimePlatform { WindowsEditor, Android, IPhonePlayer }
  public enum SystemLanguage { English, Korean }
  public enum KeyCode { Return }

  public static class Application {
    /// <summary>Set by the host.</summary>
    public static RuntimePlatform platform;
    /// <summary>Set by the host.</summary>
    public static string version = "";
    public static int targetFrameRate;
    public static SystemLanguage systemLanguage =>
      (Environment.GetEnvironmentVariable("LANG") ?? "").StartsWith("ko") ? SystemLanguage.Korean : SystemLanguage.English;
    /// <summary>Ends the host's loop.</summary>
    public static void Quit() => Host.quit = true;
  }

  public static class Screen {
    /// <summary>
    /// Fixed at 1280 by 720 in this stub, while Unity reports the real screen or window size.
    /// </summary>
    public static int width => 1280;
    public static int height => 720;
    public static int sleepTimeout;
  }

  public static class SleepTimeout {
    public const int NeverSleep = -1;
  }

  /// <summary>Kept in the file that the host names, written on every change.</summary>
  public static class PlayerPrefs {
    static string path;
    static Dictionary<string, int> values = new Dictionary<string, int>();

    internal static void Load(string file) {
      path = file;
      values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
    }

    public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) ? v : defaultValue;
    /// <summary>
    /// Each call rewrites the whole file at once here, unlike Unity, which keeps changes in memory
    /// until Save or the application quits.
    /// </summary>
    public static void SetInt(string key, int value) { values[key] = value; Save(); }
    public static void Save() => File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
  }

  public static class Resources {
    internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

    public static Object Load(string path) => assets.TryGetValue(path, out var o) ? o : null;

    /// <summary>The host registers a prefab or an asset; a prefab leaves the scene.</summary>
    public static void Register(string path, Object asset) {
      assets[path] = asset;
      if (asset is GameObject g) Host.objects.RemoveAll(o => o.transform.Within(g.transform));
    }
  }

  public static class Input {
    internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
    internal static bool clicked;
    public static Vector3 mousePosition;
    public static bool GetKey(KeyCode key) => keys.Contains(key);
    /// <summary>
    /// Only button 0 can ever be down in this stub; Unity also reports the right and middle
    /// buttons.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && clicked;
  }

  public static class GUI {
    public static Color color = Color.white;
    /// <summary>True in the frame of a click inside the rectangle (measured from the top left).</summary>
    public static bool Button(Rect position, string text) =>
      Input.clicked && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
  }

  public class Animator : Behaviour {
    Dictionary<string, object> values = new Dictionary<string, object>();
    public void SetBool(string name, bool value) => values[name] = value;
    public bool GetBool(string name) => values.TryGetValue(name, out var v) && (bool)v;
    public void SetInteger(string name, int value) => values[name] = value;
    public int GetInteger(string name) => values.TryGetValue(name, out var v) ? (int)v : 0;
    public void SetFloat(string name, float value) => values[name] = value;
    public float GetFloat(string name) => values.TryGetValue(name, out var v) ? (float)v : 0;
    internal override void Copied() => values = new Dictionary<string, object>(values);
  }

  public class AudioClip : Object {
    public float length;
    public AudioClip(string name, float length) { this.name = name; this.length = length; }
  }

  public class AudioSource : Behaviour {
    public AudioClip clip;
    public bool loop, playOnAwake = true;
    public float volume = 1;
    float since = -1;
    public bool isPlaying => since >= 0 && clip is not null && (loop || Time.time < since + clip.length);
    public void Play() => since = Time.time;
    public void Stop() => since = -1;
  }

  public class AudioListener : Behaviour { }

  public class ParticleSystem : Component {
    public void Play() { }
  }

  public class TextMesh : Component {
    public string text = "";
  }

  public class Renderer : Behaviour {
    public Material material;
  }

  public class MeshRenderer : Renderer { }
  public class SkinnedMeshRenderer : Renderer { }

  public class Shader : Object {
    public static void WarmupAllShaders() { }
  }

  public class Material : Object {
    public Texture mainTexture;
    public Material(Shader shader) { }
    /// <summary>
    /// The property name is ignored here: any name replaces the main texture, unlike Unity, which
    /// sets the named property.
    /// </summary>
    public void SetTexture(string name, Texture texture) => mainTexture = texture;
  }

  public class Texture : Object {
    public int width, height;
  }

  public class Texture2D : Texture {
    public Texture2D(int width, int height) { this.width = width; this.height = height; }
  }

  public class Sprite : Object {
    public Texture2D texture;
    /// <summary>
    /// The rect and pivot are dropped here; Unity keeps both on the sprite.
    /// </summary>
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture };
  }
}

namespace UnityEngine.UI {
  public class Text : Behaviour {
    public string text = "";
    public Color color = Color.white;
    float from = 1, to = 1, since, duration;

    /// <summary>The alpha now: it reaches the target of CrossFadeAlpha after its duration.</summary>
    public float alpha => Time.time >= since + duration ? to : from + (to - from) * (Time.time - since) / duration;

    /// <summary>
    /// ignoreTimeScale is ignored here; the fade always runs on Time.time.
    /// </summary>
    public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) {
      from = this.alpha;
      to = alpha;
      since = Time.time;
      this.duration = duration;
    }
  }

  public class Slider : Behaviour {
    float value_;
    /// <summary>Kept within the default range, 0..1.</summary>
    public float value { get => value_; set => value_ = Math.Clamp(value, 0f, 1f); }
  }

  public class Image : Behaviour {
    public Sprite sprite;
  }

  public class Button : Behaviour { }

  public class InputField : Behaviour {
    public string text = "";
  }
}
