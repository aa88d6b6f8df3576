// Stand-in for Unity's asset types: Texture, Texture2D, RenderTexture, Sprite, TextAsset (engine stand-in; no pixels).
using System;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        protected int m_Width = 64, m_Height = 64;
        public int width => m_Width;
        public int height => m_Height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The depth argument is ignored here, while Unity uses it for the depth buffer's bit
        /// count.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        internal Sprite() { texture = new Texture2D(64, 64); rect = new Rect(0, 0, 64, 64); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) =>
            new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" };
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(Array.Empty<byte>()) { }
        internal TextAsset(byte[] bytes) { data = bytes ?? Array.Empty<byte>(); }
        public string text => Encoding.UTF8.GetString(data);
        public override string ToString() => text;
    }
}
