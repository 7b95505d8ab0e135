// Stand-in for the game engine (Unity): renderers, sprites, materials, textures, canvases, gizmos; plain holders, nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture { }

    // GetTemporary hands back a released texture of the same size before it makes a new one.
    public class RenderTexture : Texture
    {
        static readonly List<RenderTexture> free = new List<RenderTexture>();
        static RenderTexture() => Host.WorldReset += free.Clear;
        RenderTexture(int width, int height) { this.width = width; this.height = height; }
        public static RenderTexture GetTemporary(int width, int height)
        {
            int i = free.FindIndex(t => t.width == width && t.height == height);
            if (i < 0) return new RenderTexture(width, height);
            var rt = free[i]; free.RemoveAt(i); return rt;
        }
        public static void ReleaseTemporary(RenderTexture rt) { if (rt != null && !free.Contains(rt)) free.Add(rt); }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
    }

    // Every shader asked for exists here: Find gives one shader object per name.
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> all = new Dictionary<string, Shader>();
        static Shader() => Host.WorldReset += all.Clear;
        public static Shader Find(string name)
        {
            if (name == null) return null;
            if (!all.TryGetValue(name, out var s)) all[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true, blocksRaycasts = true;
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawSphere(Vector3 center, float radius) { } // nothing is drawn here
    }
}
