// Stand-in for the Unity engine (UnityEngine): screen, application, saved settings (PlayerPrefs, in
// a file), JSON, logging, the camera, textures and the Android bridge, which is never reached here.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
        LinuxEditor
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum TextureFormat
    {
        RGB24
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; }
    }

    public static class Application
    {
        /// <summary>
        /// Every URL the game asked to open, in order.
        /// </summary>
        public static readonly List<string> openedURLs = new List<string>();

        /// <summary>
        /// Unity reports the platform the game runs on; this stub always reports LinuxEditor.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxEditor; } }
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; }

        public static string temporaryCachePath
        {
            get { return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-cache")).FullName; }
        }

        /// <summary>
        /// Unity hands the URL to the system to open; this stub opens nothing and only records it.
        /// </summary>
        public static void OpenURL(string url)
        {
            openedURLs.Add(url);
        }
    }

    /// <summary>
    /// Kept in the file at FilePath, written on every change; with no path they live in memory.
    /// </summary>
    public static class PlayerPrefs
    {
        class Saved
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        static Saved saved = new Saved();
        static string filePath;

        /// <summary>
        /// Setting the path reads what that file holds, or starts empty if there is none.
        /// </summary>
        public static string FilePath
        {
            get { return filePath; }
            set
            {
                filePath = value;
                saved = File.Exists(value) ? JsonSerializer.Deserialize<Saved>(File.ReadAllText(value)) : new Saved();
            }
        }

        public static int GetInt(string key) { return saved.Ints.TryGetValue(key, out int value) ? value : 0; }
        public static float GetFloat(string key) { return saved.Floats.TryGetValue(key, out float value) ? value : 0f; }
        public static string GetString(string key) { return saved.Strings.TryGetValue(key, out string value) ? value : ""; }
        public static void SetInt(string key, int value) { Set(saved.Ints, key, value); }
        public static void SetFloat(string key, float value) { Set(saved.Floats, key, value); }
        public static void SetString(string key, string value) { Set(saved.Strings, key, value); }

        public static void DeleteAll()
        {
            saved = new Saved();
            Save();
        }

        static void Set<T>(Dictionary<string, T> values, string key, T value)
        {
            saved.Ints.Remove(key);
            saved.Floats.Remove(key);
            saved.Strings.Remove(key);
            values[key] = value;
            Save();
        }

        static void Save()
        {
            if (filePath != null)
            {
                File.WriteAllText(filePath, JsonSerializer.Serialize(saved));
            }
        }
    }

    /// <summary>
    /// JSON of a [Serializable] class's public fields.
    /// </summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    /// <summary>
    /// Writes to standard error while unityLogger.logEnabled is on.
    /// </summary>
    public static class Debug
    {
        public static Logger unityLogger { get; } = new Logger();

        public static void Log(object message) { Write(message); }
        public static void LogWarning(object message) { Write(message); }
        public static void LogError(object message) { Write(message); }
        public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args)); }

        static void Write(object message)
        {
            if (unityLogger.logEnabled)
            {
                Console.Error.WriteLine(message);
            }
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// Unity draws this sphere in the Scene view; this stub draws nothing.
        /// </summary>
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }

    /// <summary>
    /// An orthographic camera looking down the z axis; its aspect is the screen's.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// Unity returns the first enabled camera tagged MainCamera; this stub returns whatever
        /// Camera FindObjectOfType finds, whatever its tag.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 fromCentre = position - transform.position;
            return new Vector3(Screen.width / 2f * (1f + fromCentre.x / (orthographicSize * aspect)), Screen.height / 2f * (1f + fromCentre.y / orthographicSize), fromCentre.z);
        }
    }

    /// <summary>
    /// RGB pixels. There is no renderer, so the screen that ReadPixels reads is blank (black).
    /// </summary>
    public class Texture2D : Object
    {
        readonly int width;
        readonly int height;
        readonly byte[] pixels;

        /// <summary>
        /// Unity honours format and mipChain; this stub ignores both and always stores 3 bytes per
        /// pixel with no mipmaps.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }

        public void ReadPixels(Rect source, int destX, int destY)
        {
            Array.Clear(pixels);
        }

        /// <summary>
        /// Unity uploads the changed pixels to the GPU here; this stub does nothing, and
        /// EncodeToPNG reads the pixel array directly.
        /// </summary>
        public void Apply()
        {
        }

        public byte[] EncodeToPNG()
        {
            MemoryStream image = new MemoryStream();
            using (ZLibStream z = new ZLibStream(image, CompressionLevel.Fastest, true))
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    z.WriteByte(0);
                    z.Write(pixels, y * width * 3, width * 3);
                }
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header, width);
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(header.AsSpan(4), height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", image.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian(chunk, data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc >> 1) ^ (0xEDB88320u & (uint)-(int)(crc & 1));
                }
            }
            System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian(chunk.AsSpan(data.Length + 8), ~crc);
            png.Write(chunk);
        }
    }

    /// <summary>
    /// Unity's WWWForm keeps each field and file added for the request body; both methods here
    /// discard their arguments.
    /// </summary>
    public class WWWForm
    {
        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
        }

        public void AddField(string fieldName, string value)
        {
        }
    }

    /// <summary>
    /// The bridge to Android's Java side; only Android code reaches it, so it does nothing here.
    /// </summary>
    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface)
        {
        }
    }

    public class AndroidJavaClass : IDisposable
    {
        public AndroidJavaClass(string className)
        {
        }

        public void SetStatic<T>(string fieldName, T value)
        {
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }
}
