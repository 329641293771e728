/*
 * Stand-in for the Unity engine, written from the game's calls: scenes, Time, Input, Debug,
 * Application, PlayerPrefs and Resources (ScriptableObject assets are JSON files ending .asset
 * naming their class under "$script"; .json/.txt/.xml files load as TextAssets).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(int index) { buildIndex = index; }

        public int buildIndex { get; }

        public string name { get { return buildIndex >= 0 && buildIndex < SceneManager.Names.Length ? SceneManager.Names[buildIndex] : "DontDestroyOnLoad"; } }

        public bool isLoaded { get { return Engine.loadedScenes.Contains(buildIndex); } }
    }

    public static class SceneManager
    {
        /// <summary>The build settings: scene names in build-index order.</summary>
        internal static readonly string[] Names = {
            "MASTER", "TITLE_SCREEN", "UI_HANGER", "UI_LEVEL_SELECT", "UI_INVENTORY", "UI_SHOP", "UI_SHOP_MENU",
            "UI_SHOP_OPTION", "UI_EDITOR", "LEVEL1", "LEVEL2", "LEVEL3", "LEVEL4", "LEVEL5", "LEVEL6", "LEVEL7",
            "LEVEL8", "LEVEL9", "ENDLESS", "TUTORIAL", "CREDITS", "UI_START_TUTORIAL", "UI_HANGER_TUTORIAL",
            "UI_LEVEL_SELECT_TUTORIAL", "UI_HANGER_TUTORIAL2", "UI_HANGER_TUTORIAL3", "TUTORIAL2", "TUTORIAL3" };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseLoaded(Scene scene, LoadSceneMode mode) { sceneLoaded?.Invoke(scene, mode); }

        internal static void ClearHandlers() { sceneLoaded = null; }

        public static void LoadScene(int sceneBuildIndex) { Engine.QueueLoad(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return Engine.QueueLoad(sceneBuildIndex, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Engine.QueueLoad(Array.IndexOf(Names, sceneName), mode); }

        public static Scene GetActiveScene() { return new Scene(Engine.activeScene); }

        public static Scene GetSceneByBuildIndex(int buildIndex) { return new Scene(buildIndex); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            Engine.activeScene = scene.buildIndex;
            return true;
        }
    }
}

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float fixedUnscaledTime { get; internal set; }
        static float fixedStep = 0.02f;

        // Unity keeps the fixed timestep at or above its minimum of 0.0001 seconds.
        public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = Math.Max(value, 0.0001f); } }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }

        internal static void ResetAll()
        {
            deltaTime = unscaledDeltaTime = time = fixedTime = fixedUnscaledTime = 0;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
            frameCount = 0;
        }
    }

    /// <summary>Key, button and axis state that the host or a test sets between frames.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed && held.Add(key)) down.Add(key);
            if (!pressed && held.Remove(key)) up.Add(key);
        }

        public static void SetButton(string name, bool pressed)
        {
            if (pressed) buttons.Add(name);
            else buttons.Remove(name);
        }

        public static void SetAxis(string name, float value) { axes[name] = value; }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }

        /// <summary>
        /// An unknown button name gives false here, whereas Unity throws an ArgumentException for a
        /// button that is not set up in the input manager.
        /// </summary>
        public static bool GetButton(string buttonName) { return buttons.Contains(buttonName); }

        /// <summary>
        /// An axis that was never set reads 0, and a set value comes back at once with no
        /// smoothing. Unity throws for an axis that is not set up in the input manager, and it
        /// smooths keyboard axes by their sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }

        internal static void EndFrame()
        {
            down.Clear();
            up.Clear();
        }

        internal static void ResetAll()
        {
            held.Clear();
            EndFrame();
            buttons.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Debug
    {
        /// <summary>Where the log goes; the host prints it, tests may read it.</summary>
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) { Sink(message?.ToString() ?? "Null"); }

        public static void LogWarning(object message) { Sink("Warning: " + message); }

        public static void LogError(object message) { Sink("Error: " + message); }

        /// <summary>
        /// The context object is dropped here. In Unity it names the object the editor selects when
        /// the logged message is clicked.
        /// </summary>
        public static void Log(object message, Object context) { Log(message); }

        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message, Object context) { LogError(message); }
    }

    public static class Application
    {
        /// <summary>The data folder: GAME_DATA_PATH, else Data/ beside the program, where the build copies the shipped data.</summary>
        public static string dataPath
        {
            get { return Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? Path.Combine(AppContext.BaseDirectory, "Data"); }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH") ?? Path.Combine(dataPath, "Persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static bool isEditor { get { return false; } }

        public static bool isPlaying { get { return true; } }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Object.FindObjectsOfType<MonoBehaviour>()) Engine.CallMagic(mb, "OnApplicationQuit");
            Engine.QuitRequested = true;
        }
    }

    /// <summary>Preferences kept in a JSON file under persistentDataPath, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        /// <summary>
        /// Each change is written to disk at once here, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static void SetInt(string key, int value) { Set(key, value); }

        public static void SetFloat(string key, float value) { Set(key, value); }

        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>Forgets every preference, in memory and on disk (tests).</summary>
        internal static void Clear()
        {
            values = null;
            if (File.Exists(FilePath)) File.Delete(FilePath);
        }

        internal static void Reload() { values = null; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".json", ".txt", ".xml", ".bytes" };

        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        internal static void ClearCache() { cache.Clear(); }

        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(Root, path);
            string file = new[] { ".asset" }.Concat(TextExtensions).Select(e => full + e).FirstOrDefault(File.Exists);
            return file == null ? null : LoadFile(file) as T;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(LoadFile).OfType<T>().ToArray();
        }

        static Object LoadFile(string file)
        {
            if (cache.TryGetValue(file, out Object found)) return found;
            Object loaded;
            string name = Path.GetFileNameWithoutExtension(file);
            if (file.EndsWith(".asset"))
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    loaded = ReadAsset(doc.RootElement, null);
            }
            else if (TextExtensions.Contains(Path.GetExtension(file))) loaded = new TextAsset(File.ReadAllText(file));
            else return null;
            loaded.name = name;
            cache[file] = loaded;
            return loaded;
        }

        static ScriptableObject ReadAsset(JsonElement json, Type declared)
        {
            Type type = declared;
            if (json.TryGetProperty("$script", out JsonElement script))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(script.GetString())).First(t => t != null);
            }
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.InitSerializedFields(so);
            ReadFields(so, json);
            Engine.CallMagic(so, "Awake");
            Engine.CallMagic(so, "OnEnable");
            return so;
        }

        static void ReadFields(object target, JsonElement json)
        {
            Dictionary<string, FieldInfo> fields = Engine.SerializedFields(target.GetType()).GroupBy(f => f.Name).ToDictionary(g => g.Key, g => g.First());
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (p.Name == "$script") continue;
                // A property with no matching serialized field stops the load with an exception,
                // whereas Unity's serializer skips data it has no field for.
                if (!fields.TryGetValue(p.Name, out FieldInfo f)) throw new InvalidDataException("No serialized field " + p.Name + " on " + target.GetType());
                f.SetValue(target, ReadValue(p.Value, f.FieldType));
            }
            foreach (FieldInfo f in fields.Values)
            {
                // An unset Sprite field gets a blank sprite here, where Unity leaves a missing
                // reference null.
                if (f.GetValue(target) == null && f.FieldType == typeof(Sprite)) f.SetValue(target, Sprite.Blank());
            }
        }

        static object ReadValue(JsonElement v, Type t)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t, System.Globalization.CultureInfo.InvariantCulture);
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return ReadAsset(v, t);
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
                int i = 0;
                foreach (JsonElement e in v.EnumerateArray()) a.SetValue(ReadValue(e, t.GetElementType()), i++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(ReadValue(e, t.GetGenericArguments()[0]));
                return list;
            }
            // References to other Unity objects in the data are not resolved, so such fields are
            // set to null, where Unity would link the referenced asset.
            if (typeof(Object).IsAssignableFrom(t)) return null;
            object obj = Activator.CreateInstance(t, true);
            if (!t.IsValueType) Engine.InitSerializedFields(obj);
            foreach (JsonProperty p in v.EnumerateObject())
            {
                FieldInfo f = t.GetField(p.Name, Engine.AnyInstance);
                if (f != null) f.SetValue(obj, ReadValue(p.Value, f.FieldType));
            }
            foreach (FieldInfo f in Engine.SerializedFields(t))
            {
                if (f.GetValue(obj) == null && f.FieldType == typeof(Sprite)) f.SetValue(obj, Sprite.Blank());
            }
            return obj;
        }
    }
}
