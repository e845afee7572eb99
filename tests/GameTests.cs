using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using static Play;

public class GameTests
{
  [Fact]
  public void launchOpensTheStartScreenOnTheSavedLevelAndScore()
  {
    var g = scene(3);
    PlayerPrefs.SetInt("best", 5);
    Engine.step(frame);

    Assert.True(shows("start_obj"));
    Assert.Equal(Game.States.start, Game.state);
    Assert.Equal(3, g.levelNo);
    Assert.Equal(5, g.passNo);
  }

  [Fact]
  public void testModePlaysTheLevelPlacedInTheSceneAndClearsSavedData()
  {
    var g = GameScene.build(true);
    PlayerPrefs.SetInt("best", 5);
    var placed = new GameObject("level4");
    Engine.step(frame);

    Assert.Equal(4, g.levelNo);
    Assert.Equal(0, g.passNo);
    Assert.False(placed.activeSelf);
  }

  [Fact]
  public void startAndRestartLoadTheLevelAsTheOneLevelObject()
  {
    scene(9);
    asset("level9");
    start();
    Assert.False(shows("start_obj"));
    Assert.Equal(Game.States.playing, Game.state);
    Assert.Equal("20", bullets);

    game.playerDie();
    var old = game.level_obj;
    press("restart");

    Assert.True(old == null);
    Assert.Same(game.level_obj, GameObject.Find("level"));
    Assert.Equal(Game.States.playing, Game.state);
    Assert.False(shows("end_obj"));
    Assert.False(BannerView.showing);
    Assert.Empty(Engine.errors);
  }

  [Fact]
  public void aWonLevelGoesOnWithNextAndSkipsLevelSix()
  {
    scene(5, "lau0_5", "s0_7");
    var l5 = asset("level5", "p1", "p0/bc");
    l5.transform.Find("p0").gameObject.AddComponent<TextMesh>();
    asset("level7", "prop1/p0", "prop1/p1", "bc");
    start();

    // 第 5 关没钱可投: 过关
    Engine.step(6.5f);
    Assert.True(shows("win_obj"));
    Assert.Equal(Game.States.end, Game.state);

    press("next");
    Assert.Equal(7, game.levelNo);
    Assert.Equal(7, PlayerPrefs.GetInt("level_no"));
    Assert.NotNull(find("prop1"));
    Assert.Equal(Game.States.playing, Game.state);
    Assert.False(shows("win_obj"));
    Assert.Empty(Engine.errors);
  }

  [Fact]
  public void aLockedScreenStopsShotsButNotPresses()
  {
    scene(9);
    asset("level9");
    asset("sperm").AddComponent<Rigidbody2D>();
    start();
    InputManager.lockScreen(1000);
    Engine.tap(new Vector2(1, 2));
    Assert.Equal("20", bullets);

    game.playerDie();
    press("restart");
    Assert.Equal(Game.States.playing, Game.state);
    Assert.True(InputManager.getLockTime_second() > 900);
  }

  [Fact]
  public void aDialogShowsItsBubblesInTurnOncePerLevel()
  {
    scene(9);
    dialog(asset("level9"), "lau3", "ab", "abcd");
    start();
    var lau = find("lau3").transform;
    var b0 = lau.GetChild(0);
    var b1 = lau.GetChild(1);

    Assert.True(game.showSaid(lau));
    Assert.Equal(4.9f, game.getSaidTime(lau), 3);
    Assert.Equal(4.9f, InputManager.getLockTime_second(), 3);
    Assert.True(b0.gameObject.activeSelf);
    Assert.False(b1.gameObject.activeSelf);
    Engine.step(1.2f);
    Assert.Equal(1, b0.GetChild(0).GetComponent<Renderer>().material.color.a, 3);
    Engine.step(1.2f);
    Assert.False(b0.gameObject.activeSelf);
    Assert.True(b1.gameObject.activeSelf);
    Engine.step(2.6f);
    Assert.False(b1.gameObject.activeSelf);
    Assert.Equal(0, InputManager.getLockTime_second());

    Assert.False(game.showSaid(lau));
    Assert.True(game.showSaid(lau, true));
    game.cleanLau();
    Assert.Equal(0, PlayerPrefs.GetInt("lau3_9"));
    Assert.Empty(Engine.errors);
  }

  [Fact]
  public void tiltMovesTheHeroWithinTheBoundsUnlessTheScreenIsLocked()
  {
    scene(9);
    asset("level9");
    start();
    Engine.tilt(new Vector3(1, -0.6f));
    Engine.step(0.1f);
    Assert.Equal(0.6f, hero.x, 3);
    Assert.Equal(-5.3f, hero.y, 3);

    Engine.step(1);
    Assert.Equal(InputManager.xBound, hero.x, 3);
    Assert.Equal(3.6f, InputManager.xBound, 3);
    Engine.tilt(new Vector3(0, 1.4f));
    Engine.step(2);
    Assert.Equal(6, hero.y, 3);

    InputManager.lockScreen(1);
    Engine.tilt(new Vector3(-1, -1.6f));
    Engine.step(0.5f);
    Assert.Equal(6, hero.y, 3);
  }

  [Fact]
  public void theHeroWalksWithinTheBoundsAndJumpsOnlyFromTheGround()
  {
    scene(9);
    asset("level9");
    start();
    var p = game.player;
    var body = p.GetComponent<Rigidbody2D>();
    p.transform.position = new Vector3(-3.59f, 0);
    p.walk(-1);
    Assert.Equal(-1, p.transform.localScale.x);
    Assert.Equal(-InputManager.xBound, hero.x, 3);

    p.moveUp();
    Assert.Equal(0, body.velocity.y);
    p.canJump = true;
    p.moveUp();
    Assert.Equal(6.5f, body.velocity.y);
    Assert.False(p.canJump);

    body.velocity = Vector2.zero;
    p.isJumping = false;
    var floor = obj("floor");
    floor.layer = LayerMask.NameToLayer("ground");
    floor.tag = "ground";
    floor.transform.position = new Vector3(-3.6f, -0.4f);
    p.moveUp();
    Assert.Equal(6.5f, body.velocity.y);
    Assert.True(p.isJumping);
    hit(floor);
    Assert.False(p.isJumping);
  }

  [Fact]
  public void aTapShootsABulletUpwardsWhileBulletsAreLeft()
  {
    scene(9);
    asset("level9");
    asset("sperm").AddComponent<Rigidbody2D>().gravityScale = 0;
    start();
    Engine.tap(new Vector2(1, 2));
    Assert.Equal("19", bullets);
    Assert.Equal(1, game.level_obj.transform.childCount);
    var bullet = game.level_obj.transform.GetChild(0);
    Assert.Equal(-4.8f, bullet.position.y, 2);
    Engine.step(1);
    Assert.Equal(0.2f, bullet.position.y, 1);

    game.setBulletNo(1);
    Engine.tap(new Vector2(1, 2));
    Assert.Equal("hidden", bullets);
    Engine.tap(new Vector2(1, 2));
    Assert.Equal(2, game.level_obj.transform.childCount);
  }

  [Fact]
  public void deathEndsTheRoundWithTheScoreAndABannerTwiceInThree()
  {
    scene(9);
    asset("level9");
    start();
    bool fired = false;
    Game.delay_do(() => fired = true, 1);
    game.playerDie();

    Assert.Equal(Game.States.end, Game.state);
    Assert.Same(game.face_sp[1], game.face_obj.GetComponent<SpriteRenderer>().sprite);
    Assert.Equal(1, PlayerPrefs.GetInt("best"));
    Assert.True(shows("end_obj"));
    Assert.Equal("1", game.endStr_lab.text);
    Engine.step(1.5f);
    Assert.False(fired);

    var banners = new bool[3];
    banners[0] = BannerView.showing;
    for(int i = 1; i < 3; i++)
    {
      press("restart");
      Assert.False(BannerView.showing);
      game.playerDie();
      banners[i] = BannerView.showing;
    }
    Assert.Equal(new[] { true, true, false }, banners);
    Assert.Equal(3, PlayerPrefs.GetInt("best"));
  }

  [Fact]
  public void tipsPlaysTheRewardedVideoAndAFinishedOnePutsUpTheTip()
  {
    scene(9);
    asset("level9");
    asset("tips/9_0").AddComponent<UnityEngine.UI.Button>();
    start();
    game.playerDie();
    press("tips");
    var tip = GameObject.Find("tipBc");
    Assert.Same(game.cav, tip.transform.parent);
    Assert.Equal(1, Advertisement.shown);

    Engine.step(1.1f);
    press("tipBc");
    Assert.Null(GameObject.Find("tipBc"));

    foreach(var r in new[] { ShowResult.Skipped, ShowResult.Failed })
    {
      Advertisement.result = r;
      press("tips");
      Assert.Null(GameObject.Find("tipBc"));
    }
  }

  [Fact]
  public void soundPlaysTheClipAndCanLeaveAPlayingSourceAlone()
  {
    scene(9);
    Engine.step(frame);
    var s = Sound.instance;
    s.soundAt(3, 0.7f, 1);
    Assert.Same(s.sounds[3], s.auSources[1].clip);
    Assert.Equal(0.7f, s.auSources[1].volume);
    Assert.True(s.auSources[1].isPlaying);

    s.soundAt(5, 0.2f, 1, false);
    Assert.Same(s.sounds[3], s.auSources[1].clip);
    Engine.step(1.1f);
    s.soundAt(5, 0.2f, 1, false);
    Assert.Same(s.sounds[5], s.auSources[1].clip);
  }
}
