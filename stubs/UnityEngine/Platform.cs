// Stand-in for the game engine's web requests (UnityEngine.Networking, over real HTTP) and its Android
// bridge (UnityEngine.Android, AndroidJava*), as on a phone with no Java side: calls are printed, and
// the device grants permission requests unless PERMISSION_DENY is set, and has granted them all
// before the launch when PERMISSION_GRANTED is set.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal Task task;
        public override bool isDone => task.IsCompleted;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError }
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public Result result { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        // CONFIG_HOST (scheme and host, e.g. http://127.0.0.1:8080) replaces those of the request.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string host = Environment.GetEnvironmentVariable("CONFIG_HOST");
            Uri uri = new Uri(url);
            if (!string.IsNullOrEmpty(host)) uri = new Uri(new Uri(host), uri.PathAndQuery);
            return new UnityWebRequestAsyncOperation { task = Task.Run(async () =>
            {
                try
                {
                    var response = await client.GetAsync(uri);
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                }
                // A request that fails leaves the text unset.
                catch (Exception) { result = Result.ConnectionError; }
            }) };
        }

        public void Dispose() { }
    }
}

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        internal readonly string name;
        public AndroidJavaObject(string className, params object[] args) { name = className; }
        static string Args(object[] args) => string.Join(", ", args.Select(a => a?.ToString() ?? "null"));
        public void Call(string methodName, params object[] args) => Debug.Log($"[Android] {name}.{methodName}({Args(args)})");
        // No Java side answers: an object call gives a stand-in named after the call, others the default.
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(name + "." + methodName + "()") : default;
        }
        public T GetStatic<T>(string fieldName)
        {
            Debug.Log($"[Android] {name}.{fieldName}");
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        // Keeps nothing: no Java side calls back here.
        public AndroidJavaProxy(string javaInterface) { }
    }
}

namespace UnityEngine.Android
{
    public class PermissionCallbacks
    {
#pragma warning disable CS0067 // a device that grants or denies never answers "don't ask again" here
        public event Action<string> PermissionGranted, PermissionDenied, PermissionDeniedAndDontAskAgain;
        internal void Answer(string permission, bool granted)
        {
            if (granted) PermissionGranted?.Invoke(permission);
            else PermissionDenied?.Invoke(permission);
        }
    }

    public struct Permission
    {
        public const string ExternalStorageRead = "android.permission.READ_EXTERNAL_STORAGE";
        public const string ExternalStorageWrite = "android.permission.WRITE_EXTERNAL_STORAGE";
        static readonly HashSet<string> granted = new HashSet<string>();
        public static bool HasUserAuthorizedPermission(string permission) =>
            granted.Contains(permission) || !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERMISSION_GRANTED"));
        public static void RequestUserPermission(string permission, PermissionCallbacks callbacks)
        {
            bool ok = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("PERMISSION_DENY"));
            Debug.Log("[Android] permission " + permission + (ok ? " granted" : " denied"));
            if (ok) granted.Add(permission);
            callbacks?.Answer(permission, ok);
        }
    }
}
