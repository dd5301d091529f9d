/*
 * Holds a player's items as one serialized list and answers lookups over it by scanning the whole
 * list: all stacks of an item ID, their summed amount, or one item by unique ID. Each lookup hands
 * back the stored ItemInfo objects themselves, not copies, so changing a result changes the bag.
 */
using System;
using System.Collections.Generic;
using JsonFx;
using JsonFx.Json;
using JsonFx.Serialization;
using ComponentModel = System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class ItemBag
    {
        /// <summary>
        /// Starts as an empty list, so the lookups below work on a newly built bag.
        /// </summary>
        [JsonName("a")]
        public List<ItemInfo> Items = new List<ItemInfo>();

        public void AddItem(ItemInfo item)
        {
            Items.Add(item);
        }

        public List<ItemInfo> GetItemsFromBag(int itemID, bool sortStack = false)
        {
            List<ItemInfo> results = new List<ItemInfo>();
            foreach(var item in Items)
            {
                if (item.m_iItemID == itemID)
                    results.Add(item);
            }
            // Sorts in ascending order of stack size. For stacks of 5 and 3 the comparer returns
            // 5-3=2, so the stack of 3 comes first. The shorts widen to int before subtracting, so
            // the difference cannot overflow.
            if(sortStack)
                results.Sort((x, y) => {return (x.m_iStack-y.m_iStack); });
            return results;
        }

        /// <summary>
        /// Adds up every matching stack into an int, so stacks of 300 and 200 give 500; an item ID
        /// with no stacks gives 0.
        /// </summary>
        public int GetItemAmountFromBag(int itemID)
        {
            int amount = 0;
            foreach (var item in Items)
            {
                if (item.m_iItemID == itemID)
                    amount += item.m_iStack;
            }
            return amount;
        }

        /// <summary>
        /// Returns the first item whose unique ID matches, or null when no item has it.
        /// </summary>
        public ItemInfo GetItemFromBagByUID(long itemUID)
        {
            foreach(var item in Items)
            {
                if (item.m_iUniqueID == itemUID)
                    return item;
            }
            return null;
        }
    }
}
