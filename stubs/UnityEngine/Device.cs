/*
 * Engine stand-in (not Unity): WWW over HttpClient (through the proxy HTTP_PROXY names), the on-screen
 * keyboard whose text the host types, and the Android bridge answering the calls the game makes
 * (package name and app label from the settings ANDROID_PACKAGE_NAME and ANDROID_APP_LABEL).
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        private readonly Task<byte[]> request;
        private byte[] data;
        private string failure;
        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            try { request = Client().GetByteArrayAsync(url); }
            catch (Exception e) { failure = e.Message; }
        }

        /// <summary>A client through the proxy that HTTP_PROXY names now (none without it).</summary>
        private static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
            lock (clients)
            {
                if (!clients.TryGetValue(proxy, out HttpClient client))
                {
                    var handler = new HttpClientHandler { UseProxy = proxy != "" };
                    if (proxy != "") handler.Proxy = new System.Net.WebProxy(proxy);
                    clients[proxy] = client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) };
                }
                return client;
            }
        }

        /// <summary>Waits for the answer (a frame takes as long as the network does here).</summary>
        internal bool Wait()
        {
            if (request == null || data != null || failure != null) return true;
            try { data = request.GetAwaiter().GetResult(); }
            catch (Exception e) { failure = e is HttpRequestException h && h.StatusCode.HasValue ? (int)h.StatusCode + " " + h.StatusCode : e.Message; }
            return true;
        }

        public bool isDone { get { return request == null || request.IsCompleted; } }
        public string error { get { Wait(); return failure; } }
        public string text { get { Wait(); return data == null ? "" : System.Text.Encoding.UTF8.GetString(data); } }
        public byte[] bytes { get { Wait(); return data; } }

        public Texture2D texture
        {
            get
            {
                Wait();
                Texture2D t = (data == null ? null : Resources.Decode(data)) ?? new Texture2D(8, 8);
                t.name = url;
                return t;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            Texture2D loaded = this.texture;
            texture.width = loaded.width;
            texture.height = loaded.height;
            texture.data = loaded.data;
            texture.name = url;
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, which aborts the download and frees its
        /// resources.
        /// </summary>
        public void Dispose() { }

        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? "").Replace("%20", "+"); }
    }

    public class TouchScreenKeyboard
    {
        private static TouchScreenKeyboard open;
        public string text;
        public bool active { get; private set; }
        public static bool visible { get { return open != null && open.active; } }

        public static TouchScreenKeyboard Open(string text)
        {
            open = new TouchScreenKeyboard { text = text ?? "", active = true };
            Host.Log("keyboard: open \"" + open.text + "\"");
            return open;
        }

        /// <summary>The host types into the open keyboard and closes it.</summary>
        public static void Type(string text)
        {
            if (open == null || !open.active) { Host.Log("keyboard: none open"); return; }
            open.text = text;
            open.active = false;
        }

        internal static void Reset() { open = null; }
    }

    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject
    {
        private readonly string className;
        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        private readonly List<string> extras = new List<string>();

        /// <summary>
        /// The constructor arguments are dropped here; Unity passes them to the Java constructor.
        /// </summary>
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        public T Get<T>(string fieldName)
        {
            if (fields.TryGetValue(fieldName, out object value)) return (T)value;
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args) { Call<object>(methodName, args); }

        /// <summary>
        /// Only the class.method pairs below are answered, and startActivity logs the intent's
        /// collected values instead of starting an activity; any other call throws
        /// NoSuchMethodError, where Unity would call the real Java method.
        /// </summary>
        public T Call<T>(string methodName, params object[] args)
        {
            switch (className + "." + methodName)
            {
                case "android.app.Activity.getPackageName":
                    return (T)(object)Setting("ANDROID_PACKAGE_NAME", "com.example.jumpinghillclimb");
                case "android.app.Activity.getPackageManager":
                    return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
                case "android.content.pm.PackageManager.getPackageInfo":
                    var info = new AndroidJavaObject("android.content.pm.PackageInfo");
                    info.fields["applicationInfo"] = new AndroidJavaObject("android.content.pm.ApplicationInfo");
                    return (T)(object)info;
                case "android.content.pm.PackageManager.getApplicationLabel":
                    return (T)(object)new AndroidJavaObject("java.lang.CharSequence");
                case "java.lang.CharSequence.toString":
                    return (T)(object)Setting("ANDROID_APP_LABEL", "Jumping Hill Climb");
                case "android.content.Intent.setAction":
                case "android.content.Intent.setType":
                    extras.Add(methodName.Substring(3).ToLowerInvariant() + "=" + args[0]);
                    return (T)(object)this;
                case "android.content.Intent.putExtra":
                    extras.Add(args[0] + "=" + args[1]);
                    return (T)(object)this;
                case "android.app.Activity.startActivity":
                    Host.Log("intent: " + string.Join(" | ", ((AndroidJavaObject)args[0]).extras));
                    return default(T);
            }
            throw new AndroidJavaException("java.lang.NoSuchMethodError: " + className + "." + methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string name;

        public AndroidJavaClass(string className) : base(className) { name = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (name == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            // Intent constants are built from the field name rather than read from Java:
            // ACTION_SEND gives android.intent.action.SEND and EXTRA_TEXT gives
            // android.intent.extra.TEXT.
            if (name == "android.content.Intent" && (fieldName.StartsWith("ACTION_") || fieldName.StartsWith("EXTRA_")))
                return (T)(object)("android.intent." + (fieldName.StartsWith("ACTION_") ? "action." : "extra.") + fieldName.Substring(fieldName.IndexOf('_') + 1));
            throw new AndroidJavaException("java.lang.NoSuchFieldError: " + name + "." + fieldName);
        }
    }
}
