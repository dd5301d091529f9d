using System.Collections.Generic;
using UnityEngine;

/// <summary>The player's touch control of the battle: the move marker and its actor, the actors that grow when focused.</summary>
public class PlayCtrller : Singleton<PlayCtrller>
{
    public long m_n64MoveID = 0;
    public GameObject m_DragMoveTarget = null;
    public List<GameObject> m_listFocusScale = new List<GameObject>();

    void Awake()
    {
        m_DragMoveTarget = new GameObject("DragMoveTarget");
        m_DragMoveTarget.transform.parent = transform;
        NGUITools.SetActive(m_DragMoveTarget, false);
    }

    public void AddTwScaleForFocus(GameObject actorObj)
    {
        m_listFocusScale.Add(actorObj);
    }
}
