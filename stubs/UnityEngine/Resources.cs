// Stand-in for Unity's Resources and AssetBundle: assets are files in the Resources folder beside the build output.
// X.prefab is a GameObject written as JSON, an empty X.png a Sprite, X.wav an AudioClip, X.json / X.txt a TextAsset.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string root = Path.Combine(AppContext.BaseDirectory, "Resources");
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> componentTypes = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type type)
        {
            var dir = Path.GetDirectoryName(Path.Combine(root, path));
            if (!Directory.Exists(dir)) return null;
            foreach (var file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(path)) continue;
                var asset = LoadFile(file, type);
                if (asset != null) return asset;
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Select(f => LoadFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
        }

        static Object LoadFile(string file, Type type)
        {
            var key = file + "|" + type.Name;
            if (!cache.ContainsKey(key))
            {
                var asset = FromBytes(Path.GetFileName(file), File.ReadAllBytes(file));
                cache[key] = asset != null && type.IsInstanceOfType(asset) ? asset : null;
            }
            return cache[key];
        }

        // ファイル名の拡張子でアセットの種類を決める
        internal static Object FromBytes(string fileName, byte[] bytes)
        {
            var name = Path.GetFileNameWithoutExtension(fileName);
            switch (Path.GetExtension(fileName))
            {
                case ".prefab":
                    return ParsePrefab(JsonDocument.Parse(bytes).RootElement);
                case ".png":
                    return new Sprite(name);
                case ".wav":
                    return new AudioClip(name);
                case ".json":
                case ".txt":
                    return new TextAsset { name = name, text = Encoding.UTF8.GetString(bytes) };
            }
            return null;
        }

        static GameObject ParsePrefab(JsonElement e)
        {
            JsonElement v;
            var go = new GameObject(e.GetProperty("name").GetString(), false);
            if (e.TryGetProperty("active", out v)) go.activeField = v.GetBoolean();
            if (e.TryGetProperty("components", out v))
            {
                foreach (var c in v.EnumerateObject())
                {
                    var component = go.GetComponent(ComponentType(c.Name)) ?? go.AddComponentNoAwake(ComponentType(c.Name));
                    foreach (var member in c.Value.EnumerateObject()) SetMember(component, member.Name, member.Value);
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (var child in v.EnumerateArray()) ParsePrefab(child).transform.SetParentField(go.transform);
            }
            return go;
        }

        static Type ComponentType(string name)
        {
            Type type;
            if (componentTypes.TryGetValue(name, out type)) return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (var t in assembly.GetTypes())
                {
                    if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t)) type = t;
                }
            }
            if (type == null) throw new Exception("Prefab: no component type " + name);
            return componentTypes[name] = type;
        }

        static void SetMember(Component component, string name, JsonElement value)
        {
            var field = component.GetType().GetField(name);
            if (field != null)
            {
                field.SetValue(component, Convert(value, field.FieldType));
                return;
            }
            var property = component.GetType().GetProperty(name);
            if (property == null) throw new Exception("Prefab: " + component.GetType().Name + " has no " + name);
            property.SetValue(component, Convert(value, property.PropertyType));
        }

        static object Convert(JsonElement value, Type type)
        {
            if (type.IsArray)
            {
                var items = value.EnumerateArray().ToArray();
                var array = Array.CreateInstance(type.GetElementType(), items.Length);
                for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType()), i);
                return array;
            }
            if (type == typeof(Sprite)) return new Sprite(value.GetString());
            if (type.IsEnum) return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
            if (type == typeof(string)) return value.GetString();
            if (type == typeof(bool)) return value.GetBoolean();
            return System.Convert.ChangeType(value.GetDouble(), type);
        }
    }

    // アセットバンドル：Resources と同じ形のファイルを固めた zip
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<string, byte[]> files = new Dictionary<string, byte[]>();

        public static AssetBundle LoadFromMemory(byte[] binary)
        {
            var bundle = new AssetBundle();
            using (var zip = new ZipArchive(new MemoryStream(binary)))
            {
                foreach (var entry in zip.Entries)
                {
                    var data = new MemoryStream();
                    entry.Open().CopyTo(data);
                    bundle.files[entry.FullName] = data.ToArray();
                }
            }
            // Unity と同じく、同じファイルのバンドルが読み込み済みなら読み込めない (null)
            if (loaded.Any(b => b.files.Keys.OrderBy(k => k).SequenceEqual(bundle.files.Keys.OrderBy(k => k)))) return null;
            loaded.Add(bundle);
            return bundle;
        }

        public Object LoadAsset(string name, Type type)
        {
            foreach (var file in files)
            {
                if (Path.GetFileNameWithoutExtension(file.Key) != name) continue;
                var asset = Resources.FromBytes(file.Key, file.Value);
                if (asset != null && type.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            // unloadAllLoadedObjects is ignored, so assets already taken out stay usable; Unity,
            // when given true, destroys them.
            files.Clear();
            loaded.Remove(this);
        }
    }
}
