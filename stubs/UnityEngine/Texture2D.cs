// Stand-in for UnityEngine.Texture2D (Unity's engine API): its pixels are kept in memory.
using System;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGBA32 = 4
    }

    public enum FilterMode
    {
        Bilinear
    }

    public enum TextureWrapMode
    {
        Clamp
    }

    public class Texture2D : Texture
    {
        private readonly Color[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            base.width = width;
            base.height = height;
            pixels = new Color[width * height];
        }

        public FilterMode filterMode { get; set; }

        public TextureWrapMode wrapMode { get; set; }

        public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= width || y >= height) return;
            pixels[y * width + x] = color;
        }

        /// <summary>
        /// A short array fills only the first pixels here; Unity reports an error for one smaller
        /// than width times height.
        /// </summary>
        public void SetPixels(Color[] colors) => Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length));

        public void Apply() { }
    }
}
