// Stand-in for UnityEngine's Resources and TextAsset: text files under a Resources folder beside the program.
using System;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        // path has no extension; the file may have any.
        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            if (files.Length == 0) return null;
            return new TextAsset(File.ReadAllText(files[0])) { name = Path.GetFileName(full) } as T;
        }
    }
}
