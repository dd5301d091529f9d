using UnityEngine;

/// <summary>One reward icon of the result screen; it appears with its placeholder tween.</summary>
public class BattleSpoilsItem : MonoBehaviour
{
    public DNMIcon rewardIcon;
    public UITweener placeHolder;
    public UISprite chestSprite;
    public bool bPuzzle;
    public bool bNewRole;
    public int rewardID;
    private GameObject m_Fx = null;

    public void AddFx(GameObject fxPrefab)
    {
        m_Fx = NGUITools.AddChild(gameObject, fxPrefab);
    }

    /// <summary>The icon is shown at once: its effect is removed and its tween stopped.</summary>
    public void SkipFx()
    {
        if (m_Fx != null)
        {
            NGUITools.Destroy(m_Fx);
        }
        if (placeHolder != null)
        {
            placeHolder.enabled = false;
        }
    }
}
