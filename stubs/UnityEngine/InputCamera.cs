// Stand-in for the Unity engine (not rebuilt): Input set by the host (stand-in only setters), Screen, an orthographic
// Camera, and 2D colliders found by Physics2D.RaycastAll; written from how the game's scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    /// <summary>Mouse button 0 and keys as the host sets them; down / up edges last for the next Step only.</summary>
    public static class Input
    {
        static Vector3 _mouse;
        static bool _held, _pendingDown, _pendingUp, _down, _up;
        static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();

        public static Vector3 mousePosition
        {
            get { return _mouse; }
        }

        /// <summary>Stand-in only.</summary>
        public static void SetMousePosition(Vector3 pixels)
        {
            _mouse = pixels;
        }

        /// <summary>Stand-in only: press (true) or release (false) mouse button 0.</summary>
        public static void SetMouseButton(bool pressed)
        {
            if (pressed && !_held)
            {
                _pendingDown = true;
            }
            if (!pressed && _held)
            {
                _pendingUp = true;
            }
            _held = pressed;
        }

        /// <summary>Stand-in only: GetKeyDown(key) is true during the next Step.</summary>
        public static void PressKey(KeyCode key)
        {
            _pendingKeys.Add(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _down;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && _up;
        }

        /// <summary>Held, or pressed this frame (a press and release between two Steps still shows for one frame).</summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && (_held || _down);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _keys.Contains(key);
        }

        internal static void BeginFrame()
        {
            _down = _pendingDown;
            _up = _pendingUp;
            _pendingDown = _pendingUp = false;
            _keys.Clear();
            _keys.UnionWith(_pendingKeys);
            _pendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            _down = _up = false;
            _keys.Clear();
        }

        internal static void ResetInput()
        {
            _mouse = Vector3.zero;
            _held = _pendingDown = _pendingUp = _down = _up = false;
            _keys.Clear();
            _pendingKeys.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    /// <summary>An orthographic camera looking along +z from its position (its rotation is not applied).</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        float _aspect = -1f;

        /// <summary>The first enabled camera of an active scene object tagged MainCamera, else the first enabled one.</summary>
        public static Camera main
        {
            get
            {
                var cams = Object.FindObjectsOfType<Camera>().Where(c => c.enabled).ToList();
                return cams.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? cams.FirstOrDefault();
            }
        }

        /// <summary>Screen.width / Screen.height unless set.</summary>
        public float aspect
        {
            get { return _aspect > 0f ? _aspect : (float)Screen.width / Screen.height; }
            set { _aspect = value; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>z of the result = camera z + p.z (the distance along the view).</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            float h = orthographicSize;
            float w = h * aspect;
            return new Vector3(c.x + (p.x / pixelWidth * 2f - 1f) * w, c.y + (p.y / pixelHeight * 2f - 1f) * h, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            float h = orthographicSize;
            float w = h * aspect;
            return new Vector3(((p.x - c.x) / w + 1f) / 2f * pixelWidth, ((p.y - c.y) / h + 1f) / 2f * pixelHeight, p.z - c.z);
        }

        /// <summary>Starts at the world point under the pixel (at the camera's z) and looks along +z.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward);
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        internal abstract bool Contains(Vector2 point);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        /// <summary>Tested in the transform's local space, so position, z rotation and scale all count.</summary>
        internal override bool Contains(Vector2 point)
        {
            var t = transform;
            var local = t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z));
            return Math.Abs(local.x - offset.x) <= size.x / 2f + 1e-5f && Math.Abs(local.y - offset.y) <= size.y / 2f + 1e-5f;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>Radius scaled by the larger of the lossy x / y scales, centred at the transformed offset.</summary>
        internal override bool Contains(Vector2 point)
        {
            Vector2 c = transform.TransformPoint(offset);
            var s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return (point - c).sqrMagnitude <= r * r + 1e-6f;
        }
    }

    /// <summary>Point queries only: a ray "hits" every enabled 2D collider of an active scene object whose shape holds its origin.</summary>
    public static class Physics2D
    {
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity)
        {
            return Object.FindObjectsOfType<Collider2D>()
                .Where(c => c.enabled && c.Contains(origin))
                .Select(c => new RaycastHit2D { collider = c })
                .ToArray();
        }
    }
}
