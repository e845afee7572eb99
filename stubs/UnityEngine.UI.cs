// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events): a Text and a Button whose press calls its listeners.
// Nothing is drawn; a press is Button.onClick.Invoke(). Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine.Events
{
  public delegate void UnityAction();

  public class UnityEvent
  {
    private List<UnityAction> listeners = new List<UnityAction>();

    public void AddListener(UnityAction call)
    {
      listeners.Add(call);
    }

    public void Invoke()
    {
      foreach(var call in listeners.ToArray()) call();
    }
  }
}

namespace UnityEngine.UI
{
  public class Text : Behaviour
  {
    public string text = "";
  }

  public class Button : Behaviour
  {
    public Events.UnityEvent onClick = new Events.UnityEvent();

    internal override Component copy()
    {
      var b = (Button)base.copy();
      b.onClick = new Events.UnityEvent();
      return b;
    }
  }
}
