// Stand-in for the Unity engine (UnityEngine): a plain tree of objects and components with
// messages, coroutines, frames, settings and JSON files, as much as the scripts and the console
// host use. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text.Json;
using System.Threading;

namespace UnityEngine
{
  public class Object
  {
    public string name;
  }

  public class SerializeField : Attribute
  {
  }

  public class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();
    private bool active = true;

    public GameObject(string name)
    {
      this.name = name;
      this.transform = this.AddComponent<Transform>();
      Engine.objects.Add(this);
    }

    public Transform transform { get; }
    public bool activeSelf => this.active;
    public bool activeInHierarchy => this.active && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Unlike Unity, activating or deactivating sends no OnEnable or OnDisable, and activating
    /// calls no Awake or Start.
    /// </summary>
    public void SetActive(bool value)
    {
      this.active = value;
      if (!value)
      {
        // Coroutines end with their object.
        Engine.coroutines.RemoveAll(coroutine => !coroutine.owner.gameObject.activeInHierarchy);
      }
    }

    public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Unity calls Awake and OnEnable on a newly added component; this stub calls neither.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
      var component = new T { gameObject = this };
      this.components.Add(component);
      return component;
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }
    public Transform transform => this.gameObject.transform;
    public T GetComponent<T>() => this.gameObject.GetComponent<T>();
    /// <summary>
    /// Unity's parameterless GetComponentInChildren skips inactive objects; this one can return a
    /// component from an inactive object.
    /// </summary>
    public T GetComponentInChildren<T>() => this.GetComponentsInChildren<T>().FirstOrDefault();

    /// <summary>
    /// This object's and those below it, inactive ones too.
    /// </summary>
    public T[] GetComponentsInChildren<T>() => this.transform.SelfAndBelow().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
  }

  public class Transform : Component
  {
    private readonly List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }
    public int childCount => this.children.Count;
    public Transform GetChild(int index) => this.children[index];
    public Transform Find(string childName) => this.children.FirstOrDefault(child => child.gameObject.name == childName);

    public void SetParent(Transform newParent)
    {
      this.parent?.children.Remove(this);
      this.parent = newParent;
      newParent?.children.Add(this);
    }

    internal IEnumerable<Transform> SelfAndBelow() => new[] { this }.Concat(this.children.SelectMany(child => child.SelfAndBelow()));
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class MonoBehaviour : Behaviour
  {
    /// <summary>
    /// Runs the first step now and the others in the frames that follow.
    /// </summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      if (!this.gameObject.activeInHierarchy)
      {
        Debug.LogError("Coroutine couldn't be started because the game object '" + this.gameObject.name + "' is inactive!");
        return null;
      }
      var coroutine = new Coroutine(this, routine);
      Engine.coroutines.Add(coroutine);
      coroutine.Step();
      return coroutine;
    }

    public void StopAllCoroutines() => Engine.coroutines.RemoveAll(coroutine => coroutine.owner == this);
  }

  public class Coroutine
  {
    internal readonly MonoBehaviour owner;
    private readonly IEnumerator routine;
    private float resumeTime;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
      this.owner = owner;
      this.routine = routine;
    }

    internal void Step()
    {
      if (Time.time < this.resumeTime)
      {
        return;
      }
      // Only WaitForSeconds delays the routine. Unlike Unity, a yielded Coroutine is not waited
      // for, and any other value resumes the routine on the next frame.
      if (!this.routine.MoveNext())
      {
        Engine.coroutines.Remove(this);
      }
      else if (this.routine.Current is WaitForSeconds wait)
      {
        this.resumeTime = Time.time + wait.seconds;
      }
    }
  }

  public class WaitForSeconds
  {
    internal readonly float seconds;

    public WaitForSeconds(float seconds)
    {
      this.seconds = seconds;
    }
  }

  public class WaitForEndOfFrame
  {
  }

  public static class Time
  {
    public static float timeScale = 1;
    public static float deltaTime;
    public static float time;
  }

  /// <summary>
  /// The engine's part for the host: the scene's objects, the Start and other messages, and frames.
  /// </summary>
  public static class Engine
  {
    public const float FrameTime = 0.05f;
    internal static readonly List<GameObject> objects = new List<GameObject>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

    public static IEnumerable<GameObject> Roots => objects.Where(o => o.transform.parent == null);

    public static void Start() => SendMessage("Start");

    /// <summary>
    /// Calls the method of that name on every MonoBehaviour of an active object that has one.
    /// </summary>
    public static void SendMessage(string methodName, params object[] args)
    {
      var behaviours = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
      foreach (var behaviour in behaviours)
      {
        behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, args);
      }
    }

    /// <summary>
    /// Plays frames in real time for that many seconds, resuming the coroutines in each.
    /// </summary>
    public static void Play(float seconds)
    {
      for (int frame = (int)Math.Round(seconds / FrameTime); frame > 0; --frame)
      {
        Thread.Sleep((int)(FrameTime * 1000));
        Time.deltaTime = FrameTime * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (var coroutine in coroutines.ToList())
        {
          if (coroutines.Contains(coroutine))
          {
            coroutine.Step();
          }
        }
      }
    }

    /// <summary>
    /// Drops the whole scene.
    /// </summary>
    public static void Clear()
    {
      objects.Clear();
      coroutines.Clear();
    }
  }

  public class Animator : Behaviour
  {
    /// <summary>
    /// The state that each trigger moves to, filled by the scene.
    /// </summary>
    public readonly Dictionary<string, string> controller = new Dictionary<string, string>();
    private int stateHash;

    /// <summary>
    /// This uses string.GetHashCode, not Unity's hash, so the values differ from Unity's and can
    /// change between runs.
    /// </summary>
    public static int StringToHash(string name) => name.GetHashCode();

    public void SetTrigger(string name)
    {
      // The state changes at once, whereas in Unity a trigger takes effect in a later Animator
      // update.
      if (this.controller.TryGetValue(name, out var state))
      {
        this.stateHash = StringToHash(state);
      }
    }

    /// <summary>
    /// layerIndex is ignored, and before any trigger the hash is 0.
    /// </summary>
    public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { shortNameHash = this.stateHash };
  }

  public struct AnimatorStateInfo
  {
    public int shortNameHash;
  }

  public struct Color
  {
    public float r;
    public float g;
    public float b;
    public float a;

    public static Color black => new Color { a = 1 };
    public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
  }

  public class CanvasGroup : Behaviour
  {
    public float alpha = 1;
  }

  public enum NetworkReachability
  {
    NotReachable,
    ReachableViaLocalAreaNetwork
  }

  public static class Application
  {
    private static NetworkReachability? reachability;

    /// <summary>
    /// Unity's persistentDataPath is read-only and chosen per platform; here it can be set and
    /// defaults to "data" under the working directory.
    /// </summary>
    public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "data");

    /// <summary>
    /// The machine's network unless set.
    /// </summary>
    public static NetworkReachability internetReachability
    {
      get => reachability ?? (NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable);
      // Unity's internetReachability is read-only; this stub lets code set it.
      set => reachability = value;
    }
  }

  public static class Debug
  {
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
  }

  public static class JsonUtility
  {
    private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
    /// <summary>
    /// Uses System.Text.Json, which also writes public properties and needs no [Serializable],
    /// unlike Unity's JsonUtility.
    /// </summary>
    public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), Options);
    public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);
  }

  /// <summary>
  /// Kept in prefs.json in Application.persistentDataPath.
  /// </summary>
  public static class PlayerPrefs
  {
    private static Dictionary<string, string> values;
    private static string loadedFrom;

    private static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

    private static Dictionary<string, string> Values
    {
      get
      {
        if (loadedFrom != FilePath)
        {
          loadedFrom = FilePath;
          values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
        }
        return values;
      }
    }

    public static bool HasKey(string key) => Values.ContainsKey(key);
    public static string GetString(string key) => Values.TryGetValue(key, out var value) ? value : "";
    public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
    public static void SetInt(string key, int value) => Values[key] = value.ToString();

    public static void Save()
    {
      Directory.CreateDirectory(Application.persistentDataPath);
      File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }
  }
}

namespace UnityEngine.Events
{
  public class UnityEvent
  {
    private Action calls;
    public void AddListener(Action call) => this.calls += call;
    public void Invoke() => this.calls?.Invoke();
  }
}

namespace UnityEngine.UI
{
  public class Graphic : Behaviour
  {
    public Color color = Color.white;
  }

  public class Text : Graphic
  {
    public string text = "";
  }

  public class Image : Graphic
  {
  }

  public class Button : Behaviour
  {
    public readonly Events.UnityEvent onClick = new Events.UnityEvent();
  }
}
