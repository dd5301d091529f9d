using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the battle ground (SceneName, the scene's model) and its effects, then calls back on the
/// next frame; places the camera over the field.
/// </summary>
public class BattleSceneLoader : Singleton<BattleSceneLoader>
{
    public static int m_sCheatCodeSceneID = 0;
    public static string SceneName = null;
    public static List<string> ListSceneFx = null;
    public GameObject m_SceneObj = null;
    public bool m_bCameraReady = false;

    public void StartLoadScene(EventDelegate.Callback onLoaded)
    {
        GameObject prefab = Resources.Load("Background/" + SceneName) as GameObject;
        if (prefab != null)
        {
            m_SceneObj = NGUITools.AddChild(gameObject, prefab);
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
        m_bCameraReady = true;
    }
}
