// Stand-in for the Unity engine (UnityEngine): values and services (vectors, colour, maths, random, time, log,
// PlayerPrefs in memory, Resources, input, screen, application, layers, 2D line and point tests). Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
  public struct Vector2
  {
    public float x, y;

    public Vector2(float x, float y)
    {
      this.x = x;
      this.y = y;
    }

    public static Vector2 zero
    {
      get { return new Vector2(0, 0); }
    }

    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
    public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
    public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
    public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

    public override string ToString()
    {
      return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ")";
    }
  }

  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z = 0)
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

    public float this[int i]
    {
      get { return i == 0 ? x : i == 1 ? y : z; }
      set
      {
        if(i == 0) x = value;
        else if(i == 1) y = value;
        else z = value;
      }
    }

    public float magnitude
    {
      get { return Mathf.Sqrt(x * x + y * y + z * z); }
    }

    public static Vector3 Scale(Vector3 a, Vector3 b)
    {
      return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
    public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

    public override string ToString()
    {
      return "(" + x.ToString("F2") + ", " + y.ToString("F2") + ", " + z.ToString("F2") + ")";
    }
  }

  public struct Quaternion
  {
    internal Vector3 eulerAngles;

    public static Quaternion Euler(float x, float y, float z)
    {
      return new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }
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

    public static Color black
    {
      get { return new Color(0, 0, 0); }
    }

    public static Color white
    {
      get { return new Color(1, 1, 1); }
    }

    public override string ToString()
    {
      return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")";
    }
  }

  public struct Rect
  {
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }
  }

  public static class Mathf
  {
    public const float PI = (float)Math.PI;
    public const float Deg2Rad = PI / 180;

    public static float Sin(float f) { return (float)Math.Sin(f); }
    public static float Cos(float f) { return (float)Math.Cos(f); }
    public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
    public static float Abs(float f) { return Math.Abs(f); }
    public static float Max(float a, float b) { return Math.Max(a, b); }
    public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }

    public static float Repeat(float t, float length)
    {
      return t - (float)Math.Floor(t / length) * length;
    }
  }

  public static class Random
  {
    private static System.Random rnd = new System.Random(1);

    internal static void seed(int s)
    {
      rnd = new System.Random(s);
    }

    // 不含上限
    public static int Range(int min, int max)
    {
      return max <= min ? min : rnd.Next(min, max);
    }

    public static float Range(float min, float max)
    {
      return min + (float)rnd.NextDouble() * (max - min);
    }
  }

  public static class Time
  {
    public static float deltaTime { get; internal set; }
  }

  public static class Debug
  {
    public static void Log(object message)
    {
      Console.WriteLine(message);
    }

    public static void LogError(object message)
    {
      Engine.errors.Add(message + "");
      Console.WriteLine("Error: " + message);
    }
  }

  public static class PlayerPrefs
  {
    private static Dictionary<string, int> ints = new Dictionary<string, int>();

    public static int GetInt(string key, int defaultValue = 0)
    {
      int v;
      return ints.TryGetValue(key, out v) ? v : defaultValue;
    }

    public static void SetInt(string key, int value)
    {
      ints[key] = value;
    }

    public static void DeleteAll()
    {
      ints.Clear();
    }
  }

  public static class Resources
  {
    // 没有该资源时为 null
    public static Object Load(string path)
    {
      Object o;
      return Engine.assets.TryGetValue(path, out o) ? o : null;
    }
  }

  public static class Input
  {
    internal static bool held;
    internal static int downFrame;

    public static Vector3 acceleration { get; internal set; }
    public static Vector3 mousePosition { get; internal set; }

    public static bool GetMouseButton(int button)
    {
      return held;
    }

    public static bool GetMouseButtonDown(int button)
    {
      return held && downFrame == Engine.frame;
    }
  }

  public static class Screen
  {
    public static int width = 720, height = 1280;
    public static float brightness = 1;
  }

  public enum SystemLanguage { Chinese, ChineseSimplified, English }

  public enum RuntimePlatform { OSXEditor, Android, IPhonePlayer }

  public static class Application
  {
    public static SystemLanguage systemLanguage = SystemLanguage.ChineseSimplified;
    public static RuntimePlatform platform = RuntimePlatform.Android;
  }

  public static class LayerMask
  {
    private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ground", "playing", "end" };

    public static int NameToLayer(string layerName)
    {
      return Array.IndexOf(names, layerName);
    }
  }

  public struct RaycastHit2D
  {
    public Collider2D collider;

    public static implicit operator bool(RaycastHit2D hit)
    {
      return hit.collider;
    }
  }

  // 只有方形碰撞体, 不计旋转
  public static class Physics2D
  {
    private static IEnumerable<BoxCollider2D> colliders(int layerMask)
    {
      foreach(var go in Engine.scene.ToArray())
      {
        if(!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
        foreach(var c in go.GetComponents<BoxCollider2D>())
        {
          if(c.enabled) yield return c;
        }
      }
    }

    private static void bounds(BoxCollider2D c, out Vector2 min, out Vector2 max)
    {
      var s = c.transform.lossyScale;
      Vector2 center = c.transform.position + Vector3.Scale(s, c.offset);
      var half = new Vector2(Math.Abs(c.size.x * s.x) / 2, Math.Abs(c.size.y * s.y) / 2);
      min = center - half;
      max = center + half;
    }

    public static Collider2D OverlapPoint(Vector2 point, int layerMask)
    {
      foreach(var c in colliders(layerMask))
      {
        Vector2 min, max;
        bounds(c, out min, out max);
        if(point.x >= min.x && point.x <= max.x && point.y >= min.y && point.y <= max.y) return c;
      }
      return null;
    }

    public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask)
    {
      foreach(var c in colliders(layerMask))
      {
        Vector2 min, max;
        bounds(c, out min, out max);
        // 线段与方形相交
        float t0 = 0, t1 = 1;
        var d = end - start;
        for(int i = 0; i < 2; i++)
        {
          float p = i == 0 ? start.x : start.y, dp = i == 0 ? d.x : d.y;
          float lo = i == 0 ? min.x : min.y, hi = i == 0 ? max.x : max.y;
          if(dp == 0)
          {
            if(p < lo || p > hi) t0 = 2;
            continue;
          }
          float a = (lo - p) / dp, b = (hi - p) / dp;
          t0 = Math.Max(t0, Math.Min(a, b));
          t1 = Math.Min(t1, Math.Max(a, b));
        }
        if(t0 <= t1) return new RaycastHit2D { collider = c };
      }
      return new RaycastHit2D();
    }
  }
}
