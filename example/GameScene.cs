// Does Unity's part for the stand-in: builds the scene objects that the game's scripts look up or get in their
// public fields, with blank placeholder art. Level prefabs and art are engine assets that the project does not hold.
using UnityEngine;
using UnityEngine.UI;

public static class GameScene
{
  // 新场景, 如同启动游戏; test 为 Game.test
  public static Game build(bool test = false)
  {
    Engine.reset();
    InputManager.lockScreen(0);

    var cam = new GameObject("Main Camera") { tag = "MainCamera" };
    var camera = cam.AddComponent<Camera>();
    camera.orthographicSize = 6.4f;
    camera.aspect = 9f / 16;
    cam.transform.position = new Vector3(0, 0, -10);

    // 人物: 12 个子节点, 第 0 关另有飞行的 m2 (其他关卡载入时移除)
    var man = new GameObject("man0") { layer = LayerMask.NameToLayer("playing") };
    man.AddComponent<Animator>();
    man.AddComponent<Rigidbody2D>().gravityScale = 0;
    man.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.8f);
    var names = new[] { "ground_d", "ground_d1", "track" };
    for(int i = 0; i < 12; i++) child(man, i < names.Length ? names[i] : "pic" + i);
    man.transform.Find("ground_d").localPosition = new Vector3(-0.2f, -0.5f);
    man.transform.Find("ground_d1").localPosition = new Vector3(0.2f, -0.5f);
    man.transform.Find("track").gameObject.AddComponent<BoxCollider>();
    var m2 = child(man, "m2");
    child(m2, "pic").AddComponent<BoxCollider>();
    m2.SetActive(false);
    var player = man.AddComponent<Player>();

    var sound = new GameObject("sound").AddComponent<Sound>();
    sound.sounds = new AudioClip[64];
    for(int i = 0; i < 64; i++) sound.sounds[i] = AudioClip.Create("s" + i, 44100, 1, 44100, false);
    sound.auSources = new[] { sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>() };

    var bound = new GameObject("bound");
    foreach(var n in new[] { "upB", "down", "left", "right" }) child(bound, n).AddComponent<BoxCollider2D>();
    bound.transform.Find("down").position = new Vector3(0, -6.9f);

    // 画布: 界面和测试文字
    var cav = new GameObject("cav");
    child(cav, "testStr").AddComponent<Text>().gameObject.SetActive(false);
    new GameObject("input").AddComponent<InputManager>();
    var gui = new GameObject("gui").AddComponent<Gui>();
    gui.start_obj = screen(cav, "start_obj", "start");
    gui.win_obj = screen(cav, "win_obj", "next");
    gui.end_obj = screen(cav, "end_obj", "restart", "tips");
    gui.review_obj = screen(cav, "review_obj");

    var game = new GameObject("game").AddComponent<Game>();
    game.test = test;
    game.player = player;
    game.cav = cav.transform;
    game.face_obj = new GameObject("face");
    game.face_obj.AddComponent<SpriteRenderer>();
    var blank = new Texture2D(1, 1);
    game.face_sp = new[] { Sprite.Create(blank, new Rect(0, 0, 1, 1), Vector2.zero), Sprite.Create(blank, new Rect(0, 0, 1, 1), Vector2.zero) };
    game.bulletNo_lab = label("bulletNo", "0");
    game.endStr_lab = label("endStr", "");
    return game;
  }

  private static GameObject child(GameObject parent, string name)
  {
    var c = new GameObject(name);
    c.transform.SetParent(parent.transform);
    return c;
  }

  private static TextMesh label(string name, string text)
  {
    var o = new GameObject(name);
    o.AddComponent<MeshRenderer>();
    var t = o.AddComponent<TextMesh>();
    t.text = text;
    return t;
  }

  // 界面, 按钮按下时交给 InputManager
  private static GameObject screen(GameObject cav, string name, params string[] buttons)
  {
    var s = child(cav, name);
    foreach(var b in buttons)
    {
      var o = child(s, b);
      o.AddComponent<Button>().onClick.AddListener(() => InputManager.instance.buttonDown(o));
    }
    s.SetActive(false);
    return s;
  }
}
