// Stand-in for the Unity engine's device side: Application, Screen, PlayerPrefs (a file under
// persistentDataPath), Resources (the Resources folder beside the build), assets (TextAsset,
// Sprite, Texture2D with a real PNG encode/decode of its size, AudioClip), AudioSource,
// ParticleSystem and scene loading.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Application
    {
        public static string identifier = "com.telvalia.chengyu";
        public static string version = "1.0";
        public static int targetFrameRate;

        /// <summary>PERSISTENT_DATA_PATH, else a folder under the home directory.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", identifier);
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static int loadedLevel
        {
            get { return Host.SceneIndex; }
        }

        public static void LoadLevel(int index)
        {
            Host.RequestScene(index);
        }

        /// <summary>There is no browser: the page that would open is shown to the player.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[open] " + url);
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These values are fixed at 720 by 1280 and never change, whereas Unity reports the size
        /// of the actual screen or window.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
    }

    public static class PlayerPrefs
    {
        private static string loadedFrom;
        private static Dictionary<string, JsonElement> values;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(loadedFrom)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(loadedFrom))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        /// <summary>Every Set is written at once, so there is nothing left to save.</summary>
        public static void Save()
        {
        }
    }

    public static class Resources
    {
        public static string Folder
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
        }

        /// <summary>Loads Resources/path.* (any extension); a missing file loads as null.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(Folder, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file == null)
            {
                return null;
            }
            if (typeof(T) == typeof(Sprite))
            {
                var texture = new Texture2D(1, 1);
                texture.LoadImage(File.ReadAllBytes(file));
                return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f)) as T;
            }
            // Any type other than Sprite is read as text. Load<TextAsset> works here, but
            // Load<AudioClip> or Load<Texture2D> gives null where Unity would load the clip or
            // texture.
            return new TextAsset { text = File.ReadAllText(file), name = Path.GetFileName(path) } as T;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture;
        public Rect rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // pivot and pixelsPerUnit are dropped, while a Unity sprite keeps both.
            return new Sprite { texture = texture, rect = rect, name = texture.name };
        }
    }

    /// <summary>A texture without pixels that keeps its size; PNG files carry that size (blank pixels).</summary>
    public class Texture2D : Object
    {
        public int width;
        public int height;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public bool LoadImage(byte[] data)
        {
            // Only a PNG header is recognised and no pixels are loaded. Unity's LoadImage also
            // accepts JPG, but here a JPG returns false and leaves the size as it was.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G')
            {
                return false;
            }
            width = ReadInt(data, 16);
            height = ReadInt(data, 20);
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++)
                {
                    z.Write(row, 0, row.Length);
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static int ReadInt(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }

        private static void WriteInt(byte[] data, int at, int value)
        {
            data[at] = (byte)(value >> 24);
            data[at + 1] = (byte)(value >> 16);
            data[at + 2] = (byte)(value >> 8);
            data[at + 3] = (byte)value;
        }

        private static void WriteChunk(Stream png, string type, byte[] data)
        {
            var chunk = new byte[8 + data.Length + 4];
            WriteInt(chunk, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                chunk[4 + i] = (byte)type[i];
            }
            data.CopyTo(chunk, 8);
            uint crc = 0xffffffff;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xedb88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            WriteInt(chunk, 8 + data.Length, (int)~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }

    /// <summary>There are no speakers: a sound that plays is written out by its clip's name.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute && clip != null)
            {
                Console.WriteLine("[sound] " + clip.name);
            }
        }
    }

    /// <summary>Plays for a second of game time after Play.</summary>
    public class ParticleSystem : Component
    {
        public float startDelay;
        private float playingUntil = -1;

        public bool isPlaying
        {
            get { return Time.time < playingUntil; }
        }

        public void Play()
        {
            // Unity takes the playing time from the system's duration and particle lifetimes. Here
            // it is always one second after the delay, and the delay counts as playing: Play at
            // time 2 with startDelay 0.5 keeps isPlaying true until 3.5.
            playingUntil = Time.time + startDelay + 1f;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }
    }
}
