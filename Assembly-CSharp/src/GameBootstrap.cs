using UnityEngine;

/// <summary>
/// The start scene's first object: points the asset manager at the patch server and makes and
/// initializes every module, and keeps the application's messages object, once per run;
/// PreloadController then runs the start.
/// </summary>
public class GameBootstrap : MonoBehaviour
{
    private const string FILE_LIST = "filelist.txt";

    private static bool started;

    private void Awake()
    {
        if (started)
        {
            return;
        }
        started = true;
        Singleton<AssetManager>.Instance.Initialize(Config.PatchURL, FILE_LIST, new AssetVersionParser());
        ModuleManager.InitializeAll();
        DontDestroyOnLoad(new GameObject("GameSystem", typeof(GameSystem)));
    }
}
