using UnityEngine;
using Xunit;
using static Play;

// 每关的规则, 跳过已看过的开场对话
public class LevelTests
{
  private static void won()
  {
    Assert.True(shows("win_obj"));
    Assert.Equal(Game.States.end, Game.state);
    Assert.Empty(Engine.errors);
  }

  [Fact]
  public void level0TheLastPropWinsAndTheFallingPropsStop()
  {
    scene(0, "lau0_0");
    asset("level0", "earth", "lau0");
    asset("prop0/p0");
    asset("prop0/p1");
    asset("prop0/p2");
    start();
    Assert.Equal("1", bullets);
    var last = find("p_3");
    trigger(last);
    won();

    Engine.step(frame);
    float y = last.transform.position.y;
    Engine.step(1);
    Assert.Equal(y, last.transform.position.y);
  }

  [Fact]
  public void level0IntroGoesOnWhenTheFlyingHeroIsTappedOncePerPlane()
  {
    scene(0);
    var level = asset("level0", "m0", "m1", "earth", "bc", "pig", "drop", "plane");
    for(int i = 0; i <= 8; i++) dialog(level, "lau" + i, "ab");
    asset("mans", "a", "b");
    asset("cloud0");
    asset("bullet");
    asset("prop0/p0");
    asset("prop0/p1");
    asset("prop0/p2");
    start();
    for(int i = 0; i < 6000 && find("bullet(Clone)") == null; i++) Engine.step(frame);
    Assert.NotNull(find("bullet(Clone)"));
    Assert.True(InputManager.getLockTime_second() > 0);

    Engine.tap(hero);
    Assert.True(find("lau7").activeSelf);
    Engine.step(10);
    Engine.tap(hero);
    Engine.step(8.1f);
    Assert.Equal(0, InputManager.getLockTime_second());
    Assert.Equal("1", bullets);
    float y = find("p_3").transform.position.y;
    Engine.step(11);    // 第二次点击的时间也过了
    Assert.True(find("p_3").transform.position.y < y);
    var props = new System.Collections.Generic.List<string>();
    foreach(Transform t in game.level_obj.transform) if(t.name.StartsWith("p_")) props.Add(t.name);
    Assert.Equal(new[] { "p_0", "p_1", "p_2", "p_3" }, props);
    Assert.Empty(Engine.errors);
  }

  [Fact]
  public void level1CirclesShieldTheHeroAndP4MetShieldedWins()
  {
    scene(1, "lau0_1");
    asset("level1", "p0/c", "p1/c", "p2/c", "p3", "p4");
    asset("prop1/tortoise", "b");
    asset("cir");
    start();
    var man = game.player.transform;
    Assert.Equal(12, man.childCount);

    hit(find("p0"));
    Assert.Equal(13, man.childCount);
    hit(obstacle());
    Assert.Equal(12, man.childCount);
    Assert.Equal(Game.States.playing, Game.state);
    hit(obstacle());
    Assert.Equal(Game.States.end, Game.state);

    press("restart");
    hit(find("p1"));
    var p4 = find("p4");
    p4.tag = "obs_";
    hit(p4);
    won();
  }

  [Fact]
  public void level1FogWavesReuseTheirSpikes()
  {
    scene(1, "lau0_1", "lau2_1");
    var lv = asset("level1", "p0/c", "p1/c", "p2/c", "p3", "p4", "p5/ding", "bc", "lau2", "lau3");
    dialog(lv, "lau1", "a");
    asset("prop1/tortoise", "b0", "b1", "b2", "b3", "b4", "b5");
    start();
    Engine.step(45);
    Assert.Equal(21, find("p5").transform.childCount);    // 三波雾: 模板和只建一次的 20 个钉子
    Assert.Empty(Engine.errors);
  }

  [Fact]
  public void level2ABulletKillsAndTheShootingStops()
  {
    scene(2, "lau0_2");
    asset("level2", "lau0", "recs/0", "recs/1", "recs/2", "recs/3", "recs/4", "recs/5", "recs/6");
    asset("bullet1");
    start();
    Assert.Equal("50", bullets);
    Engine.step(1.1f);
    trigger(GameObject.Find("b1"));

    Assert.Equal(Game.States.end, Game.state);
    Assert.Null(GameObject.Find("b1"));
    Engine.step(4);
    Assert.Null(GameObject.Find("b1"));
  }

  [Fact]
  public void level2OpeningStartsTheLevelOnlyAfterADrag()
  {
    scene(2);
    var lv = asset("level2", "m0", "m1", "m3", "m4", "drop", "recs/0", "recs/1", "recs/2", "recs/3", "recs/4", "recs/5", "recs/6");
    dialog(lv, "lau0", "a", "a");
    foreach(var n in new[] { "lau1", "lau2", "lau3" }) dialog(lv, n, "a");
    asset("drop");
    asset("bullet1");
    start();
    Engine.step(44);
    Assert.Equal(0, InputManager.getLockTime_second());
    Assert.Equal("hidden", bullets);
    Assert.Null(GameObject.Find("b1"));

    Engine.press(new Vector2(100, 600));
    Engine.step(frame);
    Engine.move(new Vector2(500, 600));
    Engine.step(frame);
    Engine.release();
    Assert.Equal("50", bullets);
    Engine.step(1.1f);
    Assert.NotNull(GameObject.Find("b1"));
    Assert.Empty(Engine.errors);
  }

  // opening: 未看过的开场, 需要更多物体
  private static void level3(bool opening)
  {
    var lv = asset("level3", "water", "man", "woman", "bc", "bc1", "p0/boat", "p1", "m5");
    dialog(lv, "lau0", opening ? new[] { "a", "a" } : new string[0]);
    dialog(lv, "lau4", "a");
    dialog(lv, "lau5", "a");
    asset("prop3/p1").AddComponent<Rigidbody2D>();
    if(opening)
    {
      foreach(var n in new[] { "rec", "hand", "hand1", "hand2" }) child(lv, n);
      add<TextMesh>(lv, "str");
      asset("prop3/m2");
    }
  }

  [Fact]
  public void level3P0WinsWithNoBulletsLeftAndKillsWithSome()
  {
    scene(3, "lau0_3", "lau4_3");
    level3(false);
    start();
    Assert.Equal("40", bullets);
    hit(obstacle());    // 死后不再射, 重来也不叠加
    Engine.step(3.1f);
    Assert.Equal(0, find("p1").transform.childCount);
    press("restart");
    Engine.step(3.1f);
    Assert.Equal(1, find("p1").transform.childCount);

    hit(find("p0"));
    Assert.Equal(Game.States.end, Game.state);

    press("restart");
    game.setBulletNo(0);
    hit(find("p0"));
    Assert.True(find("m5").activeSelf);
    Assert.Null(GameObject.Find("man0"));
    Engine.step(2.3f);
    won();
  }

  [Fact]
  public void level3GoesOnOnlyOnceTheScreenIsDimmed()
  {
    scene(3, "lau4_3");
    level3(true);
    start();
    Engine.step(12);
    Assert.Equal("hidden", bullets);
    Assert.NotNull(find("m2"));

    Screen.brightness = 0.05f;
    Engine.step(5);
    Assert.Equal("40", bullets);
    Assert.Equal(0, InputManager.getLockTime_second());
    Assert.Empty(Engine.errors);
  }

  [Fact]
  public void level4TappingTheRodTurnsItAndNoUsedDropsTheScreenAndWins()
  {
    scene(4, "lau5_4");
    var lv = asset("level4", "m0/pic", "str", "m2", "prop/p0/p01", "prop/p0/p02", "prop/p0/p03", "prop/p0/p04", "noUsed", "p1_2", "p2");
    for(int i = 1; i < 5; i++) add<Rigidbody2D>(lv, "prop/p" + i);
    add<TextMesh>(lv, "time").text = "10";
    lv.transform.Find("p1_2").gameObject.layer = LayerMask.NameToLayer("playing");
    start();
    Engine.step(2.1f);
    Engine.tap(Vector2.zero);
    Assert.NotNull(find("p1_3"));
    Assert.False(find("p2").GetComponent<BoxCollider2D>().enabled);

    hit(find("noUsed"));
    Engine.step(2.1f);
    Assert.Equal(-10, find("m0/pic").transform.position.y, 3);
    won();
  }

  [Fact]
  public void level5P6EndsTheLevel()
  {
    scene(5, "lau0_5");
    var lv = asset("level5", "p1", "p0/bc", "p6", "hide", "p4");
    lv.transform.Find("hide").gameObject.SetActive(false);
    add<TextMesh>(lv, "p0");
    start();
    trigger(find("p6"));
    Assert.True(shows("end_obj"));
    Assert.Same(game.face_sp[1], game.face_obj.GetComponent<SpriteRenderer>().sprite);

    Engine.step(1.1f);
    Assert.True(find("hide").activeSelf);
    Assert.False(find("p4").activeSelf);
  }

  [Fact]
  public void level7TempSendsTheHeroBackAndOffWhiteTheHeroDies()
  {
    scene(7, "s0_7");
    asset("level7", "prop1/p0", "prop1/p1", "bc", "temp");
    start();
    find("prop1").SetActive(false);
    game.player.transform.position = new Vector3(2, 2);
    trigger(find("temp"));
    Engine.step(0.6f);
    Assert.Equal(new Vector3(0, -5.5f).ToString(), hero.ToString());
    Assert.True(find("prop1").activeSelf);
    Assert.Equal(Game.States.playing, Game.state);

    // 这里不渲染: 人物所在处是黑色背景
    Engine.step(1);
    Assert.Equal(Game.States.end, Game.state);
  }

  [Fact]
  public void level8TheHiddenHeroFollowsTheTiltIsSafeAndP0Wins()
  {
    scene(8, "lau0_8", "lau1_8");
    asset("level8", "chun", "lau0", "p0");
    asset("prop8/chun");
    asset("bullet3");
    start();
    Engine.step(3.1f);
    Engine.tap(hero);
    Assert.Equal(180, game.player.transform.eulerAngles.z, 3);

    Engine.tilt(new Vector3(1, -0.6f));
    Engine.step(0.1f);
    Assert.Equal(0.6f, hero.x, 3);
    hit(obstacle());
    Assert.Equal(Game.States.playing, Game.state);

    trigger(find("p0"));
    won();
  }

  [Fact]
  public void level9TwoBooksEndItWithTheBanner()
  {
    scene(9, "lau1_9");
    var lv = asset("level9", "lau1", "banner", "book");
    lv.transform.Find("banner").gameObject.SetActive(false);
    start();
    trigger(find("book"));
    Engine.step(1.1f);
    trigger(find("book"));
    Engine.step(3.2f);

    Assert.True(shows("end_obj"));
    Assert.True(find("banner").activeSelf);
    Assert.Same(game.face_sp[1], game.face_obj.GetComponent<SpriteRenderer>().sprite);
  }

  [Fact]
  public void level9ABookFromAboveKillsStrWinsAndNextPlaysTheEnding()
  {
    scene(9);
    var lv = asset("level9", "book1", "str", "p0", "cloud", "bc/text", "bc/end_man", "bc/bc");
    foreach(var n in new[] { "lau0", "lau01", "lau1" }) dialog(lv, n, "a");
    lv.transform.Find("book1").position = new Vector3(0, 3);
    start();
    trigger(find("book1"));
    Assert.Equal(Game.States.end, Game.state);

    press("restart");
    trigger(find("str"));
    won();

    press("next");
    Assert.False(find("p0").activeSelf);
    Engine.step(61);
    Assert.True(shows("review_obj"));
    Assert.Equal(-1, PlayerPrefs.GetInt("level_no", -1));
    Assert.Empty(Engine.errors);
  }
}
