/*
 * Drag handler: when an active object carrying UIDragObject is dropped on it, it passes the
 * PlayCtrller's current drag-move target to MoveToDragPos. OnAlphaEnd destroys the game object of
 * the tween it is given.
 */
using UnityEngine;

public class ActorMoveController : UIDragObject
{
    protected GameObject ActorSprite;

    public void OnDrop(GameObject DropObj)
    {
        if (!NGUITools.GetActive(DropObj))
        {
            return;
        }
        UIDragObject component = DropObj.GetComponent<UIDragObject>();
        if (!((UnityEngine.Object)component == (UnityEngine.Object)null))
        {
            GameObject dragMoveTarget = Singleton<PlayCtrller>.Instance.m_DragMoveTarget;
            MoveToDragPos(dragMoveTarget);
        }
    }

    public static void MoveToDragPos(GameObject DragSprite)
    {
        if (!NGUITools.GetActive(DragSprite))
        {
            return;
        }
    }

    public static void OnAlphaEnd(UITweener GetTw)
    {
        NGUITools.Destroy(((UnityEngine.Component)GetTw).gameObject);
    }
}
