// Stand-in for Unity's SceneManagement and Networking: not the engine. A scene load finishes at the
// end of the frame and a loaded scene holds no objects of its own; a web request reads a local file.
using System;
using System.IO;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active = new Scene { name = "StartUp" };

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Stand-in only: what a test puts in a scene by name, made when that scene loads, before
        /// sceneLoaded is raised, as Unity wakes a scene's objects first. Scenes are not written.
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, Action> Contents = new System.Collections.Generic.Dictionary<string, Action>();

        public static Scene GetActiveScene() { return active; }

        /// <summary>Completes on the frame loop: at the end of the frame that it is called in.</summary>
        public static void LoadScene(string sceneName)
        {
            Engine.PendingScene = sceneName;
        }

        internal static void Activate(string name)
        {
            active = new Scene { name = name };
            if (Contents.TryGetValue(name, out var build))
                build();
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            active = new Scene { name = "StartUp" };
            sceneLoaded = null;
            Contents.Clear();
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    /// <summary>Reads a local file, given as a path or a file:// URL; a missing file is a network error.</summary>
    public class UnityWebRequest
    {
        private readonly string url;

        private UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandler();
        }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri); }

        public DownloadHandler downloadHandler { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return false; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            string path = url;
            if (path.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                path = "/" + path.Substring(5).TrimStart('/');
            try
            {
                downloadHandler.data = File.ReadAllBytes(path);
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                isNetworkError = true;
            }
            return new UnityWebRequestAsyncOperation { isDone = true };
        }
    }
}
