// 测试用: 以示例搭的场景运行游戏. 关卡预制体是引擎资源, 这里只放一次运行要找的物体.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
  public const float frame = Engine.fixedDeltaTime;
  private static List<KeyValuePair<string, GameObject>> pending = new List<KeyValuePair<string, GameObject>>();

  public static Game game
  {
    get { return Game.instance; }
  }

  // 示例的场景, 存档的关卡和看过的对话
  public static Game scene(int level, params string[] seen)
  {
    pending.Clear();
    var g = GameScene.build();
    Engine.tilt(new Vector3(0, -0.6f, -0.8f));    // 手机的正常拿法, 人物不动
    PlayerPrefs.SetInt("level_no", level);
    foreach(var key in seen) PlayerPrefs.SetInt(key, 1);
    return g;
  }

  // 资源, 带子物体 ("a/b")
  public static GameObject asset(string path, params string[] children)
  {
    var root = obj(path.Substring(path.LastIndexOf('/') + 1));
    foreach(var c in children) child(root, c);
    pending.Add(new KeyValuePair<string, GameObject>(path, root));
    return root;
  }

  public static GameObject obj(string name)
  {
    var o = new GameObject(name);
    o.AddComponent<SpriteRenderer>();
    o.AddComponent<BoxCollider2D>();
    return o;
  }

  public static GameObject child(GameObject root, string path)
  {
    var t = root.transform;
    foreach(var name in path.Split('/'))
    {
      var c = t.Find(name);
      if(c == null)
      {
        c = obj(name).transform;
        c.SetParent(t);
      }
      t = c;
    }
    return t.gameObject;
  }

  // 对话: 每个气泡有一行字 said
  public static GameObject dialog(GameObject root, string name, params string[] texts)
  {
    var lau = child(root, name);
    for(int i = 0; i < texts.Length; i++)
    {
      var said = child(lau, "lau_" + i + "/said");
      said.AddComponent<MeshRenderer>();
      said.AddComponent<TextMesh>().text = texts[i];
    }
    return lau;
  }

  public static T add<T>(GameObject root, string path) where T : Component, new()
  {
    return child(root, path).AddComponent<T>();
  }

  // 启动, 按开始
  public static void start()
  {
    foreach(var a in pending) Engine.store(a.Key, a.Value);
    Engine.step(frame);
    press("start");
    Engine.step(frame);
  }

  public static void press(string button)
  {
    GameObject.Find(button).GetComponent<Button>().onClick.Invoke();
  }

  public static GameObject find(string path)
  {
    var t = GameObject.Find("level").transform.Find(path);
    return t ? t.gameObject : null;
  }

  public static string bullets
  {
    get { return game.bulletNo_lab.gameObject.activeSelf ? game.bulletNo_lab.text : "hidden"; }
  }

  public static Vector3 hero
  {
    get { return game.player.transform.position; }
  }

  public static void hit(GameObject other)
  {
    game.player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(other));
  }

  public static void trigger(GameObject other)
  {
    game.player.gameObject.SendMessage("OnTriggerEnter2D", other.GetComponent<Collider2D>());
  }

  public static GameObject obstacle()
  {
    var o = obj("rock");
    o.tag = "obs_";
    return o;
  }

  public static bool shows(string screen)
  {
    var s = GameObject.Find("cav").transform.Find(screen);
    return s.gameObject.activeSelf;
  }
}
