// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;

namespace UnityEngine
{
    /// <summary>
    /// An image whose pixels are kept in memory as RGBA bytes, row 0 at the bottom. EncodeToPNG and
    /// LoadImage read and write real PNG files (8-bit RGBA; LoadImage also reads 8-bit RGB).
    /// </summary>
    public class Texture2D : Texture
    {
        #region Fields
        private static Texture2D m_WhiteTexture;
        private int m_Width;
        private int m_Height;
        private TextureFormat m_Format;
        private Color32[] m_Pixels;
        #endregion

        #region Constructors
        /// <summary>
        /// A transparent-black RGBA32 texture of the given size.
        /// </summary>
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// A texture of the given size and format (mipmaps are not kept).
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = Math.Max(0, width);
            m_Height = Math.Max(0, height);
            m_Format = format;
            m_Pixels = new Color32[m_Width * m_Height];
            if (!HasAlpha(format))
            {
                for (int i = 0; i < m_Pixels.Length; i++)
                {
                    m_Pixels[i].a = 255;
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// A 4 x 4 opaque white texture.
        /// </summary>
        public static Texture2D whiteTexture
        {
            get
            {
                if (m_WhiteTexture == null)
                {
                    m_WhiteTexture = new Texture2D(4, 4);
                    for (int i = 0; i < m_WhiteTexture.m_Pixels.Length; i++)
                    {
                        m_WhiteTexture.m_Pixels[i] = new Color32(255, 255, 255, 255);
                    }
                }
                return m_WhiteTexture;
            }
        }

        /// <summary>
        /// Width in pixels.
        /// </summary>
        public override int width
        {
            get { return m_Width; }
        }

        /// <summary>
        /// Height in pixels.
        /// </summary>
        public override int height
        {
            get { return m_Height; }
        }

        /// <summary>
        /// The pixel format.
        /// </summary>
        public TextureFormat format
        {
            get { return m_Format; }
        }
        #endregion

        #region Pixels
        /// <summary>
        /// The pixel at (x, y), coordinates clamped to the texture.
        /// </summary>
        public Color GetPixel(int x, int y)
        {
            if (m_Pixels.Length == 0)
            {
                return Color.clear;
            }
            x = Mathf.Clamp(x, 0, m_Width - 1);
            y = Mathf.Clamp(y, 0, m_Height - 1);
            return m_Pixels[y * m_Width + x];
        }

        /// <summary>
        /// Sets the pixel at (x, y); outside the texture nothing happens.
        /// </summary>
        public void SetPixel(int x, int y, Color color)
        {
            if (x < 0 || y < 0 || x >= m_Width || y >= m_Height)
            {
                return;
            }
            m_Pixels[y * m_Width + x] = Store(color);
        }

        /// <summary>
        /// All pixels, row by row from the bottom.
        /// </summary>
        public Color[] GetPixels()
        {
            Color[] result = new Color[m_Pixels.Length];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                result[i] = m_Pixels[i];
            }
            return result;
        }

        /// <summary>
        /// Sets all pixels, row by row from the bottom.
        /// </summary>
        public void SetPixels(Color[] colors)
        {
            if (colors == null || colors.Length < m_Pixels.Length)
            {
                throw new ArgumentException("Texture2D.SetPixels: size of data to be filled was larger than the size of data passed.");
            }
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                m_Pixels[i] = Store(colors[i]);
            }
        }

        /// <summary>
        /// Uploads the pixels to the graphics card: nothing to do here.
        /// </summary>
        public void Apply()
        {
        }

        /// <summary>
        /// Uploads the pixels to the graphics card: nothing to do here.
        /// </summary>
        public void Apply(bool updateMipmaps)
        {
        }

        /// <summary>
        /// Copies a rectangle of the active RenderTexture (transparent black when none is active)
        /// into this texture at (destX, destY).
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps)
        {
            RenderTexture active = RenderTexture.active;
            int sx = (int)source.x;
            int sy = (int)source.y;
            for (int y = 0; y < (int)source.height; y++)
            {
                for (int x = 0; x < (int)source.width; x++)
                {
                    Color32 color = active == null ? new Color32(0, 0, 0, 0) : active.ReadPixel(sx + x, sy + y);
                    int tx = destX + x;
                    int ty = destY + y;
                    if (tx >= 0 && ty >= 0 && tx < m_Width && ty < m_Height)
                    {
                        m_Pixels[ty * m_Width + tx] = Store(color);
                    }
                }
            }
        }
        #endregion

        #region Files
        /// <summary>
        /// The texture as a PNG file (8-bit RGBA).
        /// </summary>
        public byte[] EncodeToPNG()
        {
            return PngCodec.Encode(m_Width, m_Height, m_Pixels);
        }

        /// <summary>
        /// Replaces size and pixels with those of a PNG file; the format becomes RGBA32. Returns
        /// false, leaving the texture unchanged, when the data is not a readable PNG.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            int width;
            int height;
            Color32[] pixels;
            if (!PngCodec.TryDecode(data, out width, out height, out pixels))
            {
                return false;
            }
            m_Width = width;
            m_Height = height;
            m_Pixels = pixels;
            m_Format = TextureFormat.RGBA32;
            return true;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// A copy with its own pixels.
        /// </summary>
        internal override Object CloneAsset()
        {
            Texture2D copy = (Texture2D)base.CloneAsset();
            copy.m_Pixels = (Color32[])m_Pixels.Clone();
            return copy;
        }

        private Color32 Store(Color32 color)
        {
            if (!HasAlpha(m_Format))
            {
                color.a = 255;
            }
            return color;
        }

        private static bool HasAlpha(TextureFormat format)
        {
            return format != TextureFormat.RGB24;
        }
        #endregion
    }
}
