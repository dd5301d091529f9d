using System;
using UnityEngine;

/// <summary>Pops the drops of defeated mobs on the battle screen; nothing is drawn.</summary>
public class DropItemManager : Singleton<DropItemManager>
{
    public void PopupDropItem(BattleDropData data, Transform from, Action onArrive)
    {
    }
}
