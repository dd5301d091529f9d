/*
 * Builds one auto-equip request for a card and sends it. For each of the six slots it scans the
 * backpack for items of that slot's type that the card's level and role allow. It keeps the item
 * whose slot stat is highest and above the stat of what the card already wears. Only slots with a
 * better item add an id. The server's result code goes to the callback.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Item;

public partial class CardModule
{
    /// <summary>
    /// Puts on each equipment slot the backpack item the card may wear that beats what it wears,
    /// by the slot's stat (head and ring: HP, weapon: attack, others: defence).
    /// </summary>
    public void AutoMountEquipment(CardItem card, Action<Response_Result> callback)
    {
        AutoItemEquipReq req = new AutoItemEquipReq { m_iCardUniqueID = card.UniqueID, m_listItemUniqueID = new List<long>() };
        int[] worn = { card.Head, card.Body, card.Hand, card.Feet, card.Ring, card.Weapon };
        ItemType[] slots = { ItemType.HEAD, ItemType.BODY, ItemType.HAND, ItemType.FEET, ItemType.RING, ItemType.WEAPON };
        // A null backpack list counts as empty, so nothing is picked.
        List<BackpackItem> items = ModuleBase<ItemModule>.Instance.ItemList ?? new List<BackpackItem>();
        for (int i = 0; i < slots.Length; i++)
        {
            BackpackItem best = null;
            // The worn item's stat is the bar to beat. If its id yields no item, SlotStat gives
            // -1, so any item with a stat of 0 or more wins.
            int bestStat = SlotStat(BaseItem.CreateBaseItem(worn[i]), slots[i]);
            foreach (BackpackItem item in items)
            {
                // Because the test is a strict greater-than, the first of several equally good
                // items in list order is kept.
                if (item.Type != slots[i] || item.ConditionLv > card.Level || (item.Role & card.Data.n_ROLE_TYPE) == 0 || SlotStat(item, slots[i]) <= bestStat)
                    continue;
                best = item;
                bestStat = SlotStat(item, slots[i]);
            }
            if (best != null)
                req.m_listItemUniqueID.Add(best.UniqueID);
        }
        SendCommand(req, DNMTools.Reply<AutoItemEquipRes>(res => callback(res.iResultValue)));
    }

    private static int SlotStat(BaseItem item, ItemType slot)
    {
        if (item == null)
            return -1;
        return slot == ItemType.WEAPON ? item.Attack : slot == ItemType.HEAD || slot == ItemType.RING ? item.HealthPoint : item.Defence;
    }
}
