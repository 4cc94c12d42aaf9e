// Stand-in for UnityEngine's assets and data services: Resources (the asset database read from
// the Resources folder), JsonUtility (handed on to Newtonsoft.Json with the engine's rules),
// textures and other blank placeholder assets, screen and quality settings, screenshots.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }
        public int height { get; internal set; }
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public sealed class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class Material : Object
    {
        public void SetVector(string name, Vector4 value) { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class ImageConversion
    {
        /// <summary>Reads the size of a PNG from its header; the pixels are not needed here.</summary>
        public static bool LoadImage(this Texture2D tex, byte[] data)
        {
            // Unlike Unity, which also decodes JPG data and fills in the pixels, only PNG data
            // succeeds here: the width and height come from the big-endian IHDR fields at bytes 16
            // to 23, and the pixels stay unread.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            tex.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            tex.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank 16x9 PNG as the screenshot: nothing is rendered here.</summary>
        public static void CaptureScreenshot(string filename)
        {
            // Unity writes the file when the current frame ends, but here it is written before the
            // call returns.
            File.WriteAllBytes(filename, Convert.FromBase64String(
                "iVBORw0KGgoAAAANSUhEUgAAABAAAAAJCAYAAAA7KqwyAAAAEklEQVR42mNgGAWjYBSMAggAAAQQAAF/TXiOAAAAAElFTkSuQmCC"));
        }
    }

    public static class Screen
    {
        public static Resolution currentResolution { get; } = new Resolution { width = 1920, height = 1080 };
        public static Resolution[] resolutions { get; } =
        {
            new Resolution { width = 1280, height = 720 }, new Resolution { width = 1600, height = 900 },
            new Resolution { width = 1920, height = 1080 },
        };
        public static bool fullScreen { get; set; } = true;
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Unity applies a new resolution only after the current frame, but here width, height
            // and fullScreen change at once.
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        /// <summary>A new start of the game begins from the project's quality settings.</summary>
        static QualitySettings() => StandIn.OnReset += () =>
        {
            vSyncCount = 1; shadowResolution = ShadowResolution.High; shadows = ShadowQuality.All; antiAliasing = 0; masterTextureLimit = 0;
        };

        public static int vSyncCount { get; set; } = 1;
        public static ShadowResolution shadowResolution { get; set; } = ShadowResolution.High;
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int antiAliasing { get; set; }
        public static int masterTextureLimit { get; set; }
    }

    public static class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { }
    }

    public static class JsonUtility
    {
        /// <summary>The engine's rules: fields only (public or [SerializeField]), [Serializable] classes, enums as numbers.</summary>
        internal class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
                => Cloner.SerializedFields(objectType).Cast<MemberInfo>().ToList();

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                if (p.PropertyType == typeof(string)) p.ValueProvider = new EmptyForNull(p.ValueProvider);
                return p;
            }
        }

        /// <summary>The engine writes a null string as an empty one.</summary>
        class EmptyForNull : IValueProvider
        {
            readonly IValueProvider inner;

            public EmptyForNull(IValueProvider inner) => this.inner = inner;

            public object GetValue(object target) => inner.GetValue(target) ?? "";

            public void SetValue(object target, object value) => inner.SetValue(target, value);
        }

        internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldsOnly(),
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);

        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        internal static void Clear() => cache.Clear();

        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(TextAsset))
            {
                // Unity also loads a TextAsset from other extensions such as .bytes, .csv or .xml,
                // but here only .json is tried, then .txt.
                string file = new[] { ".json", ".txt" }.Select(e => Path.Combine(StandIn.ResourcesPath, path + e)).FirstOrDefault(File.Exists);
                return file == null ? null : (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
            }
            return LoadAsset(path) as T;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = Path.Combine(StandIn.ResourcesPath, path);
            if (!Directory.Exists(folder)) return new Object[0];
            return Directory.GetFiles(folder, "*.json", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => LoadAsset(Path.GetRelativePath(StandIn.ResourcesPath, f)[..^5].Replace('\\', '/')))
                .Where(systemTypeInstance.IsInstanceOfType).ToArray();
        }

        /// <summary>An asset file is a JSON object with "$class" naming its class and its serialized fields.</summary>
        static Object LoadAsset(string path)
        {
            if (cache.TryGetValue(path, out var asset)) return asset;
            string file = Path.Combine(StandIn.ResourcesPath, path + ".json");
            if (!File.Exists(file)) return null;
            var json = JToken.Parse(File.ReadAllText(file)) as JObject;
            var typeName = (string)json?["$class"];
            if (typeName == null) return cache[path] = null;
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
                       ?? throw new InvalidDataException(file + ": no class " + typeName);
            asset = (Object)Activator.CreateInstance(type, true);
            asset.name = Path.GetFileName(path);
            cache[path] = asset;
            json.Remove("$class");
            JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = new JsonUtility.FieldsOnly(),
                ObjectCreationHandling = ObjectCreationHandling.Replace,
                Converters = { new AssetReference() },
            }).Populate(json.CreateReader(), asset);
            return asset;
        }

        /// <summary>Inside an asset, a reference to another object is its name: an asset path, a prefab, or art (a blank placeholder).</summary>
        class AssetReference : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);

            public override object ReadJson(JsonReader reader, Type type, object existing, JsonSerializer serializer)
            {
                if (reader.TokenType != JsonToken.String) return null;
                string name = (string)reader.Value;
                if (typeof(ScriptableObject).IsAssignableFrom(type)) return LoadAsset(name);
                if (type == typeof(GameObject)) return StandIn.GetPrefab(name);
                if (typeof(Component).IsAssignableFrom(type)) return StandIn.GetPrefab(name)?.GetComponent(type);
                if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = name };
                // An AudioClip made here has a length of 0, while Unity's clip has the length of
                // its sound.
                var art = (Object)Activator.CreateInstance(type, true);
                art.name = name;
                return art;
            }

            public override bool CanWrite => false;

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();
        }
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer asset: its exposed parameters are stored; no sound is mixed.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            // Unity returns false for a name the mixer does not expose, but here any name is
            // stored and true comes back.
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
