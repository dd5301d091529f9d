using UnityEngine;

/// <summary>Puts an effect into the scene under a parent.</summary>
public static class FxPlayer
{
    public static GameObject ShowFX(GameObject prefab, GameObject parent, float fScale, bool bLoop)
    {
        GameObject fx = NGUITools.AddChild(parent, prefab);
        if (fx != null)
        {
            fx.transform.localScale = Vector3.one * fScale;
        }
        return fx;
    }
}
