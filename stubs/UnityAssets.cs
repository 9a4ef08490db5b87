// Stand-in for the Unity engine (Resources, PlayerPrefs, assets, renderers, audio, camera), written for this project.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Assets by path: first those the host registered, else a file under root ("path.json" or "path.txt").
    /// A JSON file with a top-level "m_Script" is a ScriptableObject of that type; any other file is a TextAsset.
    /// </summary>
    public static class Resources
    {
        /// <summary>The folder of the text assets; set by the host.</summary>
        public static string root;

        private static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static void Register(string path, Object asset) { registered[path] = asset; }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (registered.TryGetValue(path, out Object asset) && asset != null) return Match(asset, systemTypeInstance);
            bool asText = systemTypeInstance == typeof(TextAsset);
            string key = (asText ? "t:" : "o:") + path;
            if (!cache.TryGetValue(key, out asset) || asset == null)
            {
                asset = LoadFile(path, asText);
                if (asset != null) cache[key] = asset;
            }
            return asset == null ? null : Match(asset, systemTypeInstance);
        }

        /// <summary>
        /// Does nothing in this stub; Unity frees the memory of the given asset's loaded data.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        /// <summary>
        /// Returns an operation that has already finished. Unity unloads the unused assets in the
        /// background, and its operation finishes on a later frame.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { progress = 1f, isDone = true }; }

        internal static void Reset()
        {
            registered.Clear();
            cache.Clear();
        }

        private static Object Match(Object asset, Type type)
        {
            if (type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return null;
        }

        private static Object LoadFile(string path, bool asText)
        {
            if (root == null) return null;
            string file = Path.Combine(root, path + ".json");
            if (!File.Exists(file)) file = Path.Combine(root, path + ".txt");
            if (!File.Exists(file)) return null;
            string text = File.ReadAllText(file);
            string name = Path.GetFileName(path);
            if (!asText && text.TrimStart().StartsWith("{"))
            {
                JObject json = JObject.Parse(text);
                if (json["m_Script"] != null)
                {
                    string typeName = (string)json["m_Script"];
                    Type type = FindScriptType(typeName);
                    if (type == null)
                    {
                        Debug.LogError("The script " + typeName + " of asset " + path + " is missing.");
                        return null;
                    }
                    ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
                    using (JsonReader reader = json.CreateReader()) AssetSerializer.Populate(reader, so);
                    so.name = name;
                    Engine.Send(so, "Awake");
                    Engine.Send(so, "OnEnable");
                    return so;
                }
            }
            TextAsset ta = new TextAsset(text);
            ta.name = name;
            return ta;
        }

        private static Type FindScriptType(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                {
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(ScriptableObject).IsAssignableFrom(t)) return t;
                }
            }
            return null;
        }

        private static readonly JsonSerializer AssetSerializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new AssetRefConverter() },
        });

        /// <summary>Unity's serialization: public fields and [SerializeField] ones, not properties.</summary>
        private sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                if ((objectType.Namespace ?? "").StartsWith("System")) return base.GetSerializableMembers(objectType);
                List<MemberInfo> members = new List<MemberInfo>();
                for (Type t = objectType; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsPublic ? !f.IsDefined(typeof(NonSerializedAttribute), false) : f.IsDefined(typeof(SerializeField), true)) members.Add(f);
                    }
                }
                return members;
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty p = base.CreateProperty(member, memberSerialization);
                p.Readable = p.Writable = true;
                return p;
            }
        }

        /// <summary>A field that holds an engine object reads a Resources path (or null).</summary>
        private sealed class AssetRefConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.String ? Load((string)reader.Value, objectType) : null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) { throw new NotSupportedException(); }
        }
    }

    public class TextAsset : Object
    {
        private TextAsset() : this("") { }
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Kept in the JSON file PlayerPrefs.file; every Set and Save writes it.</summary>
    public static class PlayerPrefs
    {
        public static string file = Path.Combine(Application.persistentDataPath, "prefs.json");

        internal static string loadedFrom;

        private sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        private static Store store = new Store();

        private static Store Current
        {
            get
            {
                if (loadedFrom != file)
                {
                    store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) ?? new Store() : new Store();
                    loadedFrom = file;
                }
                return store;
            }
        }

        public static bool HasKey(string key) { return Current.ints.ContainsKey(key) || Current.strings.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return Current.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Current.strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static void SetInt(string key, int value)
        {
            Current.ints[key] = value;
            // Unity keeps a value set here in memory until PlayerPrefs.Save or the app quits. This
            // stub writes the whole file on every Set.
            Save();
        }

        public static void SetString(string key, string value)
        {
            Current.strings[key] = value;
            Save();
        }

        public static void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            Directory.CreateDirectory(dir);
            File.WriteAllText(file, JsonConvert.SerializeObject(Current, Formatting.Indented));
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        private Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Sprite() { }

        public Rect rect { get; private set; }
        public Texture2D texture { get; private set; }

        /// <summary>
        /// The pivot argument is dropped in this stub, unlike Unity, which keeps it as the sprite's
        /// pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect };
        }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        private readonly Dictionary<string, Vector2> scales = new Dictionary<string, Vector2>();

        /// <summary>
        /// Unity's Material has no parameterless constructor and needs a shader or a material to
        /// copy. This stub builds a blank one with a white color.
        /// </summary>
        public Material() { }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            offsets = new Dictionary<string, Vector2>(source.offsets);
            scales = new Dictionary<string, Vector2>(source.scales);
        }

        public Color color { get; set; } = Color.white;

        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public Vector2 mainTextureScale
        {
            get { return scales.TryGetValue("_MainTex", out Vector2 v) ? v : Vector2.one; }
            set { scales["_MainTex"] = value; }
        }

        public Vector2 GetTextureOffset(string name) { return offsets.TryGetValue(name, out Vector2 v) ? v : Vector2.zero; }
        public void SetTextureOffset(string name, Vector2 value) { offsets[name] = value; }
    }

    public class Renderer : Component
    {
        private bool instanced;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }

        /// <summary>The renderer's own material: the first read copies the shared one.</summary>
        public Material material
        {
            get
            {
                if (!instanced)
                {
                    sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial) { name = sharedMaterial.name + " (Instance)" };
                    instanced = true;
                }
                return sharedMaterial;
            }
            set
            {
                sharedMaterial = value;
                instanced = true;
            }
        }

        internal override void ResetClone()
        {
            base.ResetClone();
            instanced = false;
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public sealed class AudioClip : Object
    {
        public AudioClip() { }

        /// <summary>Seconds; a blank clip has length 0.</summary>
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
    }

    /// <summary>Plays for the clip's length in unscaled time (for ever when looping), until Stop or Pause.</summary>
    public sealed class AudioSource : Behaviour
    {
        private bool playing;
        private bool paused;
        private float startedAt;
        private float pausedAt;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }

        public bool isPlaying
        {
            // Pitch is ignored here. In Unity a pitch of 2 ends a clip in half its length, but
            // this stub still counts the full clip length in unscaled seconds.
            get { return playing && clip != null && (loop || Time.unscaledTime - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop() { playing = paused = false; }
        public void Pause()
        {
            if (!playing) return;
            playing = false;
            paused = true;
            pausedAt = Time.unscaledTime;
        }

        public void UnPause()
        {
            if (!paused) return;
            paused = false;
            playing = true;
            startedAt += Time.unscaledTime - pausedAt;
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera on an active scene object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Object o in Engine.FindLive(typeof(Camera)))
                {
                    Camera c = (Camera)o;
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                }
                return null;
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }
}
