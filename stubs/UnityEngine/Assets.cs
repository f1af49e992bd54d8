// Stand-in for the Unity 4 engine (UnityEngine): assets loaded from the Resources folder, the
// renderers and texts that show them, the camera and the speaker.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public int renderQueue { get; set; }
    }

    public class Texture : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Loads assets from the Resources folder beside the built program.
    /// </summary>
    public static class Resources
    {
        private static Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>
        /// The asset file at the path, of any extension, as an asset of the type named after the
        /// file; null where there is no such file. The same path gives the same asset.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.Name + ":" + path;
            Object asset;
            if (_loaded.TryGetValue(key, out asset))
            {
                return asset;
            }

            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string folder = Path.GetDirectoryName(file);
            bool exists = Directory.Exists(folder) &&
                Directory.GetFiles(folder).Any(v => Path.GetFileNameWithoutExtension(v) == Path.GetFileName(file));
            asset = exists ? (Object)Activator.CreateInstance(systemTypeInstance) : null;
            if (asset != null)
            {
                asset.name = Path.GetFileName(file);
                _loaded[key] = asset;
            }
            return asset;
        }
    }

    public class Renderer : Component
    {
        public Material material { get; set; }
    }

    public class TextMesh : Component
    {
        public string text { get; set; }
        public Color color { get; set; }
    }

    public class Camera : Component
    {
        /// <summary>
        /// The camera on the active object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return GameObject.all.Where(v => v.tag == "MainCamera" && v.activeInHierarchy).Select(v => v.GetComponent<Camera>()).FirstOrDefault(v => v != null); }
        }
    }

    /// <summary>
    /// The speaker: each clip played is printed and kept.
    /// </summary>
    public class AudioSource : Component
    {
        internal static List<string> played = new List<string>();

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            string sound = clip == null ? "(no clip)" : clip.name;
            played.Add(sound);
            Console.WriteLine("sound: {0} volume {1:0.00}", sound, volume);
        }
    }
}
