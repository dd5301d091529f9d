// Engine stand-in: the host's side (EngineHost, a stand-in-only API), Time driven by the frames, and Debug printing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        // Where Debug output goes; the console by default.
        public static Action<LogType, string> LogHandler = (type, message) =>
            Console.WriteLine(type == LogType.Log ? message : type + ": " + message);

        // Scene index = registration order. The objects that build creates get Awake/OnEnable when it returns, as from a scene file.
        public static void RegisterScene(string name, Action build) { Engine.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        public static void SetFolders(string persistentDataPath, string streamingAssetsPath = null, string temporaryCachePath = null, string dataPath = null)
        {
            Application.SetFolders(persistentDataPath, streamingAssetsPath, temporaryCachePath, dataPath);
        }
        public static void SetViewManifest(string path) { Assets.SetManifest(path); }
        public static void Start() { Engine.LoadLevel(0); }
        public static void Frame(float deltaSeconds) { Engine.Frame(deltaSeconds); }
        public static GameObject[] Roots { get { return Engine.objects.FindAll(go => go.transform.parent == null).ToArray(); } }
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.behaviours.ToArray()) if (Engine.Active(mb.gameObject)) Engine.Call(mb, "OnApplicationQuit", null);
            Engine.DestroyAll(false);
            PlayerPrefs.Save();
        }
        // Destroys every object and forgets the scene table and the clock, so that a test can start afresh.
        public static void Reset()
        {
            Engine.DestroyAll(false);
            Engine.scenes.Clear();
            Engine.coroutines.Clear();
            Engine.invokes.Clear();
            Engine.pendingLevel = -1;
            Time.Reset();
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Unlike Unity, where this reads the real clock, this stub moves it on only by the frame
        /// lengths handed to Frame, so it stands still between frames.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }
        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) { EngineHost.LogHandler(LogType.Log, message?.ToString() ?? "Null"); }
        public static void LogWarning(object message) { EngineHost.LogHandler(LogType.Warning, message?.ToString() ?? "Null"); }
        public static void LogError(object message) { EngineHost.LogHandler(LogType.Error, message?.ToString() ?? "Null"); }
        public static void LogException(Exception exception) { EngineHost.LogHandler(LogType.Exception, exception.ToString()); }
    }
}
