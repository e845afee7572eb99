using UnityEngine;

// 界面: 开始, 成功, 结束, 评价
public class Gui : MonoBehaviour {
  public GameObject start_obj;   // 开始按钮 start
  public GameObject win_obj;     // 下一关 next
  public GameObject end_obj;     // 重来 restart, 提示 tips
  public GameObject review_obj;  // 评价

  private static Gui own;

  public static Gui instance
  {
    get { return own; }
  }

	void Awake () {
    own = this;
	}

  public void showStart()
  {
    Game.state = Game.States.start;
    start_obj.SetActive(true);
  }

  // 过关
  public void showWin()
  {
    Game.state = Game.States.end;
    InputManager.setLayerMask("end");
    win_obj.SetActive(true);
  }

  // 结束, 显示得分
  public void showEndInfo()
  {
    Game.instance.endStr_lab.text = Game.instance.passNo.ToString();
    end_obj.SetActive(true);
  }

  public void toReview()
  {
    review_obj.SetActive(true);
  }

  // 屏幕亮度 0~1
  public float getBright()
  {
    return Screen.brightness;
  }
}
