// Stand-in for the Unity engine, not rebuilt here: only what src/ calls, and the host's frame call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    public static GameObject Instantiate(GameObject original)
    {
        GameObject copy = (GameObject)original.MemberwiseClone();
        copy.name += "(Clone)";
        GameObject.scene.Add(copy);
        return copy;
    }

    /// <summary>
    /// Removes at once, unlike Unity, which destroys at the end of the frame; an object that is not
    /// a GameObject is left alone here, where Unity would destroy it.
    /// </summary>
    public static void Destroy(Object obj)
    {
        GameObject.scene.Remove(obj as GameObject);
    }
}

public class GameObject : Object
{
    public static List<GameObject> scene = new List<GameObject>();
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        scene.Add(this);
    }

    public void SetActive(bool value)
    {
        activeSelf = value;
    }

    public static GameObject Find(string name)
    {
        return scene.Find(g => g.activeSelf && g.name == name);
    }
}

public class MonoBehaviour : Object
{
    public static List<MonoBehaviour> all = new List<MonoBehaviour>();
    // Each running coroutine and the scaled time it resumes at.
    public static Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();
    bool started;

    public MonoBehaviour()
    {
        all.Add(this);
    }

    /// <summary>
    /// Only WaitForSeconds yields work here; yielding null throws an InvalidCastException, while
    /// Unity waits one frame.
    /// </summary>
    public static void StartCoroutine(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines[routine] = Time.time + ((WaitForSeconds)routine.Current).seconds;
        }
    }

    void Call(string method)
    {
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    // The host's call: runs one frame of that length, with that key pressed in it.
    public static void Frame(float seconds, KeyCode? key = null)
    {
        Input.down = key;
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (MonoBehaviour b in all.ToArray())
        {
            if (!b.started)
            {
                b.started = true;
                b.Call("Start");
            }
        }
        foreach (MonoBehaviour b in all.ToArray())
        {
            b.Call("Update");
        }
        foreach (IEnumerator routine in routines.Keys.ToArray())
        {
            if (routines[routine] <= Time.time)
            {
                routines.Remove(routine);
                StartCoroutine(routine);
            }
        }
        Input.down = null;
    }
}

public class WaitForSeconds
{
    public float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public class Time
{
    public static float timeScale = 1f;
    public static float deltaTime;
    public static float time;
}

public enum KeyCode
{
    Escape
}

public class Input
{
    public static KeyCode? down;

    public static bool GetKeyDown(KeyCode key)
    {
        return down == key;
    }
}

public class Mathf
{
    public static float Floor(float f)
    {
        return (float)Math.Floor(f);
    }
}

public class SleepTimeout
{
    public const int NeverSleep = -1;
}

public class Screen
{
    public static int sleepTimeout;
}

public class Debug
{
    public static void Log(object message)
    {
        Console.WriteLine(message);
    }
}

public class AudioSource : Object
{
    public void Play()
    {
        Debug.Log("AudioSource " + name + " plays");
    }
}

public class PlayerPrefs
{
    /// <summary>
    /// Held in memory only, unlike Unity, which saves values to disk.
    /// </summary>
    static Dictionary<string, int> values = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue)
    {
        return values.TryGetValue(key, out int value) ? value : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
        values[key] = value;
    }
}

public class Resources
{
    /// <summary>
    /// Never null, unlike Unity for a missing asset: any path gives a blank GameObject named after
    /// it.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        GameObject blank = new GameObject(path);
        GameObject.scene.Remove(blank);
        return blank as T;
    }
}

public class Application
{
    public static Action[] scenes;
    public static int loadedLevel;

    public static void LoadLevel(int index)
    {
        GameObject.scene.Clear();
        MonoBehaviour.all.Clear();
        MonoBehaviour.routines.Clear();
        loadedLevel = index;
        scenes[index]();
    }
}
