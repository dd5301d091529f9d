/*
 * Keeps the player's backpack. An inventory or item-list reply rebuilds the whole list, and the
 * item notices handed to UpdateSyncData then add, restack, retime or remove single items; each of
 * these raises OnItemListUpdated. Lock flags and the item IDs already seen are saved per player
 * under keys ending in the invite code, and Startup loads them. If the list is already held when
 * Startup runs, Startup applies the saved locks to it. Items added by a notice stay marked new
 * until ClearNewItemList. Each panel mode keeps its own sort choice in memory.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Item;
using DivinaMProtocol.Player;

/// <summary>
/// The backpack: items from the inventory and item list replies, kept up to date by the item
/// notices; lock flags, new flags and the item IDs already seen are kept in local data.
/// </summary>
public class ItemModule : ModuleBase<ItemModule>
{
    /// <summary>Values are the indexes of ListSorterItem.</summary>
    public enum ItemSortType
    {
        /// <summary>
        /// DEFAULT is also what GetPanelSortType returns for a mode that was never set.
        /// </summary>
        DEFAULT,
        UPDATETIME_OLDTONEW,
        ATTACK_HIGHTOLOW,
        DEFENCE_HIGHTOLOW,
        HP_HIGHTOLOW,
    }

    /// <summary>
    /// LocalKey appends the invite code to both keys, so each player on the device has separate
    /// saves.
    /// </summary>
    private const string LOCK_KEY = "ItemLock";
    private const string SEEN_KEY = "ItemGetStatus";

    public event Action<List<BackpackItem>> OnItemListUpdated;

    /// <summary>
    /// Null until the first inventory or item-list reply; the queries below treat null as an empty
    /// backpack, and UpdateSyncData ignores notices until then.
    /// </summary>
    private List<BackpackItem> itemList;
    /// <summary>
    /// Unique IDs of locked items; null before Startup, so UpdateItemLock and SaveItemLockData need
    /// Startup to have run.
    /// </summary>
    private List<long> lockedUIDs;
    private List<int> seenItemIDs;
    /// <summary>
    /// UIDs added by notices in this session; this list is never saved.
    /// </summary>
    private readonly List<long> newItemUIDs = new List<long>();
    private readonly Dictionary<ItemPanelMode, ItemSortType> panelSortTypes = new Dictionary<ItemPanelMode, ItemSortType>();

    public List<BackpackItem> ItemList { get { return itemList; } }

    public int MaxItemNum
    {
        // The base box size plus the player's extra space, e.g. 100 + 20 gives 120.
        get { return ConstDataUtil.GetIVariable("BASIC_ITEMBOX") + ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ExtraItemSpace; }
    }

    public bool IsFull
    {
        // Counts entries, not stacks: with 120 slots, 120 or more entries count as full.
        get { return itemList != null && itemList.Count >= MaxItemNum; }
    }

    public override void Initialize()
    {
        // Both replies carry a whole bag and rebuild the list from it.
        RegisterCommandHandler<InventorySeriesReq>(data => UpdateItemBag(((InventorySeriesRes)data).m_ItemBag));
        RegisterCommandHandler<ItemListReq>(data => UpdateItemBag(((ItemListRes)data).m_ItemBag));
    }

    public override void Startup()
    {
        // A missing lock save becomes an empty list, but a missing seen save stays null so the
        // current items can be taken as seen below.
        lockedUIDs = LocalDataUtil.Load<List<long>>(LocalKey(LOCK_KEY)) ?? new List<long>();
        seenItemIDs = LocalDataUtil.Load<List<int>>(LocalKey(SEEN_KEY));
        if (itemList == null)
            return;
        // Items that arrived before the saved locks were loaded get their locks here.
        foreach (BackpackItem item in itemList)
            item.UpdateLock(lockedUIDs.Contains(item.UniqueID));
        // No seen list has been saved for this player yet, so whatever is held now counts as seen.
        if (seenItemIDs == null)
            UpdataItemGetStatus();
    }

    private static string LocalKey(string key)
    {
        return key + ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.InviteCode;
    }

    private void UpdateItemBag(ItemBag bag)
    {
        // A reply without a bag keeps the current list and raises no event.
        if (bag == null)
            return;
        // A new list each time, so holders of the old ItemList keep the old contents.
        itemList = new List<BackpackItem>();
        foreach (ItemInfo info in bag.Items)
            AddItem(info);
        RaiseUpdated();
    }

    private BackpackItem AddItem(ItemInfo info)
    {
        ITEM_DATA data = ConstDataUtil.GetRowData<ITEM_DATA>(ConstDataTables.ITEM_DATA, info.m_iItemID);
        // Unknown item IDs are logged and left out, so the list can hold fewer entries than the
        // bag.
        if (data == null)
        {
            UnityEngine.Debug.LogWarning("Add item fail, itemID=" + info.m_iItemID);
            return null;
        }
        BackpackItem item = new BackpackItem(info, data);
        // lockedUIDs is null before Startup; items added then start unlocked, and Startup sets
        // their locks.
        item.UpdateLock(lockedUIDs != null && lockedUIDs.Contains(info.m_iUniqueID));
        itemList.Add(item);
        return item;
    }

    private void RaiseUpdated()
    {
        if (OnItemListUpdated != null)
            OnItemListUpdated(itemList);
    }

    /// <summary>
    /// Applies the item notices: Add (value = item ID), Stack, UpdateTime and Delete, keyed by the
    /// item's unique ID.
    /// </summary>
    public override void UpdateSyncData(GameServerRes res)
    {
        // Notices that come before the first full list are dropped, since there is no list to
        // patch yet.
        if (res.ItemNotifyInfo == null || res.ItemNotifyInfo.dicMultipleNotifyInfo == null || itemList == null)
            return;
        foreach (var kvp in res.ItemNotifyInfo.dicMultipleNotifyInfo)
        {
            long uid;
            // Keys are unique IDs as text; a key that is not a number, or an entry with no
            // notices, is skipped.
            if (!long.TryParse(kvp.Key, out uid) || kvp.Value.dicNotifyInfo == null)
                continue;
            // item carries across the notices of this entry, so a Stack handled after an Add
            // reaches the item that the Add created.
            BackpackItem item = FindItemByUID(uid);
            foreach (var notify in kvp.Value.dicNotifyInfo)
            {
                // Notice keys are NotifyType names; Enum.Parse throws on any other name.
                switch ((NotifyItemInfo.NotifyType)Enum.Parse(typeof(NotifyItemInfo.NotifyType), notify.Key))
                {
                    case NotifyItemInfo.NotifyType.Add:
                        // An Add for a UID already held is ignored; a new item starts with one
                        // stack at the current server time and is marked new only if its item ID
                        // has a row.
                        if (item == null)
                        {
                            item = AddItem(new ItemInfo { m_iUniqueID = uid, m_iItemID = (int)notify.Value, m_iStack = 1, m_iUpdateTime = ServerTime.UnixTimeStamp });
                            if (item != null)
                                newItemUIDs.Add(uid);
                        }
                        break;
                    case NotifyItemInfo.NotifyType.Stack:
                        if (item != null)
                            item.UpdateStackNum((short)notify.Value);
                        break;
                    case NotifyItemInfo.NotifyType.UpdateTime:
                        if (item != null)
                            item.UpdateUpdateTime((int)notify.Value);
                        break;
                    case NotifyItemInfo.NotifyType.Delete:
                        // Delete also drops the new mark and clears item, so later notices for
                        // this UID in the entry are skipped unless an Add recreates it.
                        if (item != null)
                            itemList.Remove(item);
                        newItemUIDs.Remove(uid);
                        item = null;
                        break;
                }
            }
        }
        // Raised once after all notices, even when none of them changed anything.
        RaiseUpdated();
    }

    #region Queries

    public BackpackItem FindItemByUID(long uid)
    {
        // UIDs of zero or below never match.
        return itemList == null || uid <= 0 ? null : itemList.Find(x => x.UniqueID == uid);
    }

    public int GetItemOwnNum(int itemId)
    {
        int total, locked;
        GetItemOwnNum(itemId, out total, out locked);
        return total;
    }

    /// <summary>The stacks held of an item, and how many of them are locked.</summary>
    public void GetItemOwnNum(int itemId, out int total, out int locked)
    {
        total = locked = 0;
        if (itemList == null)
            return;
        // The ID goes through FullToHalf before it is compared with held item IDs.
        itemId = ConstDataUtil.FullToHalf(itemId);
        foreach (BackpackItem item in itemList)
        {
            if (item.ItemID != itemId)
                continue;
            // Two stacks of 5 and 3, with the 3 locked, give a total of 8 and 3 locked.
            total += item.StackNum;
            if (item.IsLock)
                locked += item.StackNum;
        }
    }

    public int GetItemNumByType(ItemType type)
    {
        int num = 0;
        if (itemList != null)
            foreach (BackpackItem item in itemList)
                if ((item.Type & type) != 0)
                    num += item.StackNum;
        return num;
    }

    /// <summary>The unique ID of the first item of the type, 0 when none is held.</summary>
    public long GetItemSeqByType(ItemType type)
    {
        // First in list order, which is bag order with notice-added items at the end.
        BackpackItem item = itemList == null ? null : itemList.Find(x => (x.Type & type) != 0);
        return item == null ? 0 : item.UniqueID;
    }

    public bool IsNewGet(long uid)
    {
        return newItemUIDs.Contains(uid);
    }

    /// <summary>True for an item ID not held when the status was last taken (battle start).</summary>
    public bool IsFirstGetItem(int itemId)
    {
        // A null seen list gives false, so nothing counts as a first get before the status is
        // taken.
        return seenItemIDs != null && !seenItemIDs.Contains(ConstDataUtil.FullToHalf(itemId));
    }

    #endregion

    #region Panel filters and sorters

    public ItemSortType GetPanelSortType(ItemPanelMode mode)
    {
        ItemSortType type;
        // A mode that was never set yields the enum's zero value, DEFAULT.
        panelSortTypes.TryGetValue(mode, out type);
        return type;
    }

    public void SetPanelSortType(ItemPanelMode mode, ItemSortType type)
    {
        panelSortTypes[mode] = type;
    }

    /// <summary>One filter per item kind in the mask, led by one for the whole mask when withAll is set.</summary>
    public List<MenuData> ListFilterItem(int itemTypeMask, bool withAll = false)
    {
        List<MenuData> list = new List<MenuData>();
        // With mask 5 and withAll, the list is a whole-mask entry with value 5, then entries for
        // bit 1 and bit 4.
        if (withAll)
            list.Add(new BackpackFilter(ItemType.ALL.ToString(), itemTypeMask));
        // Walks single bits up to the ALL value, so mask bits above ALL are never listed.
        for (int bit = 1; bit <= (int)ItemType.ALL; bit <<= 1)
            if ((itemTypeMask & bit) != 0)
                list.Add(new BackpackFilter(((ItemType)bit).ToString(), bit));
        return list;
    }

    public List<MenuData> ListSorterItem()
    {
        List<MenuData> list = new List<MenuData>();
        // Each menu value is the enum value, so menu order and indexes follow the declaration
        // order.
        foreach (ItemSortType type in Enum.GetValues(typeof(ItemSortType)))
            list.Add(new MenuData(type.ToString(), (int)type));
        return list;
    }

    public static string GetSortTip(BackpackItem item, ItemSortType type)
    {
        return GetSortTip(item.Data, type);
    }

    /// <summary>The stat the list is sorted by, shown under the item.</summary>
    public static string GetSortTip(ITEM_DATA data, ItemSortType type)
    {
        // DEFAULT and UPDATETIME_OLDTONEW show no stat and fall through to the empty string.
        switch (type)
        {
            case ItemSortType.ATTACK_HIGHTOLOW: return data.n_MODIFY_ATK.ToString();
            case ItemSortType.DEFENCE_HIGHTOLOW: return data.n_MODIFY_DEF.ToString();
            case ItemSortType.HP_HIGHTOLOW: return data.n_MODIFY_HP.ToString();
        }
        return string.Empty;
    }

    #endregion

    #region Local state

    public void UpdateItemLock(long uid, bool isLock)
    {
        BackpackItem item = FindItemByUID(uid);
        // A UID not in the backpack leaves the lock list unchanged.
        if (item == null)
            return;
        item.UpdateLock(isLock);
        // Removing before adding keeps at most one copy of a UID, whatever its previous state.
        lockedUIDs.Remove(uid);
        if (isLock)
            lockedUIDs.Add(uid);
    }

    public void SaveItemLockData()
    {
        // UIDs of items no longer held are dropped first, so the save names only held items.
        lockedUIDs.RemoveAll(uid => FindItemByUID(uid) == null);
        LocalDataUtil.Save(LocalKey(LOCK_KEY), lockedUIDs);
    }

    public void ClearNewItemList()
    {
        newItemUIDs.Clear();
    }

    /// <summary>Takes every item ID now held as seen, so later drops of other IDs count as first gets.</summary>
    public void UpdataItemGetStatus()
    {
        // Adds to the seen list rather than replacing it, so IDs held earlier stay seen after they
        // are used up.
        if (seenItemIDs == null)
            seenItemIDs = new List<int>();
        if (itemList != null)
            foreach (BackpackItem item in itemList)
                if (!seenItemIDs.Contains(item.ItemID))
                    seenItemIDs.Add(item.ItemID);
        LocalDataUtil.Save(LocalKey(SEEN_KEY), seenItemIDs);
    }

    #endregion

    /// <summary>Sells the items, each by its chosen stack (SellStack, 0 meaning one).</summary>
    public void SellListItem(List<BackpackItem> items)
    {
        SellListItemReq req = new SellListItemReq();
        // Each item becomes its own trade line, so two stacks of one item ID are sold as two
        // lines.
        foreach (BackpackItem item in items)
            req.listItemSellList.Add(new TradeItemInfo { m_iItemUniqueID = item.UniqueID, m_iItemID = item.ItemID, m_iAmount = item.SellStack == 0 ? (short)1 : item.SellStack });
        SendCommand(req, DNMTools.Reply<SellListItemRes>(Response_Result.success_Sell, null));
    }
}
