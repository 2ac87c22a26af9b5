// Stand-in for the Unity engine (not rebuilt): renderers and art as plain records (nothing is drawn): Sprite as a
// blank placeholder of a size whose Texture2D has one colour, SpriteRenderer as a plain state holder, ParticleSystem
// and Animator doing nothing; written from how the game's scripts use them.
namespace UnityEngine
{
    public class Texture : Object
    {
    }

    /// <summary>A blank texture: every pixel has one colour.</summary>
    public class Texture2D : Texture
    {
        Color _color = Color.white;

        public Texture2D(int width, int height)
        {
        }

        /// <summary>Stand-in only: a texture of one colour.</summary>
        public static Texture2D Placeholder(int width, int height, Color color)
        {
            return new Texture2D(width, height) { _color = color };
        }

        public Color GetPixel(int x, int y)
        {
            return _color;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                name = texture != null ? texture.name : ""
            };
        }

        /// <summary>Stand-in only: a blank sprite of a size (pixels) whose texture has one colour.</summary>
        public static Sprite Placeholder(int width, int height, Color color)
        {
            return Create(Texture2D.Placeholder(width, height, color), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
        }
    }

    public class Renderer : Component
    {
        [SerializeField]
        string _sortingLayerName = "Default";
        [SerializeField]
        int _sortingOrder;

        public string sortingLayerName
        {
            get { return _sortingLayerName; }
            set { _sortingLayerName = value; }
        }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set { _sortingOrder = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        Sprite _sprite;
        [SerializeField]
        Color _color = Color.white;

        public Sprite sprite
        {
            get { return _sprite; }
            set { _sprite = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class MeshFilter : Component
    {
    }

    /// <summary>Plays nothing.</summary>
    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            readonly ParticleSystem _system;

            internal MainModule(ParticleSystem system)
            {
                _system = system;
            }

            public float duration
            {
                get { return _system.duration; }
                set { _system.duration = value; }
            }
        }

        [SerializeField]
        float duration = 1f;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public void Play()
        {
        }

        public void Stop()
        {
        }
    }

    /// <summary>Nothing animates.</summary>
    public class Animator : Behaviour
    {
    }
}
