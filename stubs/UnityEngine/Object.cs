// Stand-in for the Unity engine (UnityEngine), which can't run here: scene objects, transforms and scripts,
// only what the game's scripts call, driven by the plain frame loop in Engine.cs. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    private string name_ = "";
    internal bool destroyed;

    public virtual string name
    {
      get { return name_; }
      set { name_ = value; }
    }

    // 与 Unity 相同: 已销毁的对象等于 null
    public static implicit operator bool(Object o)
    {
      return !ReferenceEquals(o, null) && !o.destroyed;
    }

    public static bool operator ==(Object a, Object b)
    {
      bool an = !a, bn = !b;
      if(an || bn) return an && bn;
      return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
      return !(a == b);
    }

    public override bool Equals(object o)
    {
      return o is Object u ? this == u : o == null && !this;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public override string ToString()
    {
      return name;
    }

    public static T Instantiate<T>(T original) where T : Object
    {
      var go = original as GameObject;
      if(!go) throw new ArgumentException("The Object you want to instantiate is null.");
      var copy = go.copy(null);
      copy.name = go.name + "(Clone)";
      copy.wake();
      return copy as T;
    }

    public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
    {
      var copy = Instantiate(original);
      var tr = (copy as GameObject).transform;
      tr.position = position;
      tr.eulerAngles = rotation.eulerAngles;
      return copy;
    }

    public static void Destroy(Object obj)
    {
      DestroyImmediate(obj);
    }

    public static void DestroyImmediate(Object obj)
    {
      if(!obj) return;
      var go = obj as GameObject;
      if(go)
      {
        go.transform.parent_?.children.Remove(go.transform);
        go.transform.parent_ = null;
        go.unlist(true);
      }
      else
      {
        obj.destroyed = true;
        (obj as Component)?.gameObject.components.Remove((Component)obj);
      }
    }
  }

  public class GameObject : Object
  {
    internal List<Component> components = new List<Component>();
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; private set; }

    public GameObject() : this("New Game Object") {}

    public GameObject(string name)
    {
      this.name = name;
      transform = new Transform();
      transform.gameObject = this;
      components.Add(transform);
      Engine.scene.Add(this);
    }

    public GameObject gameObject
    {
      get { return this; }
    }

    public bool activeInHierarchy
    {
      get { return activeSelf && (transform.parent_ == null || transform.parent_.gameObject.activeInHierarchy); }
    }

    public void SetActive(bool value)
    {
      activeSelf = value;
      if(value) wake();
    }

    public T GetComponent<T>() where T : Component
    {
      foreach(var c in components)
      {
        if(c is T t) return t;
      }
      return null;
    }

    public T[] GetComponents<T>() where T : Component
    {
      var list = new List<T>();
      foreach(var c in components)
      {
        if(c is T t) list.Add(t);
      }
      return list.ToArray();
    }

    public T AddComponent<T>() where T : Component, new()
    {
      var c = new T();
      add(c);
      wake();
      return c;
    }

    private void add(Component c)
    {
      c.gameObject = this;
      components.Add(c);
      if(c is MonoBehaviour m) Engine.behaviours.Add(m);
    }

    // 激活时调用尚未调用的 Awake
    internal void wake()
    {
      if(!activeInHierarchy) return;
      foreach(var c in components.ToArray())
      {
        if(c is MonoBehaviour m && !m.awoken)
        {
          m.awoken = true;
          Engine.call(m, "Awake");
        }
      }
      foreach(var t in transform.children.ToArray()) t.gameObject.wake();
    }

    internal GameObject copy(Transform parent)
    {
      var go = new GameObject(name) { tag = tag, layer = layer, activeSelf = activeSelf };
      var t = go.transform;
      t.parent_ = parent;
      parent?.children.Add(t);
      t.localPosition = transform.localPosition;
      t.localEulerAngles = transform.localEulerAngles;
      t.localScale = transform.localScale;
      foreach(var c in components)
      {
        if(!(c is Transform)) go.add(c.copy());
      }
      foreach(var child in transform.children) child.gameObject.copy(t);
      return go;
    }

    // 移出场景; 销毁时同时标记
    internal void unlist(bool destroy)
    {
      destroyed = destroy;
      Engine.scene.Remove(this);
      foreach(var c in components)
      {
        c.destroyed = destroy;
        if(c is MonoBehaviour m) Engine.behaviours.Remove(m);
      }
      foreach(var t in transform.children) t.gameObject.unlist(destroy);
    }

    // 场景中激活的对象, 可用 "a/b" 路径
    public static GameObject Find(string name)
    {
      var parts = name.Split(new[] { '/' }, 2);
      foreach(var go in Engine.scene.ToArray())
      {
        if(go.name != parts[0] || !go.activeInHierarchy) continue;
        if(parts.Length == 1) return go;
        var t = go.transform.Find(parts[1]);
        if(t && t.gameObject.activeInHierarchy) return t.gameObject;
      }
      return null;
    }

    // 按名称调用脚本的方法(碰撞等消息)
    public void SendMessage(string methodName, object value = null)
    {
      foreach(var c in components.ToArray())
      {
        if(c is MonoBehaviour m) Engine.call(m, methodName, value);
      }
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public Transform transform
    {
      get { return gameObject.transform; }
    }

    public override string name
    {
      get { return gameObject.name; }
      set { gameObject.name = value; }
    }

    public string tag
    {
      get { return gameObject.tag; }
      set { gameObject.tag = value; }
    }

    public T GetComponent<T>() where T : Component
    {
      return gameObject.GetComponent<T>();
    }

    public T[] GetComponents<T>() where T : Component
    {
      return gameObject.GetComponents<T>();
    }

    internal virtual Component copy()
    {
      return (Component)MemberwiseClone();
    }
  }

  public class Behaviour : Component
  {
    public bool enabled = true;
  }

  public class Transform : Component, IEnumerable
  {
    internal Transform parent_;
    internal List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localEulerAngles;
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
      get { return parent_; }
      set { SetParent(value); }
    }

    // 与 Unity 相同, 保持世界坐标
    public void SetParent(Transform p)
    {
      var pos = position;
      var ang = eulerAngles;
      var sca = lossyScale;
      parent_?.children.Remove(this);
      parent_ = p;
      p?.children.Add(this);
      position = pos;
      eulerAngles = ang;
      var ps = p ? p.lossyScale : Vector3.one;
      localScale = new Vector3(div(sca.x, ps.x), div(sca.y, ps.y), div(sca.z, ps.z));
    }

    private static float div(float a, float b)
    {
      return b == 0 ? 0 : a / b;
    }

    public Vector3 lossyScale
    {
      get { return parent_ ? Vector3.Scale(parent_.lossyScale, localScale) : localScale; }
    }

    private float angleZ
    {
      get { return (parent_ ? parent_.angleZ : 0) + localEulerAngles.z; }
    }

    private static Vector3 rotate(Vector3 v, float deg)
    {
      float r = deg * Mathf.Deg2Rad, c = Mathf.Cos(r), s = Mathf.Sin(r);
      return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
    }

    public Vector3 position
    {
      get { return parent_ ? parent_.position + rotate(Vector3.Scale(parent_.lossyScale, localPosition), parent_.angleZ) : localPosition; }
      set
      {
        if(!parent_)
        {
          localPosition = value;
          return;
        }
        var v = rotate(value - parent_.position, -parent_.angleZ);
        var s = parent_.lossyScale;
        localPosition = new Vector3(div(v.x, s.x), div(v.y, s.y), div(v.z, s.z));
      }
    }

    // 角度在 [0, 360)
    public Vector3 eulerAngles
    {
      get
      {
        var e = parent_ ? parent_.eulerAngles + localEulerAngles : localEulerAngles;
        return new Vector3(Mathf.Repeat(e.x, 360), Mathf.Repeat(e.y, 360), Mathf.Repeat(e.z, 360));
      }
      set { localEulerAngles = parent_ ? value - parent_.eulerAngles : value; }
    }

    public int childCount
    {
      get { return children.Count; }
    }

    public Transform GetChild(int index)
    {
      return children[index];
    }

    // 子对象(含未激活的), 可用 "a/b" 路径
    public Transform Find(string path)
    {
      var t = this;
      foreach(var part in path.Split('/'))
      {
        t = t.children.Find(c => c.name == part);
        if(t == null) return null;
      }
      return t;
    }

    public Transform FindChild(string path)
    {
      return Find(path);
    }

    // 自身坐标系中移动
    public void Translate(float x, float y, float z)
    {
      Translate(new Vector3(x, y, z));
    }

    public void Translate(Vector3 v)
    {
      position = position + rotate(v, angleZ);
    }

    public IEnumerator GetEnumerator()
    {
      return children.ToArray().GetEnumerator();
    }
  }

  public class Coroutine
  {
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal string methodName;
    internal double resumeAt;
    internal int frame;
    internal bool endOfFrame;
  }

  public class YieldInstruction {}

  public class WaitForSeconds : YieldInstruction
  {
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
      this.seconds = seconds;
    }
  }

  public class WaitForEndOfFrame : YieldInstruction {}

  public class MonoBehaviour : Behaviour
  {
    internal bool awoken, started;

    internal override Component copy()
    {
      var m = (MonoBehaviour)base.copy();
      m.awoken = m.started = false;
      return m;
    }

    public static void print(object message)
    {
      Debug.Log(message);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var co = new Coroutine { owner = this, routine = routine };
      Engine.coroutines.Add(co);
      Engine.resume(co);
      return co;
    }

    public Coroutine StartCoroutine(string methodName)
    {
      var m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      var co = StartCoroutine((IEnumerator)m.Invoke(this, null));
      co.methodName = methodName;
      return co;
    }

    public void StopCoroutine(string methodName)
    {
      Engine.coroutines.RemoveAll(c => c.owner == this && c.methodName == methodName);
    }

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
      Engine.invokes.Add(new Engine.Invoke { owner = this, methodName = methodName, at = Engine.time + time, rate = repeatRate });
    }

    public void CancelInvoke(string methodName)
    {
      Engine.invokes.RemoveAll(i => i.owner == this && i.methodName == methodName);
    }
  }
}
