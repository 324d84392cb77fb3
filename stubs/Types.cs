// A plain stand-in for the Unity engine's simple types, not Unity itself: maths, time, screen, saved
// settings, audio, rendering, colliders and attributes, with only what the game's scripts call.
// Sounds and opened addresses are printed, one line each.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

    public static Vector3 zero => default;
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
}

public struct Quaternion
{
    public static Quaternion identity => default;
}

public static class Random
{
    static readonly System.Random random = new();

    public static int Range(int min, int max) => random.Next(min, max);
    /// <summary>
    /// Unlike Unity, whose float Range can return max, this returns values from min up to but not
    /// including max.
    /// </summary>
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);

    public static Vector3 onUnitSphere
    {
        get
        {
            Vector3 v;
            do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.magnitude is 0f or > 1f);
            return v * (1 / v.magnitude);
        }
    }
}

public static class Mathf
{
    public static float Abs(float f) => Math.Abs(f);
}

public static class Time
{
    public static float deltaTime { get; internal set; }
}

public static class Screen
{
    /// <summary>
    /// These sizes are fixed in this stub, whereas Unity reports the real screen or window size.
    /// </summary>
    public static int width => 1080;
    public static int height => 1920;
}

// Kept in memory for the run.
public static class PlayerPrefs
{
    static readonly Dictionary<string, float> prefs = new();

    public static float GetFloat(string key, float defaultValue) => prefs.GetValueOrDefault(key, defaultValue);
    public static void SetFloat(string key, float value) => prefs[key] = value;
    public static void DeleteAll() => prefs.Clear();
}

public static class Application
{
    public static void OpenURL(string url) => Console.WriteLine("Opens " + url);
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
}

public class Canvas : Behaviour { }
public class Material : Object { }
public class Sprite : Object { }
public class Renderer : Behaviour { public Material material; }
public class MeshRenderer : Renderer { }
public class Collider2D : Behaviour { }
public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
public class AudioClip : Object { public float length; }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float volume = 1;
    public bool loop;

    public void Play() => Console.WriteLine($"{name} plays {clip} at volume {volume}");
    public void PlayOneShot(AudioClip clip, float volumeScale) => Console.WriteLine($"{name} plays {clip} at volume {volume * volumeScale}");
}

public class WaitForSeconds
{
    internal float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class DefaultExecutionOrder : Attribute
{
    public int order;
    public DefaultExecutionOrder(int order) => this.order = order;
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

public class SerializeField : Attribute { }
