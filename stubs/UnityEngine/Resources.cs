// Stand-in for Unity's Resources and its assets (UnityEngine: Resources, TextAsset, AudioClip).
// A text asset is a file under EngineHost.ResourcesPath; any other asset is absent here, so Load
// returns a blank placeholder named after the last part of the path (an AudioClip of one second
// of silence, or a GameObject with no children that is not in the scene).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        private static Object Load(string path, Type type)
        {
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                string file = FindFile(path, last);
                if (file != null)
                {
                    TextAsset text = new TextAsset();
                    text.name = last;
                    text.m_Text = File.ReadAllText(file);
                    return text;
                }
            }

            string key = type.FullName + ":" + path;
            Object asset;
            if (s_Loaded.TryGetValue(key, out asset))
                return asset;

            if (type == typeof(AudioClip))
            {
                asset = new AudioClip();
                asset.name = last;
            }
            else if (type == typeof(GameObject) || type == typeof(Object))
            {
                asset = new GameObject(last, true);
            }
            else
            {
                return null;
            }

            s_Loaded[key] = asset;
            return asset;
        }

        private static string FindFile(string path, string last)
        {
            string folder = Path.Combine(EngineHost.ResourcesPath, Path.GetDirectoryName(path));
            if (!Directory.Exists(folder))
                return null;

            string[] files = Directory.GetFiles(folder, last + ".*");
            for (int i = 0; i < files.Length; i++)
            {
                if (Path.GetFileNameWithoutExtension(files[i]) == last && !files[i].EndsWith(".meta"))
                    return files[i];
            }

            return null;
        }
    }

    public class TextAsset : Object
    {
        internal string m_Text = "";

        public string text
        {
            get { return m_Text; }
        }
    }

    public sealed class AudioClip : Object
    {
        public float length
        {
            get { return 1f; }
        }
    }
}
