// Stand-in for Unity's textures (UnityEngine.Texture, Texture2D, RenderTexture with its temporary pool),
// UnityEngine.Rect, UnityEngine.Sprite and UnityEngine.Graphics.Blit. Textures hold their size only; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> pool = new List<RenderTexture>();

        readonly RenderTextureFormat format;

        // No depth buffer is kept: the game only makes textures without one.
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format = RenderTextureFormat.Default)
        {
            this.width = width;
            this.height = height;
            this.format = format;
        }

        /// <summary>Frees the texture's memory; nothing is held here.</summary>
        public void Release() { }

        /// <summary>A released temporary of the same size and the default format if there is one, else a new texture.</summary>
        public static RenderTexture GetTemporary(int width, int height)
        {
            var rt = pool.Find(t => t.width == width && t.height == height && t.format == RenderTextureFormat.Default);
            if (rt == null) return new RenderTexture(width, height, 0);
            pool.Remove(rt);
            return rt;
        }

        /// <summary>Gives the texture back to the pool for a later GetTemporary.</summary>
        public static void ReleaseTemporary(RenderTexture temp)
        {
            if (temp != null && !pool.Contains(temp)) pool.Add(temp);
        }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Only the texture is kept. Create drops the rect and pivot, while Unity keeps both on the
        /// sprite.
        /// </summary>
        public Texture2D texture { get; private set; }

        /// <summary>A sprite over the rect of the texture (placeholders are made this way).</summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
            => new Sprite { texture = texture };
    }

    public static class Graphics
    {
        /// <summary>Nothing is drawn; as in Unity, the material's _MainTex is set to the source.</summary>
        public static void Blit(Texture source, RenderTexture dest) { }

        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass = -1)
        {
            if (mat != null) mat.SetTexture("_MainTex", source);
        }
    }
}
