// Stand-in for the Unity engine (not rebuilt): renderers and art as plain records (nothing is drawn): Sprite and
// Texture2D as blank placeholders of a size and colour, SpriteRenderer, ParticleSystem and Animator as plain state
// holders; written from how the game's scripts use them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>A blank texture: every pixel has one colour.</summary>
    public class Texture2D : Texture
    {
        Color _color = Color.white;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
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
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>pivot is normalised (0..1) here and kept in pixels, as Unity's Sprite.pivot gives it.</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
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
        bool _rendererEnabled = true;
        [SerializeField]
        string _sortingLayerName = "Default";
        [SerializeField]
        int _sortingOrder;

        public bool enabled
        {
            get { return _rendererEnabled; }
            set { _rendererEnabled = value; }
        }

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

    /// <summary>Plays nothing; isPlaying is true from Play for its duration (or until Stop when looping).</summary>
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

            public bool loop
            {
                get { return _system.loop; }
                set { _system.loop = value; }
            }
        }

        [SerializeField]
        float duration = 1f;
        [SerializeField]
        bool loop;
        bool _playing;
        bool _paused;
        double _startedAt;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying
        {
            get { return _playing && !_paused && (loop || Engine.Now - _startedAt < duration); }
        }

        public void Play()
        {
            _playing = true;
            _paused = false;
            _startedAt = Engine.Now;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        public void Pause()
        {
            _paused = true;
        }
    }

    /// <summary>Keeps the parameters and state it is told; nothing animates.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        public float speed = 1f;

        public void SetBool(string name, bool value)
        {
            _parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return _parameters.TryGetValue(name, out v) && v is bool && (bool)v;
        }
    }
}
