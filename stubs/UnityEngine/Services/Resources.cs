// Stand-in for UnityEngine's Resources and TextAsset (the Unity engine is not here): assets are the
// files under <cwd>/Assets/Resources/, found case-insensitively by path without extension. Text
// files give a TextAsset, sounds an AudioClip, images a Texture2D; a prefab only when put in prefabs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal TextAsset(byte[] bytes, string name) { this.bytes = bytes; this.name = name; }
        public byte[] bytes { get; }
        public string text => Encoding.UTF8.GetString(bytes);
        public override string ToString() => text;
    }

    public static class Resources
    {
        static readonly string[] Text = { ".txt", ".bytes", ".csv", ".json", ".xml" }, Sound = { ".wav", ".ogg", ".mp3" }, Image = { ".png", ".jpg" };

        static string Root => Application.dataPath + "/Resources";

        // Stand-in only: prefabs are engine content and not here; a host or test that builds one puts it here by its path.
        public static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // The folder at a Resources-relative path, each part matched ignoring case; null when missing.
        static string Dir(string rel)
        {
            string dir = Root;
            foreach (string part in rel.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                if (!Directory.Exists(dir)) return null;
                dir = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), part, StringComparison.OrdinalIgnoreCase));
                if (dir == null) return null;
            }
            return Directory.Exists(dir) ? dir : null;
        }

        static Object Asset(string file)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
            if (Text.Contains(ext)) return new TextAsset(File.ReadAllBytes(file), name);
            if (Sound.Contains(ext)) return new AudioClip { name = name };
            if (!Image.Contains(ext)) return null;
            var tex = new Texture2D(2, 2);
            tex.LoadImage(File.ReadAllBytes(file));
            tex.name = name;
            return tex;
        }

        public static Object Load(string path)
        {
            if (prefabs.TryGetValue(path, out Object prefab) && prefab != null) return prefab;
            int slash = path.LastIndexOf('/');
            string dir = Dir(slash < 0 ? "" : path.Substring(0, slash)), name = path.Substring(slash + 1);
            if (dir == null) return null;
            foreach (string file in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase))
                {
                    Object asset = Asset(file);
                    if (asset != null) return asset;
                }
            return null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;

        // Every asset in the folder and its subfolders.
        public static Object[] LoadAll(string path)
        {
            string dir = Dir(path);
            var list = new List<Object>();
            if (dir != null)
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    Object asset = Asset(file);
                    if (asset != null) list.Add(asset);
                }
            return list.ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
    }
}
