// Stand-in for the Unity engine (not Unity's code): resources, assets, audio, rendering and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public byte[] bytes;
    }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class AudioClip : Object { }
    public class PhysicsMaterial2D : Object
    {
        public float friction = 0.4f;
    }

    // Finds Resources/<path>.* in the build output: a TextAsset gets the bytes, a GameObject or
    // Sprite is a blank placeholder named after the file, a missing file gives null.
    public static class Resources
    {
        static string FindFile(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(folder)) return null;
            return Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault();
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file == null) return null;
            string fileName = Path.GetFileNameWithoutExtension(file);
            if (systemTypeInstance == typeof(TextAsset)) return new TextAsset { name = fileName, bytes = File.ReadAllBytes(file) };
            if (systemTypeInstance == typeof(Sprite)) return new Sprite { name = fileName };
            // Any other type, such as AudioClip or Texture2D, gets a blank GameObject here, where
            // Unity returns an asset of the requested type, so Load<T> for such a type throws on
            // its cast instead of returning the asset.
            return Host.Prefab(fileName, "Untagged");
        }

        public static Object Load(string path) { return Load(path, typeof(GameObject)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
    }

    // Kept in memory; Save() writes a plain text file, a key a line, at PLAYERPREFS
    // (default playerprefs.txt), which is read back at start.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

        static Dictionary<string, string> Values
        {
            get { if (values == null) Reload(); return values; }
        }

        internal static void Reload()
        {
            values = new Dictionary<string, string>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return HasKey(key) ? int.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            return HasKey(key) ? float.Parse(Values[key], CultureInfo.InvariantCulture) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            return HasKey(key) ? Values[key] : defaultValue;
        }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value; }

        /// <summary>
        /// Only this call writes the file; Unity also writes PlayerPrefs to disk when the
        /// application quits, while here anything set after the last Save is lost with the process.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, playOnAwake;
        public float volume = 1, time, pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Only the flag changes: no sound plays and time does not advance, so isPlaying stays true
        /// until Stop, whereas Unity clears it when a clip that does not loop ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
    }

    public class Canvas : Behaviour { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
        public Vector2[] uv;
        // Nothing is drawn, so normals and bounds are not kept.
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class WindZone : Component
    {
        public float windMain, windTurbulence, windPulseMagnitude, windPulseFrequency;
    }

    public enum ParticleSystemCurveMode { Constant }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; } = true;
        internal MinMaxCurve rate = new MinMaxCurve { constant = 10, constantMin = 10, constantMax = 10 };

        public EmissionModule emission { get { return new EmissionModule { system = this }; } }
        public void Stop() { isPlaying = false; }

        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constantMin, constantMax, constant;
        }

        // A handle on the system's emission, as in Unity: setting it on a copy sets the system.
        public struct EmissionModule
        {
            internal ParticleSystem system;
            public MinMaxCurve rateOverTime { get { return system.rate; } set { system.rate = value; } }
        }
    }
}
