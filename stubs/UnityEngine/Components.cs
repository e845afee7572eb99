// Stand-in for the Unity engine (UnityEngine): the components that the game's scripts use, with their plain fields.
// Nothing is rendered and no sound is heard; the camera maps world and screen points. Not Unity's code.
namespace UnityEngine
{
  // 动画不播放
  public class Animator : Behaviour
  {
    public float speed = 1;

    public void SetTrigger(string name) {}
  }

  public class Rigidbody2D : Component
  {
    public Vector2 velocity;
    public float gravityScale = 1;
  }

  public class Collider2D : Behaviour
  {
    public bool isTrigger;
  }

  public class BoxCollider2D : Collider2D
  {
    public Vector2 size = new Vector2(1, 1);
    public Vector2 offset;
  }

  public class Collider : Component
  {
    public bool enabled = true;
  }

  public class BoxCollider : Collider {}

  // 碰撞信息: 碰到的对象
  public class Collision2D
  {
    public Collision2D(GameObject other)
    {
      gameObject = other;
    }

    public GameObject gameObject { get; private set; }

    public Transform transform
    {
      get { return gameObject.transform; }
    }
  }

  public class Material : Object
  {
    public Color color = Color.white;

    public Material() {}

    public Material(Material source)
    {
      color = source.color;
    }
  }

  public class Renderer : Component
  {
    public bool enabled = true;
    private Material material_;

    // 每个 Renderer 自己的材质
    public Material material
    {
      get { return material_ ?? (material_ = new Material()); }
      set { material_ = value; }
    }

    internal override Component copy()
    {
      var r = (Renderer)base.copy();
      r.material_ = new Material(material);
      return r;
    }
  }

  public class SpriteRenderer : Renderer
  {
    public Sprite sprite;
    public Color color = Color.white;
  }

  public class MeshRenderer : Renderer {}

  public class TextMesh : Component
  {
    public string text = "";
  }

  public class Texture2D : Object
  {
    private Color pixel;

    public Texture2D(int width, int height) {}

    public Texture2D(int width, int height, TextureFormat format, bool mipChain) {}

    // 这里不渲染: 屏幕上的像素是相机的背景色
    public void ReadPixels(Rect source, int destX, int destY)
    {
      pixel = Camera.main.backgroundColor;
    }

    public Color GetPixel(int x, int y)
    {
      return pixel;
    }
  }

  public enum TextureFormat { RGB24 }

  public class Sprite : Object
  {
    public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
    {
      return new Sprite();
    }
  }

  public class AudioClip : Object
  {
    public float length { get; private set; }

    public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
    {
      return new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }
  }

  // 播放到声音长度结束
  public class AudioSource : Behaviour
  {
    public float volume = 1;
    public AudioClip clip;
    private double end = -1;

    public bool isPlaying
    {
      get { return Engine.time < end; }
    }

    public void Play()
    {
      end = Engine.time + (clip ? clip.length : 0);
    }
  }

  public class Camera : Behaviour
  {
    public Color backgroundColor = Color.black;
    public float orthographicSize = 5;
    public float aspect = (float)Screen.width / Screen.height;

    // 标签为 MainCamera 的相机
    public static Camera main
    {
      get
      {
        foreach(var go in Engine.scene)
        {
          var c = go.GetComponent<Camera>();
          if(c && go.tag == "MainCamera" && go.activeInHierarchy) return c;
        }
        return null;
      }
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
      var d = p - transform.position;
      return new Vector3((d.x / (orthographicSize * aspect) + 1) * Screen.width / 2, (d.y / orthographicSize + 1) * Screen.height / 2, d.z);
    }

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
      var c = transform.position;
      return new Vector3(c.x + (p.x * 2 / Screen.width - 1) * orthographicSize * aspect, c.y + (p.y * 2 / Screen.height - 1) * orthographicSize, c.z + p.z);
    }
  }
}
