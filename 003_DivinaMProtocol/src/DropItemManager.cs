using System;
using UnityEngine;
using DnmAI;

/// <summary>
/// Pops the drops of defeated mobs, as plain state: each drop is recorded (DropBox) and the gold
/// is counted for the top of the battle screen.
/// </summary>
public class DropItemManager : Singleton<DropItemManager>
{
    public int m_nGold = 0;

    public void PopupDropItem(BattleDropData data, Transform from, Action onArrive = null)
    {
        DropBox.ms_listDrop.Add(data);
        if (data.type == DropType.Gold)
        {
            m_nGold += data.num;
        }
        Singleton<BattleUIController>.Instance.UpdateTopUI();
        if (onArrive != null)
        {
            onArrive();
        }
    }
}
