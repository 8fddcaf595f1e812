// Part of the engine stand-in (stubs/UnityEngine): written from the public API shape only.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Writes and reads PNG files: 8-bit RGBA out; 8-bit RGBA or RGB in, not interlaced, all five
    /// row filters. Pixel rows are kept bottom first, as textures hold them; PNG stores top first.
    /// </summary>
    internal static class PngCodec
    {
        #region Fields
        private static readonly byte[] m_Signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static readonly uint[] m_CrcTable = BuildCrcTable();
        #endregion

        #region Encoding
        /// <summary>
        /// A PNG file of the pixels (bottom row first).
        /// </summary>
        internal static byte[] Encode(int width, int height, Color32[] pixels)
        {
            using (MemoryStream output = new MemoryStream())
            {
                output.Write(m_Signature, 0, m_Signature.Length);
                byte[] header = new byte[13];
                WriteUInt32(header, 0, (uint)width);
                WriteUInt32(header, 4, (uint)height);
                header[8] = 8;
                header[9] = 6;
                header[10] = 0;
                header[11] = 0;
                header[12] = 0;
                WriteChunk(output, "IHDR", header);

                byte[] raw = new byte[height * (1 + width * 4)];
                int offset = 0;
                for (int row = 0; row < height; row++)
                {
                    int y = height - 1 - row;
                    raw[offset++] = 0;
                    for (int x = 0; x < width; x++)
                    {
                        Color32 color = pixels[y * width + x];
                        raw[offset++] = color.r;
                        raw[offset++] = color.g;
                        raw[offset++] = color.b;
                        raw[offset++] = color.a;
                    }
                }
                using (MemoryStream compressed = new MemoryStream())
                {
                    using (ZLibStream zlib = new ZLibStream(compressed, CompressionLevel.Optimal, true))
                    {
                        zlib.Write(raw, 0, raw.Length);
                    }
                    WriteChunk(output, "IDAT", compressed.ToArray());
                }
                WriteChunk(output, "IEND", new byte[0]);
                return output.ToArray();
            }
        }

        private static void WriteChunk(Stream output, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteUInt32(length, 0, (uint)data.Length);
            output.Write(length, 0, 4);
            byte[] typeBytes = Encoding.ASCII.GetBytes(type);
            output.Write(typeBytes, 0, 4);
            output.Write(data, 0, data.Length);
            uint crc = UpdateCrc(0xFFFFFFFFu, typeBytes, 0, 4);
            crc = UpdateCrc(crc, data, 0, data.Length) ^ 0xFFFFFFFFu;
            byte[] crcBytes = new byte[4];
            WriteUInt32(crcBytes, 0, crc);
            output.Write(crcBytes, 0, 4);
        }
        #endregion

        #region Decoding
        /// <summary>
        /// Reads a PNG file into pixels (bottom row first); false when the data is not a PNG this
        /// codec reads or a chunk's checksum is wrong.
        /// </summary>
        internal static bool TryDecode(byte[] data, out int width, out int height, out Color32[] pixels)
        {
            width = 0;
            height = 0;
            pixels = null;
            if (data == null || data.Length < m_Signature.Length + 12)
            {
                return false;
            }
            for (int i = 0; i < m_Signature.Length; i++)
            {
                if (data[i] != m_Signature[i])
                {
                    return false;
                }
            }
            int colorType = -1;
            int channels = 0;
            using (MemoryStream idat = new MemoryStream())
            {
                int position = m_Signature.Length;
                bool ended = false;
                while (position + 12 <= data.Length && !ended)
                {
                    int length = (int)ReadUInt32(data, position);
                    if (length < 0 || position + 12 + length > data.Length)
                    {
                        return false;
                    }
                    string type = Encoding.ASCII.GetString(data, position + 4, 4);
                    int body = position + 8;
                    uint expected = ReadUInt32(data, body + length);
                    uint actual = UpdateCrc(0xFFFFFFFFu, data, position + 4, length + 4) ^ 0xFFFFFFFFu;
                    if (expected != actual)
                    {
                        return false;
                    }
                    switch (type)
                    {
                        case "IHDR":
                            width = (int)ReadUInt32(data, body);
                            height = (int)ReadUInt32(data, body + 4);
                            int bitDepth = data[body + 8];
                            colorType = data[body + 9];
                            int interlace = data[body + 12];
                            // Only 8-bit RGB or RGBA images that are not interlaced decode in this
                            // stub. Any other kind, such as palette or grayscale PNGs, makes
                            // TryDecode return false, although Unity's Texture2D.LoadImage reads
                            // those images too.
                            if (bitDepth != 8 || interlace != 0 || (colorType != 6 && colorType != 2))
                            {
                                return false;
                            }
                            channels = colorType == 6 ? 4 : 3;
                            break;
                        case "IDAT":
                            idat.Write(data, body, length);
                            break;
                        case "IEND":
                            ended = true;
                            break;
                    }
                    position = body + length + 4;
                }
                if (colorType < 0 || width <= 0 || height <= 0)
                {
                    return false;
                }
                int stride = width * channels;
                byte[] raw = new byte[height * (stride + 1)];
                try
                {
                    idat.Position = 0;
                    using (ZLibStream zlib = new ZLibStream(idat, CompressionMode.Decompress))
                    {
                        int read = 0;
                        while (read < raw.Length)
                        {
                            int count = zlib.Read(raw, read, raw.Length - read);
                            if (count <= 0)
                            {
                                return false;
                            }
                            read += count;
                        }
                    }
                }
                catch (InvalidDataException)
                {
                    return false;
                }
                pixels = Unfilter(raw, width, height, channels);
                return pixels != null;
            }
        }

        private static Color32[] Unfilter(byte[] raw, int width, int height, int channels)
        {
            int stride = width * channels;
            byte[] previous = new byte[stride];
            byte[] current = new byte[stride];
            Color32[] pixels = new Color32[width * height];
            for (int row = 0; row < height; row++)
            {
                int start = row * (stride + 1);
                int filter = raw[start];
                for (int i = 0; i < stride; i++)
                {
                    int x = raw[start + 1 + i];
                    int a = i >= channels ? current[i - channels] : 0;
                    int b = previous[i];
                    int c = i >= channels ? previous[i - channels] : 0;
                    switch (filter)
                    {
                        case 0:
                            break;
                        case 1:
                            x += a;
                            break;
                        case 2:
                            x += b;
                            break;
                        case 3:
                            x += (a + b) / 2;
                            break;
                        case 4:
                            x += Paeth(a, b, c);
                            break;
                        default:
                            return null;
                    }
                    current[i] = (byte)x;
                }
                int y = height - 1 - row;
                for (int px = 0; px < width; px++)
                {
                    int o = px * channels;
                    pixels[y * width + px] = new Color32(current[o], current[o + 1], current[o + 2], channels == 4 ? current[o + 3] : (byte)255);
                }
                byte[] swap = previous;
                previous = current;
                current = swap;
            }
            return pixels;
        }

        private static int Paeth(int a, int b, int c)
        {
            int p = a + b - c;
            int pa = Math.Abs(p - a);
            int pb = Math.Abs(p - b);
            int pc = Math.Abs(p - c);
            if (pa <= pb && pa <= pc)
            {
                return a;
            }
            return pb <= pc ? b : c;
        }
        #endregion

        #region Bytes and checksums
        private static void WriteUInt32(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint ReadUInt32(byte[] buffer, int offset)
        {
            return ((uint)buffer[offset] << 24) | ((uint)buffer[offset + 1] << 16) | ((uint)buffer[offset + 2] << 8) | buffer[offset + 3];
        }

        private static uint[] BuildCrcTable()
        {
            uint[] table = new uint[256];
            for (uint n = 0; n < 256; n++)
            {
                uint c = n;
                for (int k = 0; k < 8; k++)
                {
                    c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                }
                table[n] = c;
            }
            return table;
        }

        private static uint UpdateCrc(uint crc, byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                crc = m_CrcTable[(crc ^ buffer[offset + i]) & 0xFF] ^ (crc >> 8);
            }
            return crc;
        }
        #endregion
    }
}
