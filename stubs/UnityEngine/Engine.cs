// The stand-in's own class, not Unity API: what Unity's player does around the scripts. It holds the scene,
// stores the assets that Resources.Load finds, sets the input (tilt, touch) and steps the frame loop in fixed steps:
// Start, FixedUpdate, the bodies' velocity, Update, invokes, coroutines, tweens. A script's exception is logged, as in Unity.
using System;
using System.Collections.Generic;
using System.Reflection;
using DG.Tweening;
using GoogleMobileAds.Api;
using UnityEngine.Advertisements;

namespace UnityEngine
{
  public static class Engine
  {
    public const float fixedDeltaTime = 0.02f;

    internal static List<GameObject> scene = new List<GameObject>();
    internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
    internal static List<Coroutine> coroutines = new List<Coroutine>();
    internal static List<Invoke> invokes = new List<Invoke>();
    internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();
    internal static double time;
    internal static int frame;

    // Debug.LogError 记下的内容
    public static List<string> errors = new List<string>();

    internal class Invoke
    {
      public MonoBehaviour owner;
      public string methodName;
      public double at;
      public float rate;
    }

    // 新的空场景, 如同重新启动
    public static void reset()
    {
      scene.Clear();
      behaviours.Clear();
      coroutines.Clear();
      invokes.Clear();
      assets.Clear();
      errors.Clear();
      time = 0;
      frame = 0;
      PlayerPrefs.DeleteAll();
      Random.seed(1);
      DOTween.KillAll();
      Input.acceleration = Vector3.zero;
      Input.held = false;
      Screen.brightness = 1;
      Advertisement.result = ShowResult.Finished;
      BannerView.showing = false;
      Advertisement.shown = 0;
    }

    // 资源: Resources.Load(path) 得到它; 它不在场景中
    public static void store(string path, GameObject asset)
    {
      asset.unlist(false);
      assets[path] = asset;
    }

    public static void tilt(Vector3 acceleration)
    {
      Input.acceleration = acceleration;
    }

    // 手指按下(屏幕坐标), 移动, 抬起
    public static void press(Vector2 screenPoint)
    {
      Input.held = true;
      Input.mousePosition = screenPoint;
      Input.downFrame = frame + 1;
    }

    public static void move(Vector2 screenPoint)
    {
      Input.mousePosition = screenPoint;
    }

    public static void release()
    {
      Input.held = false;
    }

    // 点击世界坐标上的一点, 一帧
    public static void tap(Vector2 worldPoint)
    {
      press(Camera.main.WorldToScreenPoint(worldPoint));
      step(fixedDeltaTime);
      release();
    }

    public static void step(float seconds)
    {
      int n = Math.Max(1, (int)Math.Round(seconds / fixedDeltaTime));
      for(int i = 0; i < n; i++) frameStep();
    }

    private static bool live(MonoBehaviour m)
    {
      return m && m.enabled && m.gameObject.activeInHierarchy;
    }

    private static void frameStep()
    {
      frame++;
      time += fixedDeltaTime;
      Time.deltaTime = fixedDeltaTime;

      foreach(var m in behaviours.ToArray())
      {
        if(live(m) && m.awoken && !m.started)
        {
          m.started = true;
          call(m, "Start");
        }
      }
      foreach(var m in behaviours.ToArray())
      {
        if(live(m) && m.started) call(m, "FixedUpdate");
      }
      foreach(var go in scene.ToArray())
      {
        var rb = go.GetComponent<Rigidbody2D>();
        if(rb && go.activeInHierarchy)
        {
          rb.velocity = rb.velocity + new Vector2(0, -9.81f * rb.gravityScale * fixedDeltaTime);
          go.transform.position = go.transform.position + (Vector3)(rb.velocity * fixedDeltaTime);
        }
      }
      foreach(var m in behaviours.ToArray())
      {
        if(live(m) && m.started) call(m, "Update");
      }
      foreach(var i in invokes.ToArray())
      {
        if(invokes.Contains(i) && time >= i.at - 1e-6)
        {
          i.at += i.rate;
          call(i.owner, i.methodName);
        }
      }
      resumeAll(false);
      DOTween.update(fixedDeltaTime);
      resumeAll(true);
    }

    private static void resumeAll(bool endOfFrame)
    {
      foreach(var co in coroutines.ToArray())
      {
        if(!coroutines.Contains(co)) continue;
        if(!co.owner || !co.owner.gameObject.activeInHierarchy)
        {
          coroutines.Remove(co);
        }
        else if(co.endOfFrame == endOfFrame && (endOfFrame || co.frame < frame && time >= co.resumeAt - 1e-6))
        {
          resume(co);
        }
      }
    }

    internal static void resume(Coroutine co)
    {
      bool more = false;
      try
      {
        more = co.routine.MoveNext();
      }
      catch(Exception e)
      {
        Debug.LogError(e);
      }
      if(!more)
      {
        coroutines.Remove(co);
        return;
      }
      var y = co.routine.Current;
      co.frame = frame;
      co.endOfFrame = y is WaitForEndOfFrame;
      co.resumeAt = y is WaitForSeconds w ? time + w.seconds : 0;
    }

    // 按名称调用脚本的方法, 异常记入日志
    internal static void call(MonoBehaviour m, string methodName, object arg = null)
    {
      if(!m) return;
      foreach(var mi in m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
      {
        if(mi.Name != methodName || mi.GetParameters().Length > 1) continue;
        try
        {
          mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg });
        }
        catch(TargetInvocationException e)
        {
          Debug.LogError(e.InnerException);
        }
        return;
      }
    }

    // 补间等回调, 异常记入日志
    internal static void run(Action a)
    {
      try
      {
        a?.Invoke();
      }
      catch(Exception e)
      {
        Debug.LogError(e);
      }
    }
  }
}
