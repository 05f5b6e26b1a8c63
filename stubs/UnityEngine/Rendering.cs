// Stand-in for Unity's rendering types (sprites, renderers, textures, materials, particles): they hold values and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
    }

    /// <summary> A blank sprite of one world unit square. </summary>
    public class Sprite : Object
    {
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(1, 1, 0));
        public Texture2D texture { get; private set; }
        /// <summary>
        /// The rect and pivot are ignored, unlike Unity, which takes the sprite's area and pivot
        /// from them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, name = texture.name };
    }

    public class Font : Object { }

    public class Material : Object
    {
        [NonSerialized] readonly Dictionary<string, object> m_values = new Dictionary<string, object>();
        /// <summary>
        /// This color is a field of its own, apart from the values SetColor stores, unlike Unity,
        /// where material.color reads and writes the shader's main color.
        /// </summary>
        public Color color = Color.white;
        public void SetColor(string name, Color value) => m_values[name] = value;
        public void SetFloat(string name, float value) => m_values[name] = value;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material material = new Material();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public override Bounds bounds => sprite == null ? base.bounds
            : new Bounds(transform.position, Vector3.Scale(sprite.bounds.size, Abs(transform.lossyScale)));
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class TrailRenderer : Renderer
    {
        public float time = 0.2f;
        public void Clear() { }
    }

    public class ParticleSystem : Component
    {
        public float startSize = 1f;
        [NonSerialized] bool m_playing;
        public bool isPlaying => m_playing;
        public void Play() => m_playing = true;
        public void Stop() => m_playing = false;
        public void Clear() { }
    }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    /// <summary> Holds RGBA pixels; images are read and written with StbImageSharp. The screen it reads is blank (black). </summary>
    public class Texture2D : Texture
    {
        [NonSerialized] internal byte[] m_pixels = new byte[4];
        [NonSerialized] int m_width = 1, m_height = 1;

        public Texture2D() { }
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        /// <summary>
        /// Format and mipmap are ignored and pixels always take four bytes each, unlike Unity,
        /// which keeps the format asked for.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); }

        public override int width { get { return m_width; } set { } }
        public override int height { get { return m_height; } set { } }

        void Resize(int w, int h) { m_width = w; m_height = h; m_pixels = new byte[w * h * 4]; }

        public Color GetPixel(int x, int y)
        {
            int i = ((m_height - 1 - y) * m_width + x) * 4;
            return new Color32(m_pixels[i], m_pixels[i + 1], m_pixels[i + 2], m_pixels[i + 3]);
        }
        public void SetPixel(int x, int y, Color c)
        {
            Color32 p = c; int i = ((m_height - 1 - y) * m_width + x) * 4;
            m_pixels[i] = p.r; m_pixels[i + 1] = p.g; m_pixels[i + 2] = p.b; m_pixels[i + 3] = p.a;
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            for (int y = 0; y < (int)source.height && y + destY < m_height; y++)
                for (int x = 0; x < (int)source.width && x + destX < m_width; x++)
                    SetPixel(x + destX, y + destY, Color.black);
        }
        public void Apply() { }

        public bool LoadImage(byte[] data)
        {
            try
            {
                var img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                m_width = img.Width; m_height = img.Height; m_pixels = img.Data;
                return true;
            }
            catch (Exception) { return false; }
        }

        public byte[] EncodeToPNG()
        {
            using var ms = new System.IO.MemoryStream();
            new StbImageWriteSharp.ImageWriter().WritePng(m_pixels, m_width, m_height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
            return ms.ToArray();
        }
    }
}
