// Stand-ins for Unity's WWW (real HTTP through HttpClient), PlayerPrefs (one JSON file under
// Application.persistentDataPath) and the Android bridge (AndroidJavaObject calls the activity
// stand-in's methods by name).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class WWW
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private static readonly List<Task> pending = new List<Task>();
        private readonly Task task;
        private byte[] _bytes;
        private Texture2D _texture;

        public string url { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public byte[] bytes { get { return _bytes ?? new byte[0]; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public Texture2D texture
        {
            get
            {
                if (_texture == null)
                {
                    _texture = new Texture2D(2, 2, TextureFormat.RGB24, false);
                    _texture.LoadImage(bytes);
                }
                return _texture;
            }
        }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null)
            {
                request.Content = new ByteArrayContent(postData);
                foreach (DictionaryEntry h in headers ?? new Hashtable())
                {
                    // HttpClient sets the length itself.
                    if ((string)h.Key == "Content-Length") continue;
                    if (!request.Content.Headers.TryAddWithoutValidation((string)h.Key, Convert.ToString(h.Value))) request.Headers.TryAddWithoutValidation((string)h.Key, Convert.ToString(h.Value));
                }
            }
            task = Send(request);
            lock (pending) pending.Add(task);
        }

        private async Task Send(HttpRequestMessage request)
        {
            try
            {
                HttpResponseMessage response = await client.SendAsync(request);
                _bytes = await response.Content.ReadAsByteArrayAsync();
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? string.Empty).Replace("%20", "+"); }

        /// <summary>Requests answer within the frame that follows them, so game time never outruns the network.</summary>
        internal static void WaitPending()
        {
            Task[] all;
            lock (pending) { all = pending.ToArray(); pending.Clear(); }
            Task.WaitAll(all, TimeSpan.FromSeconds(15));
        }
    }

    public static class PlayerPrefs
    {
        private static Dictionary<string, object> prefs = new Dictionary<string, object>();

        private static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            prefs = System.IO.File.Exists(File)
                ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File))
                : new Dictionary<string, object>();
        }

        private static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(prefs, Formatting.Indented));
        }

        public static void DeleteAll() { prefs.Clear(); Save(); }
        public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return prefs.TryGetValue(key, out v) && v is long ? (int)(long)v : v is int ? (int)v : defaultValue; }
        public static string GetString(string key) { object v; return prefs.TryGetValue(key, out v) && v is string ? (string)v : string.Empty; }
        /// <summary>
        /// Every setter writes the whole JSON file at once here, while Unity keeps changes in
        /// memory until PlayerPrefs.Save or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { prefs[key] = (long)value; Save(); }
        public static void SetString(string key, string value) { prefs[key] = value; Save(); }
    }

    public class AndroidJavaObject
    {
        /// <summary>Host: the object that stands in for the Android activity.</summary>
        public static object currentActivity;
        private readonly object target;

        internal AndroidJavaObject(object target) { this.target = target; }

        public T Call<T>(string methodName, params object[] args)
        {
            // Unity calls a Java method through JNI. This stub instead looks for a public .NET
            // method on the target with the same name and argument count, and Single throws when
            // none or more than one matches.
            var method = target.GetType().GetMethods().Single(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return (T)method.Invoke(target, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            // fieldName is ignored, so every call gives a new wrapper around currentActivity,
            // whatever static field Unity would have read.
            return (T)(object)new AndroidJavaObject(currentActivity);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        /// <summary>
        /// className is ignored and no target is kept, whereas Unity binds the named Java class.
        /// </summary>
        public AndroidJavaClass(string className) : base(null) { }
    }
}
