// Stand-in for Unity's asset types: Texture, Texture2D, RenderTexture, Sprite, AudioClip, TextAsset, Material, Shader, Font, Mesh (engine stand-in).
using System;
using System.Text;

namespace UnityEngine
{
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }

    public class Texture : Object
    {
        protected int m_Width = 64, m_Height = 64;
        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { this.format = format; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;

        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "whiteTexture" };
        public static Texture2D blackTexture => new Texture2D(4, 4) { name = "blackTexture" };

        /// <summary>Reads the size from a PNG header when there is one; always succeeds.</summary>
        public bool LoadImage(byte[] data) => LoadImage(data, false);
        public bool LoadImage(byte[] data, bool markNonReadable)
        {
            if (data != null && data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                m_Width = ReadInt(data, 16);
                m_Height = ReadInt(data, 20);
            }
            return true;
        }
        public bool LoadRawTextureData(byte[] data) => true;
        public void Apply() { }
        public void Apply(bool updateMipmaps) { }
        public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
        public void SetPixel(int x, int y, Color color) { }
        public Color GetPixel(int x, int y) => Color.white;
        public void SetPixels(Color[] colors) { }
        public Color[] GetPixels() => new Color[m_Width * m_Height];
        public void ReadPixels(Rect source, int destX, int destY) { }
        public bool Resize(int width, int height) { m_Width = width; m_Height = height; return true; }

        /// <summary>A PNG signature and header carrying the size (no pixel data).</summary>
        public byte[] EncodeToPNG()
        {
            var b = new byte[33];
            new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(b, 0);
            WriteInt(b, 16, m_Width); WriteInt(b, 20, m_Height);
            b[24] = 8; b[25] = 6;
            return b;
        }
        public byte[] EncodeToJPG() => EncodeToPNG();

        static int ReadInt(byte[] d, int i) => d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3];
        static void WriteInt(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }
    }

    public class RenderTexture : Texture
    {
        internal RenderTexture() : this(256, 256, 0) { }
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; this.depth = depth; }
        public int depth { get; set; }
        public static RenderTexture active { get; set; }
        public bool Create() => true;
        public void Release() { }
        public static RenderTexture GetTemporary(int width, int height, int depth = 0) => new RenderTexture(width, height, depth);
        public static void ReleaseTemporary(RenderTexture t) { }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect => rect;
        /// <summary>In pixels, like Unity's.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));

        internal Sprite() : this(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100f) { }
        Sprite(Texture2D texture, Rect rect, Vector2 pivot, float ppu)
        {
            this.texture = texture; this.rect = rect; pixelsPerUnit = ppu;
            this.pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite(texture, rect, pivot, pixelsPerUnit) { name = texture != null ? texture.name : "" };
    }

    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
        public int frequency { get; set; } = 44100;
        public int channels { get; set; } = 1;
        public int samples => (int)(length * frequency);
        public bool LoadAudioData() => true;
    }

    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes ?? Array.Empty<byte>(); }

        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
        public override string ToString() => text;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { if (source != null) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; } }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
        readonly System.Collections.Generic.Dictionary<string, object> props = new System.Collections.Generic.Dictionary<string, object>();
        public void SetColor(string prop, Color c) { if (prop == "_Color") color = c; else props[prop] = c; }
        public Color GetColor(string prop) => prop == "_Color" ? color : props.TryGetValue(prop, out var v) ? (Color)v : Color.white;
        public void SetFloat(string prop, float f) => props[prop] = f;
        public float GetFloat(string prop) => props.TryGetValue(prop, out var v) && v is float f ? f : 0f;
        public void SetTexture(string prop, Texture t) { if (prop == "_MainTex") mainTexture = t; else props[prop] = t; }
        public bool HasProperty(string prop) => true;
    }

    public class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }
}
