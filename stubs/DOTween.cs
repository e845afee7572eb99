// Working replacement for DOTween (DG.Tweening), which no package registry here serves: real tweens of the members
// the game uses, advanced by Engine's loop. Every ease takes a linear path. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
  public delegate void TweenCallback();

  public enum Ease { Unset, Linear, InSine, InOutQuad, InBack, InElastic, OutElastic, InOutElastic, InBounce }

  public enum LoopType { Restart, Yoyo }

  public enum RotateMode { Fast, FastBeyond360 }

  public class Tween
  {
    internal object target;
    internal Func<Vector3> getter;
    internal Action<Vector3> setter;
    internal Vector3 endValue;
    internal int axis = -1;    // 只改一个分量时为 0, 1, 2
    internal RotateMode? rotate;
    internal float shake;
    private Vector3 startValue, change;
    private float duration, delay, elapsed;
    private int loops = 1;
    private LoopType loopType;
    private bool relative, started, paused;
    internal bool killed;
    private TweenCallback onStart, onUpdate, onComplete;

    internal Tween(object target, float duration)
    {
      this.target = target;
      this.duration = duration;
      DOTween.tweens.Add(this);
    }

    public Tween SetEase(Ease ease) { return this; }
    public Tween SetRelative() { relative = true; return this; }
    public Tween SetDelay(float delay) { this.delay = delay; return this; }
    public Tween SetLoops(int loops, LoopType loopType = LoopType.Restart) { this.loops = loops; this.loopType = loopType; return this; }
    public Tween OnStart(TweenCallback action) { onStart = action; return this; }
    public Tween OnUpdate(TweenCallback action) { onUpdate = action; return this; }
    public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

    internal void pause(bool value)
    {
      paused = value;
    }

    // 延迟之后才取起始值
    private void startup()
    {
      startValue = getter();
      var end = relative ? startValue + endValue : endValue;
      change = end - startValue;
      if(rotate == RotateMode.Fast && !relative)
      {
        for(int i = 0; i < 3; i++) change[i] = Mathf.Repeat(change[i] + 180, 360) - 180;
      }
    }

    private void apply(float p)
    {
      var v = startValue + change * p;
      if(shake > 0 && p < 1)
      {
        v = v + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * (shake * (1 - p));
      }
      if(axis >= 0)
      {
        var cur = getter();
        cur[axis] = v[axis];
        v = cur;
      }
      setter(v);
    }

    internal void update(float dt)
    {
      var o = target as UnityEngine.Object;
      if(!ReferenceEquals(o, null) && !o)
      {
        killed = true;
        return;
      }
      if(paused) return;
      elapsed += dt;
      float t = elapsed - delay;
      if(t < 0) return;
      if(!started)
      {
        started = true;
        startup();
        Engine.run(() => onStart?.Invoke());
      }
      int cycle = duration > 0 ? (int)Math.Floor(t / duration) : loops;
      bool done = loops >= 0 && cycle >= loops;
      float p;
      if(done)
      {
        p = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1;
      }
      else
      {
        p = (t - cycle * duration) / duration;
        if(loopType == LoopType.Yoyo && cycle % 2 == 1) p = 1 - p;
      }
      apply(p);
      Engine.run(() => onUpdate?.Invoke());
      if(done && !killed)
      {
        killed = true;
        Engine.run(() => onComplete?.Invoke());
      }
    }
  }

  public static class DOTween
  {
    internal static List<Tween> tweens = new List<Tween>();

    public static void KillAll()
    {
      tweens.Clear();
    }

    // 同一目标的补间并行
    internal static void update(float dt)
    {
      foreach(var t in tweens.ToArray())
      {
        if(!t.killed) t.update(dt);
      }
      tweens.RemoveAll(t => t.killed);
    }

    internal static int each(object target, Action<Tween> action)
    {
      int n = 0;
      foreach(var t in tweens)
      {
        if(!t.killed && t.target == target)
        {
          action(t);
          n++;
        }
      }
      return n;
    }
  }

  public static class ShortcutExtensions
  {
    private static Tween to(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, int axis = -1)
    {
      return new Tween(target, duration) { getter = getter, setter = setter, endValue = endValue, axis = axis };
    }

    private static Tween move(Transform t, Vector3 endValue, float duration, int axis)
    {
      return to(t, () => t.position, v => t.position = v, endValue, duration, axis);
    }

    private static Tween scale(Transform t, Vector3 endValue, float duration, int axis)
    {
      return to(t, () => t.localScale, v => t.localScale = v, endValue, duration, axis);
    }

    public static Tween DOMove(this Transform t, Vector3 endValue, float duration) { return move(t, endValue, duration, -1); }
    public static Tween DOMoveX(this Transform t, float endValue, float duration) { return move(t, new Vector3(endValue, 0), duration, 0); }
    public static Tween DOMoveY(this Transform t, float endValue, float duration) { return move(t, new Vector3(0, endValue), duration, 1); }
    public static Tween DOScale(this Transform t, Vector3 endValue, float duration) { return scale(t, endValue, duration, -1); }
    public static Tween DOScaleX(this Transform t, float endValue, float duration) { return scale(t, new Vector3(endValue, 0), duration, 0); }
    public static Tween DOScaleY(this Transform t, float endValue, float duration) { return scale(t, new Vector3(0, endValue), duration, 1); }

    public static Tween DOLocalMoveY(this Transform t, float endValue, float duration)
    {
      return to(t, () => t.localPosition, v => t.localPosition = v, new Vector3(0, endValue), duration, 1);
    }

    public static Tween DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
    {
      var tw = to(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);
      tw.rotate = mode;
      return tw;
    }

    public static Tween DOFade(this Material m, float endValue, float duration)
    {
      return to(m, () => new Vector3(m.color.a, 0), v => m.color = new Color(m.color.r, m.color.g, m.color.b, v.x), new Vector3(endValue, 0), duration);
    }

    public static Tween DOFade(this SpriteRenderer s, float endValue, float duration)
    {
      return to(s, () => new Vector3(s.color.a, 0), v => s.color = new Color(s.color.r, s.color.g, s.color.b, v.x), new Vector3(endValue, 0), duration);
    }

    // 抖动后回到原处
    public static Tween DOShakePosition(this Camera c, float duration, float strength, int vibrato, float randomness)
    {
      var t = c.transform;
      var tw = to(c, () => t.position, v => t.position = v, Vector3.zero, duration);
      tw.SetRelative();
      tw.shake = strength;
      return tw;
    }

    public static int DOKill(this Transform t, bool complete = false)
    {
      return DOTween.each(t, tw => tw.killed = true);
    }

    public static int DOPause(this Transform t)
    {
      return DOTween.each(t, tw => tw.pause(true));
    }

    public static int DOPlay(this Transform t)
    {
      return DOTween.each(t, tw => tw.pause(false));
    }
  }
}
