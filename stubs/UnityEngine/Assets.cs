// Stand-in for UnityEngine's assets: Resources (the Resources folder beside the program, looked up
// without extension and without regard to case), TextAsset, AudioClip, prefabs as JSON files,
// PlayerPrefs kept in a JSON file, and JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        internal TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>
        /// The length is the data chunk's size over the byte rate in the header.
        /// </summary>
        internal static AudioClip FromWav(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            int byteRate = 1;
            float length = 0;
            for (int at = 12; at + 8 <= data.Length; at += 8 + BitConverter.ToInt32(data, at + 4))
            {
                string id = System.Text.Encoding.ASCII.GetString(data, at, 4);
                if (id == "fmt ")
                {
                    byteRate = BitConverter.ToInt32(data, at + 16);
                }
                else if (id == "data")
                {
                    length = BitConverter.ToInt32(data, at + 4) / (float)byteRate;
                    break;
                }
            }
            return new AudioClip { name = Path.GetFileNameWithoutExtension(file), length = length };
        }
    }

    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static ILookup<string, string> files;
        static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// <summary>
        /// A TextAsset from .json, .txt or .xml, a prefab GameObject from .json, an AudioClip from
        /// .wav; null when missing. Each asset is read once and the same one is given again.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!assets.TryGetValue((Key(path), systemTypeInstance), out Object asset))
            {
                asset = Read(path, systemTypeInstance);
                assets[(Key(path), systemTypeInstance)] = asset;
            }
            return asset;
        }

        static Object Read(string path, Type type)
        {
            files ??= Directory.EnumerateFiles(root, "*", SearchOption.AllDirectories).ToLookup(f => Key(Path.ChangeExtension(Path.GetRelativePath(root, f), null)));
            foreach (string file in files[Key(path)])
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                if (ext == ".wav" && type == typeof(AudioClip))
                {
                    return AudioClip.FromWav(file);
                }
                if (ext == ".json" && type == typeof(GameObject))
                {
                    JsonElement spec = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
                    return new GameObject(spec.GetProperty("name").GetString(), false) { prefab = spec };
                }
                if ((ext == ".json" || ext == ".txt" || ext == ".xml") && type == typeof(TextAsset))
                {
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
                }
            }
            return null;
        }

        static string Key(string path)
        {
            return path.Replace('\\', '/').ToLowerInvariant();
        }
    }

    /// <summary>
    /// Builds a clone of a prefab from its JSON: name, tag, active, local position, rotation and
    /// scale, components with their field values, children. Fields are set before Awake.
    /// </summary>
    static class Prefab
    {
        internal static GameObject Instantiate(JsonElement spec)
        {
            GameObject g = Build(spec, null);
            Engine.Wake(g);
            return g;
        }

        static GameObject Build(JsonElement spec, Transform parent)
        {
            string name = spec.GetProperty("name").GetString();
            GameObject g = new GameObject(parent == null ? name + "(Clone)" : name);
            if (spec.TryGetProperty("tag", out JsonElement tag))
            {
                g.tag = tag.GetString();
            }
            if (spec.TryGetProperty("active", out JsonElement active))
            {
                g.active = active.GetBoolean();
            }
            if (spec.TryGetProperty("position", out JsonElement position))
            {
                g.transform.localPosition = (Vector3)Convert(position, typeof(Vector3));
            }
            if (spec.TryGetProperty("rotation", out JsonElement rotation))
            {
                g.transform.localEulerAngles = (Vector3)Convert(rotation, typeof(Vector3));
            }
            if (spec.TryGetProperty("scale", out JsonElement scale))
            {
                g.transform.localScale = (Vector3)Convert(scale, typeof(Vector3));
            }
            if (parent != null)
            {
                g.transform.SetParent(parent, false);
            }
            if (spec.TryGetProperty("components", out JsonElement components))
            {
                foreach (JsonElement c in components.EnumerateArray())
                {
                    Component component = g.Add(FindType(c.GetProperty("type").GetString()));
                    foreach (JsonProperty p in c.EnumerateObject().Where(p => p.Name != "type"))
                    {
                        Set(component, p.Name, p.Value);
                    }
                }
            }
            if (spec.TryGetProperty("children", out JsonElement children))
            {
                foreach (JsonElement child in children.EnumerateArray())
                {
                    Build(child, g.transform);
                }
            }
            return g;
        }

        static Type FindType(string name)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .First(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
        }

        static void Set(object target, string member, JsonElement value)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = target.GetType().GetField(member, flags);
            if (field != null)
            {
                field.SetValue(target, Convert(value, field.FieldType));
                return;
            }
            PropertyInfo property = target.GetType().GetProperty(member, flags);
            property.SetValue(target, Convert(value, property.PropertyType));
        }

        static object Convert(JsonElement value, Type type)
        {
            if (type == typeof(Vector3))
            {
                float[] v = value.EnumerateArray().Select(e => e.GetSingle()).ToArray();
                return new Vector3(v[0], v[1], v[2]);
            }
            if (type.IsArray)
            {
                JsonElement[] items = value.EnumerateArray().ToArray();
                Array array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    array.SetValue(Convert(items[i], type.GetElementType()), i);
                }
                return array;
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(value.GetString(), type);
            }
            return value.Deserialize(type);
        }
    }

    /// <summary>
    /// Kept in a JSON file (PLAYERPREFS in the environment, else PlayerPrefs.json in the working
    /// folder), written at each change, so that progress survives a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.json";

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(FilePath))
                    {
                        foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        {
                            values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : p.Value.GetString();
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Save();
        }

        static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
        }
    }
}
