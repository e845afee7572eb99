using UnityEngine;

// 输入: 锁屏, 屏幕边界, 点击和按钮
public class InputManager : MonoBehaviour {
  private static InputManager own;

  public static float lockScreen_time = 0;  // 锁屏剩余时间/秒
  public static float xBound, yBound;       // 屏幕半宽, 半高
  private static int layerMask;             // 点击可到达的层

  public static InputManager instance
  {
    get { return own; }
  }

	void Awake ()
  {
    own = this;
    yBound = Camera.main.orthographicSize;
    xBound = yBound * Camera.main.aspect;
	}

  // 锁屏
  public static void lockScreen(float time)
  {
    lockScreen_time = time;
  }

  public static float getLockTime_second()
  {
    return lockScreen_time;
  }

  public static void setLayerMask(string layer)
  {
    layerMask = 1 << LayerMask.NameToLayer(layer);
  }

	void Update ()
  {
    lockScreen_time = Mathf.Max(0, lockScreen_time - Time.deltaTime);

    if(!Input.GetMouseButtonDown(0))
    {
      return;
    }

    // 点到物体 (锁屏时也可), 否则射击
    Vector2 pt = Camera.main.ScreenToWorldPoint(Input.mousePosition);
    var hit = Physics2D.OverlapPoint(pt, layerMask);
    if(hit)
    {
      buttonDown(hit.gameObject);
    }
    else if(lockScreen_time == 0 && Game.state == Game.States.playing)
    {
      Game.instance.shoot();
    }
	}

  // 按钮和点到的物体
  public void buttonDown(GameObject obj)
  {
    var game = Game.instance;
    switch(obj.name)
    {
    case "start":
      obj.transform.parent.gameObject.SetActive(false);
      game.loadLevel(0);
      break;

    case "restart":
      obj.transform.parent.gameObject.SetActive(false);
      game.deleteLevel();
      game.loadLevel(0);
      break;

    case "next":
      obj.transform.parent.gameObject.SetActive(false);
      if(game.levelNo == 9)
      {
        game.toEnd_l9();
      }
      else
      {
        game.deleteLevel();
        game.loadLevel(1);
      }
      break;

    // 看视频得提示
    case "tips":
      game.showVideoAd(1);
      break;

    case "tipBc":
      Destroy(obj);
      break;

    case "p1_2":
      if(game.levelNo == 4)
      {
        Player.instance.isOk_l4();
      }
      break;

    case "man0":
      if(game.levelNo == 8)
      {
        game.hideMan_l8();
      }
      // 第 0 关: 点飞行的人物 (每架飞机一次), 飞机离开, 道具落下
      Transform m2 = obj.transform.FindChild("m2");
      if(game.levelNo == 0 && m2 != null && m2.gameObject.activeSelf && m2.GetChild(0).GetComponent<BoxCollider>().enabled)
      {
        m2.GetChild(0).GetComponent<BoxCollider>().enabled = false;
        game.start_l0();
      }
      break;
    }
  }
}
