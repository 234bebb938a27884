// Stands in for the Unity engine: cameras, sprites, materials, textures (with a small PNG encoder
// and decoder), particles, animators, immediate-mode GUI and gizmos. They hold their values;
// nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
    }

    public enum TextAnchor
    {
        UpperLeft,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// A texture with RGBA pixels (rows from the bottom), blank (all zero) until LoadImage reads a
    /// PNG.
    /// </summary>
    public class Texture2D : Texture
    {
        private static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
        private static uint[] crcTable;
        private byte[] pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        /// <summary>
        /// The format and mipChain arguments are ignored here, so the pixels always stay four bytes
        /// each and EncodeToPNG always writes RGBA, unlike Unity, which builds the texture in the
        /// given format, with a mip chain when asked.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height)
        {
        }

        private void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new byte[w * h * 4];
        }

        /// <summary>
        /// An empty body: the pixels stay as they were, whereas Unity copies the source rectangle
        /// of the active render target into the texture at destX, destY.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        /// <summary>
        /// An 8-bit RGBA PNG of the pixels.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            byte[] raw = new byte[(width * 4 + 1) * height];
            for (int y = 0; y < height; y++)
                Array.Copy(pixels, (height - 1 - y) * width * 4, raw, y * (width * 4 + 1) + 1, width * 4);
            MemoryStream idat = new MemoryStream();
            using (ZLibStream z = new ZLibStream(idat, CompressionLevel.Fastest, true))
                z.Write(raw, 0, raw.Length);
            MemoryStream png = new MemoryStream();
            png.Write(signature, 0, signature.Length);
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", idat.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        /// <summary>
        /// Reads back an 8-bit RGBA PNG without row filters, as EncodeToPNG writes, taking its
        /// size; false for anything else.
        /// </summary>
        public bool LoadImage(byte[] data)
        {
            // Unity's LoadImage also decodes PNGs of other kinds and JPEG data, replacing the
            // texture's size and format; this stub accepts only the one layout described above.
            if (data == null || data.Length < 8 || !data.Take(8).SequenceEqual(signature))
                return false;
            int w = 0, h = 0;
            MemoryStream idat = new MemoryStream();
            for (int pos = 8; pos + 8 <= data.Length;)
            {
                int length = ReadInt(data, pos);
                string type = System.Text.Encoding.ASCII.GetString(data, pos + 4, 4);
                if (type == "IHDR")
                {
                    w = ReadInt(data, pos + 8);
                    h = ReadInt(data, pos + 12);
                    if (data[pos + 16] != 8 || data[pos + 17] != 6 || data[pos + 20] != 0)
                        return false;
                }
                else if (type == "IDAT")
                {
                    idat.Write(data, pos + 8, length);
                }
                pos += length + 12;
            }
            byte[] raw = new byte[(w * 4 + 1) * h];
            idat.Position = 0;
            using (ZLibStream z = new ZLibStream(idat, CompressionMode.Decompress))
                z.ReadExactly(raw, 0, raw.Length);
            for (int y = 0; y < h; y++)
                if (raw[y * (w * 4 + 1)] != 0)
                    return false;
            Resize(w, h);
            for (int y = 0; y < h; y++)
                Array.Copy(raw, y * (w * 4 + 1) + 1, pixels, (h - 1 - y) * w * 4, w * 4);
            return true;
        }

        private static int ReadInt(byte[] b, int at)
        {
            return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
        }

        private static void WriteInt(byte[] b, int at, int value)
        {
            b[at] = (byte)(value >> 24);
            b[at + 1] = (byte)(value >> 16);
            b[at + 2] = (byte)(value >> 8);
            b[at + 3] = (byte)value;
        }

        private static void WriteChunk(Stream s, string type, byte[] body)
        {
            byte[] chunk = new byte[body.Length + 12];
            WriteInt(chunk, 0, body.Length);
            System.Text.Encoding.ASCII.GetBytes(type, 0, 4, chunk, 4);
            body.CopyTo(chunk, 8);
            WriteInt(chunk, body.Length + 8, (int)Crc(chunk, 4, body.Length + 4));
            s.Write(chunk, 0, chunk.Length);
        }

        private static uint Crc(byte[] b, int start, int count)
        {
            if (crcTable == null)
            {
                crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = start; i < start + count; i++)
                crc = crcTable[(crc ^ b[i]) & 0xFF] ^ (crc >> 8);
            return crc ^ 0xFFFFFFFFu;
        }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        /// <summary>
        /// depth is ignored in this stub, while Unity creates a depth buffer with that many bits.
        /// </summary>
        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>
    /// An image asset; the host makes them with new Sprite { name = ... }.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    /// <summary>
    /// An orthographic camera: world and screen points map linearly through the viewport, using
    /// Screen.width and Screen.height (or the target texture's size); rotation is ignored.
    /// </summary>
    public class Camera : Behaviour
    {
        private float? aspectRatio;

        public float orthographicSize = 5;
        public RenderTexture targetTexture;

        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return EngineHost.FindAll(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); }
        }

        private int PixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        private int PixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        public float aspect
        {
            get { return aspectRatio ?? (float)PixelWidth / PixelHeight; }
            set { aspectRatio = value; }
        }

        /// <summary>
        /// Does nothing here, whereas Unity renders the camera's view into its target texture or
        /// onto the screen.
        /// </summary>
        public void Render()
        {
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / PixelWidth, position.y / PixelHeight, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 v = ScreenToViewportPoint(position), c = transform.position;
            return new Vector3(c.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, c.y + (v.y - 0.5f) * 2 * orthographicSize, c.z + v.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3((position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f, (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
        }
    }

    /// <summary>
    /// Holds its settings (the old startColor, enableEmission, emissionRate and startLifetime)
    /// and whether it plays.
    /// </summary>
    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
        public bool enableEmission = true;
        public float emissionRate = 10;
        public float startLifetime = 5;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    /// <summary>
    /// Holds the parameters and triggers set on it.
    /// </summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetTrigger(string name)
        {
            parameters[name] = true;
        }

        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>
    /// Immediate-mode GUI: the colour and depth are held; drawing does nothing.
    /// </summary>
    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture image)
        {
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Both draw nothing in this stub, while Unity draws the line or ray in the Scene view
        /// during gizmo drawing.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }

        public static void DrawRay(Vector3 from, Vector3 direction)
        {
        }
    }
}
