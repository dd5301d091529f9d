using UnityEngine;

/// <summary>The player's touch control of the battle: the move marker and its actor (no focus scale tween is played).</summary>
public class PlayCtrller : Singleton<PlayCtrller>
{
    public long m_n64MoveID = 0;
    public GameObject m_DragMoveTarget = null;

    void Awake()
    {
        m_DragMoveTarget = new GameObject("DragMoveTarget");
        m_DragMoveTarget.transform.parent = transform;
        NGUITools.SetActive(m_DragMoveTarget, false);
    }

    public void AddTwScaleForFocus(GameObject actorObj)
    {
    }
}
