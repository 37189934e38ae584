// Stand-in for the Unity engine (UnityEngine): the built-in components the scripts use. Nothing is
// drawn or played; each keeps its state, and a sprite is 1 x 1 unit for bounds and hit tests.
using System;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
    }

    public abstract class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder, sortingLayerID;
        public string sortingLayerName;

        public abstract Bounds bounds { get; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        /// <summary>The sprite's 1 x 1 size times the object's scale; zero without a sprite.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = sprite == null ? Vector3.zero : transform.lossyScale;
                return new Bounds { center = transform.position, size = new Vector3(Math.Abs(scale.x), Math.Abs(scale.y), Math.Abs(scale.z)) };
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        /// <summary>The radius grows with the object's larger scale, as in Unity.</summary>
        internal bool Contains(Vector2 point)
        {
            Vector3 scale = transform.lossyScale;
            return Vector2.Distance(transform.position, point) <= radius * Math.Max(Math.Abs(scale.x), Math.Abs(scale.y));
        }
    }

    /// <summary>An orthographic camera; screen pixels map to world units at a fixed scale.</summary>
    public class Camera : Behaviour
    {
        const float ScreenWidth = 720, ScreenHeight = 1280;
        public float orthographicSize = 16;

        public static Camera main => FindObjectOfType<Camera>();

        float PixelsPerUnit => ScreenHeight / (2 * orthographicSize);

        public Vector3 ScreenToWorldPoint(Vector3 p) => new Vector3(
            (p.x - ScreenWidth / 2) / PixelsPerUnit + transform.position.x,
            (p.y - ScreenHeight / 2) / PixelsPerUnit + transform.position.y,
            transform.position.z + p.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(
            (p.x - transform.position.x) * PixelsPerUnit + ScreenWidth / 2,
            (p.y - transform.position.y) * PixelsPerUnit + ScreenHeight / 2,
            p.z - transform.position.z);
    }

    /// <summary>No sound device: it keeps what it was told.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake = true;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    /// <summary>Blank placeholder art: a name only.</summary>
    public class Sprite : Object { }

    public class Texture2D : Object { }

    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
}
