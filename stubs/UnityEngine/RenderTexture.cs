// Stand-in for UnityEngine.Texture/Texture2D/RenderTexture and GL, as far as the scratch-off (MaskCamera) uses them:
// GL draws into one small software render target (40x40 texels, bottom-left origin), which ReadPixels reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y)
        {
            return pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
        }

        // Copies a block of the active render target (GL's buffer) to (destX, destY) of this texture.
        public void ReadPixels(Rect source, int destX, int destY)
        {
            int sx = (int)source.x, sy = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    int tx = destX + x, ty = destY + y;
                    if (tx < width && ty < height)
                    {
                        pixels[ty * width + tx] = GL.Read(sx + x, sy + y);
                    }
                }
            }
        }

        public void Apply(bool makeNoLongerReadable) { }
        public void Compress(bool highQuality) { }
    }

    public class RenderTexture : Texture
    {
        // Kept only: GL always draws into its one buffer (the mask camera's target).
        public static RenderTexture active { get; set; }
    }

    public static class GL
    {
        public const int QUADS = 7;
        internal const int Size = 40;
        static readonly Color[] target = new Color[Size * Size];
        static readonly List<Vector3> verts = new List<Vector3>();
        static Color color = UnityEngine.Color.white;

        internal static Color Read(int x, int y)
        {
            return x >= 0 && y >= 0 && x < Size && y < Size ? target[y * Size + x] : new Color(0f, 0f, 0f, 0f);
        }

        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
        {
            if (clearColor)
            {
                Array.Fill(target, backgroundColor);
            }
        }

        public static void PushMatrix() { }
        public static void PopMatrix() { }
        // Vertices are taken in ortho space (0..1 across the target) in any case: that is the only mode used.
        public static void LoadOrtho() { }
        public static void Begin(int mode) => verts.Clear();
        public static void Color(Color c) => color = c;
        public static void TexCoord2(float x, float y) { }
        public static void Vertex3(float x, float y, float z) => verts.Add(new Vector3(x, y, z));

        // Each quad fills the texels whose centres lie in its box with the current colour, alpha included
        // (the eraser texture counts as opaque), so a drawn hole reads back as a != 0.
        public static void End()
        {
            for (int q = 0; q + 3 < verts.Count; q += 4)
            {
                float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
                for (int k = q; k < q + 4; k++)
                {
                    x0 = Math.Min(x0, verts[k].x);
                    x1 = Math.Max(x1, verts[k].x);
                    y0 = Math.Min(y0, verts[k].y);
                    y1 = Math.Max(y1, verts[k].y);
                }
                for (int y = 0; y < Size; y++)
                {
                    float cy = (y + 0.5f) / Size;
                    for (int x = 0; x < Size; x++)
                    {
                        float cx = (x + 0.5f) / Size;
                        if (cx >= x0 && cx <= x1 && cy >= y0 && cy <= y1)
                        {
                            target[y * Size + x] = color;
                        }
                    }
                }
            }
            verts.Clear();
        }

        internal static void Reset()
        {
            Array.Clear(target);
            verts.Clear();
            color = UnityEngine.Color.white;
            RenderTexture.active = null;
        }
    }
}
