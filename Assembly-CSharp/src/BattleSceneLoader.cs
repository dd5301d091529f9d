using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the battle ground (SceneName, the scene's model), then calls back on the next frame.
/// </summary>
public class BattleSceneLoader : Singleton<BattleSceneLoader>
{
    public static int m_sCheatCodeSceneID = 0;
    public static string SceneName = null;
    public static List<string> ListSceneFx = null;

    public void StartLoadScene(EventDelegate.Callback onLoaded)
    {
        GameObject prefab = Resources.Load("Background/" + SceneName) as GameObject;
        if (prefab != null)
        {
            NGUITools.AddChild(gameObject, prefab);
        }
        StartCoroutine(NextFrame(onLoaded));
    }

    private IEnumerator NextFrame(EventDelegate.Callback onLoaded)
    {
        yield return null;
        onLoaded();
    }

    public void AdjustCameraViewAndModel()
    {
    }
}
