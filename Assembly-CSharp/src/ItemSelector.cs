/*
 * Filters a backpack item list, sorts it and marks rows that cannot be picked. Each filter or
 * condition setter sets isUpdateList and calls Invalidate(false), so the base selector rebuilds
 * the shown list through UpdateListView and then SortList. The comparers rank the item being
 * replaced first, then the chosen stat, then ItemID. Redraw runs after the base draws the rows and
 * gives each row at most one disable reason. FindBackpackItemByUID reads the unfiltered source, so
 * it only finds items after DataProvider is set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DivinaMProtocol;

/// <summary>
/// Item list with type, role-class and exclusion filters, plus sort orders that put the item being
/// replaced first.
/// </summary>
public class ItemSelector : SelectorBase<BackpackItem, SelectorOption>
{
    /// <summary>
    /// Besides being stored, this mode is only read in Redraw, where it decides whether locked
    /// items are greyed out.
    /// </summary>
    public ItemPanelMode PanelMode;

    /// <summary>
    /// Role bit mask that an item's role condition must share at least one bit with; zero turns the
    /// check off.
    /// </summary>
    int _roleCondition;
    /// <summary>
    /// Highest required item level allowed; zero turns the check off.
    /// </summary>
    int _levelCondition;

    BackpackFilter _typeFilter;
    /// <summary>
    /// Chooses which of the two filters UpdateListView applies; only the TypeFilter and ClassFilter
    /// setters change it.
    /// </summary>
    bool bClassFilter = false;
    RoleType _classFilter;

    public BackpackFilter TypeFilter
    {
        get { return _typeFilter; }
        set
        {
            // Choosing a type filter turns the class filter off even when the value is unchanged,
            // so the two filters never apply together.
            bool wasClassFilter = bClassFilter;
            bClassFilter = false;
            if (_typeFilter == value && !wasClassFilter)
                return;

            _typeFilter = value;
            // Marks the filtered list as stale so the next update rebuilds it from the source.
            isUpdateList = true;
            Invalidate(false);
        }
    }

    public RoleType ClassFilter
    {
        get { return _classFilter; }
        set
        {
            // Choosing a class filter turns on class filtering even when the value is unchanged.
            bool wasClassFilter = bClassFilter;
            bClassFilter = true;
            if (_classFilter == value && wasClassFilter)
                return;

            _classFilter = value;
            isUpdateList = true;
            Invalidate(false);
        }
    }

    /// <summary>
    /// A zero level or role means that check is skipped when rows are greyed out in Redraw.
    /// </summary>
    public void SetConditionForExDisable(int level, int role)
    {
        _roleCondition = role;
        _levelCondition = level;
        // The conditions only affect how rows are drawn, but the list is still marked for rebuild
        // so Redraw runs again with the new values.
        isUpdateList = true;
        Invalidate(false);
    }

    public BackpackItem FindBackpackItemByUID(long uid)
    {
        // UIDs of zero or below never match an item.
        if(sourceDataProvider == null || uid <= 0)
            return null;

        // Searches the source list, not the filtered one, so items hidden by a filter can still be
        // preselected or excluded. The first matching UID wins.
        foreach(BackpackItem item in sourceDataProvider)
        {
            if(item.UniqueID == uid)
                return item;
        }
        return null;
    }

    protected override List<BackpackItem> UpdateListView(List<BackpackItem> source)
    {
        // A new list is built each time, so the source list keeps its own order and contents.
        List<BackpackItem> list = new List<BackpackItem>();

        if(source == null)
            return list;

        foreach(BackpackItem item in source)
        {
            //取得篩選物品的所有類型
            if((_typeFilter != null) && (!_typeFilter.Contains(item.Type)))
                continue;
            // Contains relies on item equality, so the excluded entries must be objects from the
            // same source list or equal to them.
            if(ExcludeList != null && ExcludeList.Contains(item))
                continue;
            // Role is a bit mask: an item passes when it shares at least one bit with the chosen
            // class, for example class 4 matches role 6 but not role 3.
            if(bClassFilter && _classFilter != RoleType.ANY && ((int)_classFilter & item.Role) <= 0)
                continue;

            list.Add(item);
        }
        return list;
    }

    protected override void SortList()
    {
        // A null comparison means no sort is applied.
        Comparison<BackpackItem> comparison = null;
        // Sort types with no case here leave the list in its filtered order.
        switch((ItemModule.ItemSortType)sortType)
        {
            case ItemModule.ItemSortType.UPDATETIME_OLDTONEW:
                comparison = SortByUpdateOld;
                break;
            case ItemModule.ItemSortType.ATTACK_HIGHTOLOW:
                comparison = SortByAttackHigh;
                break;
            case ItemModule.ItemSortType.DEFENCE_HIGHTOLOW:
                comparison = SortByDefenceHigh;
                break;
            case ItemModule.ItemSortType.HP_HIGHTOLOW:
                comparison = SortByHealthPointHigh;
                break;
        }

        if(comparison != null)
        {
            // Sorts the filtered list in place, so the new order holds until the next rebuild.
            List<BackpackItem> itemList = dataProvider as List<BackpackItem>;
            itemList.Sort(comparison);
        }
    }

    private int SortByItemID(BackpackItem itemA, BackpackItem itemB)
    {
        // Used as the last tie-breaker in every comparer so that equal stats still give a stable,
        // ascending-ID order.
        return itemA.ItemID.CompareTo(itemB.ItemID);
    }

    /// <summary>
    /// Puts the item being replaced ahead of all others; returns 0 for any other pair so the next
    /// key decides.
    /// </summary>
    private int SortByRemoveTarget(BackpackItem itemA, BackpackItem itemB)
    {
        // Checking the UID first returns 0 when the same item is compared with itself, and this
        // holds when that item is also the remove target.
        if(itemA.UniqueID == itemB.UniqueID)
            return 0;
        else if(itemA.Equals(removeTarget))
            return -1;
        else if(itemB.Equals(removeTarget))
            return 1;

        return 0;
    }

    private int SortByAttackLow(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        // Without a remove target the first key is skipped and the stat decides directly.
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemA.Attack.CompareTo(itemB.Attack);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByAttackHigh(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemB.Attack.CompareTo(itemA.Attack);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByUpdateOld(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemA.UpdateTime.CompareTo(itemB.UpdateTime);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByUpdateNew(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemB.UpdateTime.CompareTo(itemA.UpdateTime);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByDefenceLow(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemA.Defence.CompareTo(itemB.Defence);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByDefenceHigh(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemB.Defence.CompareTo(itemA.Defence);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByHealthPointLow(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemA.HealthPoint.CompareTo(itemB.HealthPoint);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByHealthPointHigh(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemB.HealthPoint.CompareTo(itemA.HealthPoint);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    private int SortByPriceHigh(BackpackItem itemA, BackpackItem itemB)
    {
        int result = 0;
        if(removeTarget != null)
            result = SortByRemoveTarget(itemA, itemB);
        if(result == 0)
            result = itemB.Price.CompareTo(itemA.Price);
        if(result == 0)
            result = SortByItemID(itemA, itemB);

        return result;
    }

    protected override void Redraw()
    {
        // The base draws the rows first, so each renderer already holds the item it shows before
        // the reasons are set.
        base.Redraw();

        foreach(AbstractItemRenderer item in itemRendererList)
        {
            BackpackItemRenderer renderer = item as BackpackItemRenderer;
            if(renderer == null)
                continue;

            BackpackItem backpackItem = renderer.Data as BackpackItem;
            if(backpackItem == null)
                continue;

            // Checks run in a fixed order, so each row shows only one reason: role first, then
            // level, then lock.
            if(_roleCondition != 0 && !Convert.ToBoolean(backpackItem.Data.n_CONDITION_ROLE & _roleCondition))
            {
                renderer.SetDisableReason(BackpackItemRenderer.Disable_Reason.Role);
            }
            else if(_levelCondition != 0 && backpackItem.Data.n_CONDITION_LV > _levelCondition)
            {
                renderer.SetDisableReason(BackpackItemRenderer.Disable_Reason.Level);
            }
            else if(PanelMode != ItemPanelMode.COMMON && backpackItem.IsLock)
            {
                renderer.SetDisableReason(BackpackItemRenderer.Disable_Reason.Lock);
            }
            else
            {
                // Setting None explicitly clears any reason left on a renderer that is reused for
                // another item.
                renderer.SetDisableReason(BackpackItemRenderer.Disable_Reason.None);
            }
        }
    }
}
