// Stand-in for Unity's audio, physics, texture and sprite types (AudioListener, AudioClip,
// AudioSource, Rigidbody, ForceMode, Collider, Gizmos, Texture2D, TextureFormat, Sprite). No audio
// output, no physics simulation, no rendering. It is not Unity.
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class AudioListener
    {
        public static bool pause;
    }

    /// <summary>
    /// A blank placeholder made by the host: a name only.
    /// </summary>
    public class AudioClip : Object
    {
        public AudioClip(string name) => this.name = name;
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause)
            {
                Debug.Log("Sound: " + clip.name);
            }
        }

        public void Stop() => Debug.Log("Sound stopped");
    }

    public enum ForceMode
    {
        Acceleration,
        Impulse
    }

    /// <summary>
    /// A 1 kg body; a force changes its velocity as over one 0.02 s physics step. Nothing moves it.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Acceleration ? force * 0.02f : force;
        }

        /// <summary>
        /// The force's z is along the transform's forward.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode)
        {
            Vector3 forward = transform.forward;
            Vector3 right = Vector3.Cross(new Vector3(0, 1, 0), forward).normalized;
            AddForce(right * force.x + Vector3.Cross(forward, right) * force.y + forward * force.z, mode);
        }
    }

    public class Collider : Component
    {
    }

    /// <summary>
    /// Editor drawing: nothing to do here.
    /// </summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>
    /// A blank placeholder made by the host: a name only.
    /// </summary>
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public enum TextureFormat
    {
        RGB24
    }

    public class Texture2D : Object
    {
        readonly int width, height;
        readonly byte[] pixels;

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        /// <summary>
        /// The stand-in's screen is black, as a new texture's pixels already are: nothing to copy.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY)
        {
        }

        public void Apply()
        {
        }

        /// <summary>
        /// An 8-bit RGB PNG of the pixels, top row first.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            var rows = new MemoryStream();
            using (var z = new ZLibStream(rows, CompressionLevel.Optimal, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 3, width * 3);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            header.Write(BigEndian((uint)width));
            header.Write(BigEndian((uint)height));
            header.Write(new byte[] { 8, 2, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            Chunk(png, "IDAT", rows.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] body = new byte[4 + data.Length];
            Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            png.Write(BigEndian((uint)data.Length));
            png.Write(body);
            png.Write(BigEndian(~crc));
        }

        static byte[] BigEndian(uint v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
    }
}
