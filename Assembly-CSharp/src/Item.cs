/*
 * Wraps static ITEM_DATA rows as BaseItem, and BackpackItem adds the player's synced per-instance
 * state: unique ID, stack count, update time and a local lock flag. Both factories pass the item
 * ID through ConstDataUtil.FullToHalf before the table lookup, and they return null when no row is
 * found. BackpackItem raises OnVariablesChanged only when a setter actually changes a value.
 */
using System;
using DivinaMProtocol;
using DivinaMProtocol.Common;

public class BaseItem
{
    protected ITEM_DATA itemBaseData;
    public BaseItem(ITEM_DATA itemData)
    {
        itemBaseData = itemData;
    }

    public ITEM_DATA Data { get { return itemBaseData; } }

    public int ItemID { get { return itemBaseData.n_ID; } }
	public int NormalAttackSkillID { get { return itemBaseData.n_SKILL_ID; } }

    public DivinaMProtocol.ItemType Type
    {
        get
        {
            return (ItemType)itemBaseData.n_TYPE;
        }
    }

    /// <summary>
    /// The stat getters are virtual so subclasses can adjust them. The Final* properties go through
    /// these virtual getters and so pick up any override.
    /// </summary>
    public virtual int HealthPoint
    {
        get { return itemBaseData.n_MODIFY_HP; }
    }

    public virtual int Attack
    {
        get { return itemBaseData.n_MODIFY_ATK; }
    }

    public virtual int Defence
    {
        get { return itemBaseData.n_MODIFY_DEF; }
    }

    public virtual int HitRate
    {
        get { return itemBaseData.n_MODIFY_HITRATE; }
    }

    public virtual int CriticalRate
    {
        get { return itemBaseData.n_MODIFY_CRI; }
    }

    public virtual int CriticalDamage
    {
        get { return itemBaseData.n_MODIFY_CRI_PROPORTION; }
    }

    
    public virtual int ResistCritical
    {
        get { return itemBaseData.n_MODIFY_ANTICRTHIT; }
    }

    public virtual int Dodge
    {
        get { return itemBaseData.n_MODIFY_DODGE; }
    }

    public int Price
    {
        get { return itemBaseData.n_PRICE_BUY; }
    }
    public int Role
    {
        get { return itemBaseData.n_CONDITION_ROLE; }
    }
    public int ConditionLv
    {
        get { return itemBaseData.n_CONDITION_LV; }
    }
    /// <summary>
    /// Reads the same field as HitRate but is not virtual, so an override of HitRate does not
    /// change it.
    /// </summary>
    public int Accuracy
    {
        get { return itemBaseData.n_MODIFY_HITRATE; }
    }
    public int EquipEffect
    {
        get { return itemBaseData.n_EQUIP_EFFECT; }
    }
    public int SellOmniChip
    {
        get { return itemBaseData.n_SELL_CHIP; }
    }
    /// <summary>
    /// True when Type shares any bit with ItemType.MAX, meaning the item type is treated as a bit
    /// flag value.
    /// </summary>
    public bool IsEquipment()
    {
        return Convert.ToBoolean(Type & ItemType.MAX);
    }

    public short SellStack { get; set; }

    public int StrengthenItem { get { return itemBaseData.n_STRENGTHEN_ITEM; } }

    public int FinalAttack { get { return Attack; } }
    public int FinalDefence { get { return Defence; } }
    public int FinalHealthPoint { get { return HealthPoint; } }
    public static BaseItem CreateBaseItem(int itemID)
    {
        itemID = ConstDataUtil.FullToHalf(itemID);
        var itemBaseData = ConstDataUtil.GetRowData<ITEM_DATA>(ConstDataTables.ITEM_DATA,itemID);
        if (itemBaseData == null)
            return null;
        return new BaseItem(itemBaseData);
    }

}
public class BackpackItem:BaseItem
{
    /// <summary>
    /// The server-synced record. The Update* methods write into it directly, so anyone else holding
    /// this ItemInfo sees the changes.
    /// </summary>
    private DivinaMProtocol.Common.ItemInfo itemSyncInfo;
    public BackpackItem(DivinaMProtocol.Common.ItemInfo itemInfo, ITEM_DATA itemData): base(itemData)
    {
        itemSyncInfo = itemInfo;
    }

    public event Action OnVariablesChanged;

    public long UniqueID { get { return itemSyncInfo.m_iUniqueID; } }
    public short StackNum { get { return itemSyncInfo.m_iStack; } }
	public int UpdateTime { get { return itemSyncInfo.m_iUpdateTime; } }

    /// <summary>
    /// Returns early when the value is unchanged, so listeners fire only on a real change.
    /// </summary>
    public void UpdateStackNum(short num)
    {
        if (itemSyncInfo.m_iStack == num)
            return;
        itemSyncInfo.m_iStack = num;
        if (OnVariablesChanged != null)
        	OnVariablesChanged();
    }
	
	public void UpdateUpdateTime(int time) {
		if (itemSyncInfo.m_iUpdateTime == time)
			return;
		itemSyncInfo.m_iUpdateTime = time;
		if (OnVariablesChanged != null) {
			OnVariablesChanged();
		}
	}

    /// <summary>
    /// Kept only on this object, not in itemSyncInfo.
    /// </summary>
    bool _lockItem = false;

    public bool IsLock { get { return _lockItem; } }

	public void UpdateLock(bool value)
	{
		if (_lockItem == value)
			return;
		_lockItem = value;
		if (OnVariablesChanged != null)
			OnVariablesChanged();
	}

    /// <summary>
    /// IDs of 0 or below are rejected before any lookup. The normalized ID is stored in the new
    /// ItemInfo, and the result is null when ITEM_DATA has no row for it.
    /// </summary>
    public static BackpackItem CreateNewItem(int nItemID, short nNum)
    {
        if (nItemID <= 0)
            return null;

        ItemInfo  itemInfo = new ItemInfo();
        itemInfo.m_iItemID = ConstDataUtil.FullToHalf(nItemID);
        itemInfo.m_iStack = nNum;
        ITEM_DATA itemData = ConstDataUtil.GetRowData<ITEM_DATA>(ConstDataTables.ITEM_DATA, itemInfo.m_iItemID);
        if (itemData == null)
            return null;
        BackpackItem item = new BackpackItem(itemInfo, itemData);
        return item;
    }
}
