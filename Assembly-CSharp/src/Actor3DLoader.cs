using System;
using UnityEngine;

/// <summary>
/// Shows a card's 3D model on a screen, as plain state: Load builds the model object (Content)
/// under this loader and reports it done.
/// </summary>
public class Actor3DLoader : MonoBehaviour
{
    public Actor3DUpgradeInfo Content { get; private set; }
    public bool IsDone { get; private set; }
    public ActorAnimation CurrentAnimate { get; set; }

    public void Load(BaseCard card, bool bAnimate, Action<Actor3DLoader> onEnd = null)
    {
        Unload();
        GameObject obj = new GameObject(card.Data.s_MODEL);
        obj.transform.parent = transform;
        Content = obj.AddComponent<Actor3DUpgradeInfo>();
        Content.Grade = card.Data.n_TEXTURES >= 0 ? card.Data.n_TEXTURES + 1 : card.Rare;
        CurrentAnimate = ActorAnimation.RDY;
        IsDone = true;
        if (onEnd != null)
        {
            onEnd(this);
        }
    }

    public void Unload()
    {
        if (Content != null)
        {
            Destroy(Content.gameObject);
        }
        Content = null;
        IsDone = false;
    }
}
