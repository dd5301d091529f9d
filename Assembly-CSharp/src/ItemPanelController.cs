/*
 * Drives an item-list screen whose layout and selection rules change with the ItemPanelMode passed
 * in on show. OnShow reads an ItemPanelShower to configure ItemSelectorView and the sort and
 * filter selectors, restores earlier selections, and restores a saved scroll position. While the
 * panel is shown it listens to ItemModule.OnItemListUpdated. Confirm and click handlers either
 * return the chosen items to the previous page or open detail and comparison popups. OnHide saves
 * the sort choice per mode along with item lock data. When OnShow instead gets a CardItem array
 * and preservedEquipmentUID is set, it equips that stored item onto the first card.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using Galnevia.Common;

public class ItemPanelController : UIViewContainer 
{
    public ItemSelector ItemSelectorView;
    public DNMText PlayerItemsText;
    public TypeSelector FilterSelector;
    public TypeSelector ClassFilterSelector;
    public TypeSelector SortSelector;
    public UIButton confirmButton;

    protected ItemPanelMode currentMode;
    private bool bClassFilter = false;

    /// <summary>
    /// UID of an equipment item held until OnShow receives a CardItem array; zero means nothing is
    /// pending, and it is reset to zero once used.
    /// </summary>
    public long preservedEquipmentUID { get; set; }
    /// <summary>
    /// Item ID set from the shower in EQUIPMENT_CHOICE mode; ItemClickHandler turns it into a
    /// one-count BackpackItem as the "from" side of the equipment comparison.
    /// </summary>
    public int RefClickEqID { get; set; }
    public ItemType RefClickItemType { get; set; }
    
    public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(473);
        }
    }

    protected override void OnReset()
    {
        ItemSelectorView.Clean();
    }

    protected override void Awake()
    {
        base.Awake();

        // Subscriptions are made once here, not in OnShow, so they last for the component's life
        // and are never removed in OnHide.
        SortSelector.OnSelectionChanged += SorterSelectionChangedHandler;
        SortSelector.DataProvider = ModuleBase<ItemModule>.Instance.ListSorterItem();

        UIEventListener.Get(confirmButton.gameObject).onClick += OnConfirmButton;

        FilterSelector.OnSelectionChanged += FilterSelectionChangedHandler;
        ClassFilterSelector.OnSelectionChanged += ClassFilterSelectionChangedHandler;
    }

    protected override void Start()
    {
        // Set before base.Start so the panel is already marked static when the base start-up runs.
        ItemSelectorView.Panel.widgetsAreStatic = true;
        base.Start();
    }

    private void SorterSelectionChangedHandler(MenuData obj)
    {
        // Unboxing cast: MenuData.Data must hold a boxed int here, or it throws
        // InvalidCastException.
        ItemSelectorView.SortType = (int)obj.Data;
    }
    private void FilterSelectionChangedHandler(MenuData item)
    {
        // Uses 'as', so a MenuData that is not a BackpackFilter sets the filter to null instead of
        // throwing.
        ItemSelectorView.TypeFilter = item as BackpackFilter;
    }
    private void ClassFilterSelectionChangedHandler(MenuData item)
    {
        // Data must be a boxed byte (or a byte-based enum) for the unboxing to succeed; only then
        // is it converted to RoleType.
        ItemSelectorView.ClassFilter = (RoleType)(byte)item.Data;
    }

    protected override void OnShow(object info)
    {
        // Paired with the unsubscribe in OnHide, so each show/hide cycle adds and removes exactly
        // one handler.
        ModuleBase<ItemModule>.Instance.OnItemListUpdated += ItemListHandler;

        // Selector visibility returns to its defaults on every show, because a previous
        // GUILD_PET_FEED show may have hidden the filter and sort selectors.
        NGUITools.SetActive(FilterSelector.gameObject, true);
        NGUITools.SetActive(SortSelector.gameObject, true);
        NGUITools.SetActive(ClassFilterSelector.gameObject, false);
        bClassFilter = false;

        if(info is ItemPanelShower)
        {
            ItemPanelShower shower = info as ItemPanelShower;
            ItemSelectorView.DataProvider = shower.listItem;
            ItemSelectorView.PanelMode = shower.panelMode;
            currentMode = shower.panelMode;
            // Each mode sets its own selection limits and confirm-button visibility; the button
            // shows only in the two multi-select modes, ENHANCE_MATERIAL_CHOICE and
            // GUILD_PET_FEED.
            switch(currentMode)
            {
                case ItemPanelMode.EQUIPMENT_CHOICE:
                    ItemSelectorView.RemoveTarget = ModuleBase<ItemModule>.Instance.FindItemByUID(shower.RemoveTarget);
                    ItemSelectorView.AllowMultiSelect = false;
                    ItemSelectorView.UseSelectEffect = false;
                    ItemSelectorView.SetConditionForExDisable(shower.LevelCondition, shower.RoleCondition);
                    RefClickEqID = shower.ClickItemID;
                    RefClickItemType = shower.ClickItemType;
                    NGUITools.SetActive(confirmButton.gameObject, false);
                    break;
                case ItemPanelMode.ENHANCE_BASE_CHOICE:
                    ItemSelectorView.AllowMultiSelect = false;
                    ItemSelectorView.UseSelectEffect = false;
                    NGUITools.SetActive(confirmButton.gameObject, false);
                    break;
                case ItemPanelMode.ENHANCE_MATERIAL_CHOICE:
                    // Material selection allows up to five items at once, and Option is cleared so
                    // no lock icon option carries over from COMMON mode.
                    ItemSelectorView.MaxSelectedNum = 5;
                    ItemSelectorView.AllowMultiSelect = true;
                    ItemSelectorView.UseSelectEffect = true;
                    ItemSelectorView.SetConditionForExDisable(0, 0);
                    ItemSelectorView.StrengthenAttrGold = shower.StrengthenAttrGold;
                    ItemSelectorView.Option = null;
                    NGUITools.SetActive(confirmButton.gameObject, true);
                    break;
                case ItemPanelMode.COMMON:
                    // COMMON mode clears any earlier selection and remove target, and turns on the
                    // lock icon through ItemSelectorOption.
                    ItemSelectorView.MaxSelectedNum = ConstDataUtil.GetIVariable(112) ;
                    ItemSelectorView.CleanSelection();
                    ItemSelectorView.AllowMultiSelect = false;
                    ItemSelectorView.UseSelectEffect = false;
                    ItemSelectorView.SetConditionForExDisable(0, 0);
                    ItemSelectorView.RemoveTarget = null;
                    ItemSelectorView.Option = new ItemSelectorOption() { IsShowLockIcon = true };
                    NGUITools.SetActive(confirmButton.gameObject, false);
                    break;
                case ItemPanelMode.GUILD_PET_FEED:
                    // Pet feeding allows three items and hides both the filter and sort selectors,
                    // which were shown a few lines above.
                    ItemSelectorView.MaxSelectedNum = 3;
                    ItemSelectorView.AllowMultiSelect = true;
                    ItemSelectorView.UseSelectEffect = true;
                    ItemSelectorView.SetConditionForExDisable(0, 0);
                    ItemSelectorView.StrengthenAttrGold = shower.StrengthenAttrGold;
                    ItemSelectorView.Option = null;
                    NGUITools.SetActive(confirmButton.gameObject, true);

                    NGUITools.SetActive(FilterSelector.gameObject, false);
                    NGUITools.SetActive(SortSelector.gameObject, false);
                    break;
                default:
                    break;
            }

            if(bClassFilter)
            {
                ClassFilterSelector.DataProvider = ModuleBase<SocialModule>.Instance.ListFilterItem();
            }
            else
            {
                // A filter list supplied by the caller wins; otherwise ItemModule builds the
                // default list.
                if(shower.listFilter != null)
                {
                    FilterSelector.DataProvider = shower.listFilter;
                }
                else
                {
                    FilterSelector.DataProvider = ModuleBase<ItemModule>.Instance.ListFilterItem(4095, true);
                }
            }
            // The exclude list is set before earlier selections are restored. UIDs missing from
            // the selector's data are dropped by ConvertToItemList, and an empty list becomes
            // null.
            ItemSelectorView.ExcludeList = ConvertToItemList(shower.ExcludeList);
            // Earlier selections are restored by UID lookup in the current data provider.
            foreach(long uid in shower.SelectedList)
                ItemSelectorView.Select(ItemSelectorView.FindBackpackItemByUID(uid));

            // The saved sort type doubles as the list index, so the enum order must match the
            // order of the entries from ListSorterItem.
            SortSelector.TypeListView.SelectedIndex = (int)shower.sortType;
            UpdatePlayerItemsText();
            ItemSelectorView.Invalidate(true);
            ItemSelectorView.Refresh(true);

            // A position of exactly 0 counts as "nothing saved". Otherwise the move runs in a
            // coroutine so it happens after the refresh above has laid out the list.
            float pos = Singleton<UIManager>.Instance.GetPreviousScrollBarPosition(UIName.ItemList);
            if(pos != 0f)
            {
                StartCoroutine(UpdateSelectorViewPosition(pos));
            }
        }
        else if(info is CardItem[] && preservedEquipmentUID != 0L)
        {
            // Card branch: reached when another page hands back selected cards while an equipment
            // UID is pending.
            CardItem[] cards = info as CardItem[];
            BackpackItem item = ModuleBase<ItemModule>.Instance.FindItemByUID(preservedEquipmentUID);
            // An empty card array does nothing; any other case equips the
            // item onto cards[0].
            if(cards.Length == 0)
            {
                // disarm
            }
            else
                ModuleBase<CardModule>.Instance.CommandEquip(cards[0], item, null);

            // Cleared whether or not the equip command was sent, so a later card result cannot
            // equip the same item again.
            preservedEquipmentUID = 0;
        }
    }

    private IEnumerator UpdateSelectorViewPosition(float scrollBarPosition)
    {
        // Waits 0.3 seconds of scaled time before moving the scroll view. Moving it at once would
        // come before the refreshed list is laid out.
        yield return new WaitForSeconds(.3f);
        ItemSelectorView.MoveToPosition(new Vector3(0f, scrollBarPosition), false);
    }

    protected override void OnHide()
    {
        // Teardown mirrors OnShow: selection is cleared, the list-update handler is removed, and
        // the sort choice is stored for this mode.
        ItemSelectorView.CleanSelection();
        ModuleBase<ItemModule>.Instance.OnItemListUpdated -= ItemListHandler;
        // The selected list index is cast back to ItemSortType; this is the inverse of the cast in
        // OnShow.
        ModuleBase<ItemModule>.Instance.SetPanelSortType(currentMode, (ItemModule.ItemSortType)SortSelector.TypeListView.SelectedIndex);
        // Only COMMON and SELL views clear the module's new-item list.
        if(currentMode == ItemPanelMode.COMMON || currentMode == ItemPanelMode.SELL)
            ModuleBase<ItemModule>.Instance.ClearNewItemList();
        // Saves lock changes made through LockClickHandler while the panel was open.
        ModuleBase<ItemModule>.Instance.SaveItemLockData();
    }

    protected override void OnHideLater()
    {
        // The data provider is released only here, after the hide, so the list does not go empty
        // while the panel is still hiding.
        ItemSelectorView.DataProvider = null;
    }

    /// <summary>
    /// Virtual so a subclass can add work, such as recomputing sell totals, after the list is
    /// replaced.
    /// </summary>
    protected virtual void ItemListHandler(List<BackpackItem> list)
    {
        ItemSelectorView.DataProvider = list;
        ItemSelectorView.Invalidate(true);
        ItemSelectorView.Refresh(true);
        UpdatePlayerItemsText();
        // Selection is cleared after the refresh, because selected items may no longer be in the
        // new list.
        ItemSelectorView.CleanSelection();
    }

    protected void UpdatePlayerItemsText()
    {
        // Skipped when the label is not assigned or the module has no item list yet. The text
        // shows the current item count against MaxItemNum.
        if(PlayerItemsText != null && ModuleBase<ItemModule>.Instance.ItemList != null)
        {
            int itemCount = ModuleBase<ItemModule>.Instance.ItemList.Count;
            int itemMax = ModuleBase<ItemModule>.Instance.MaxItemNum;
            PlayerItemsText.Text = ConstDataUtil.GetUIText(519, itemCount, itemMax);
        }
    }

    void OnConfirmButton(GameObject go)
    {
        switch (currentMode)
        {
            case ItemPanelMode.COMMON:
                break;
            case ItemPanelMode.ENHANCE_MATERIAL_CHOICE:
                // The scroll Y is stored before leaving so that the next OnShow can restore it
                // through the coroutine.
                Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.ItemList, ItemSelectorView.ScrollView.panel.cachedTransform.localPosition.y);
                // The selected items go back to the previous page as an object array;
                // ENHANCE_MATERIAL_CHOICE and the three cases below do the same thing.
                Singleton<UIManager>.Instance.OpenPrevPage((object[])ItemSelectorView.SelectedList.ToArray());
                break;
            case ItemPanelMode.EQUIPMENT_CHOICE:
            case ItemPanelMode.ENHANCE_BASE_CHOICE:
            case ItemPanelMode.GUILD_PET_FEED:
                Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.ItemList, ItemSelectorView.ScrollView.panel.cachedTransform.localPosition.y);
                Singleton<UIManager>.Instance.OpenPrevPage((object[])ItemSelectorView.SelectedList.ToArray());
                break;
            default:
                break;
        }
    }

    void ItemClickHandler(object data)
    {
        switch (currentMode)
        {
            case ItemPanelMode.EQUIPMENT_CHOICE:
                // A null click in EQUIPMENT_CHOICE opens nothing.
                if (data == null)
                {
                    break;
                }
                EqCheckData eqcheckdata = new EqCheckData();
                // Falls back to sort index 0 when no sort selector is assigned.
                eqcheckdata.m_nItemSortType = (SortSelector != null) ? SortSelector.SelectedIndex : 0;
                eqcheckdata.m_eItemType = RefClickItemType;
                // The "from" item is a fresh one-count item built from RefClickEqID, not a
                // backpack item; the clicked item is the "to" side.
                eqcheckdata.m_ItemFrom = BackpackItem.CreateNewItem(RefClickEqID, 1);
                eqcheckdata.m_ItemTo = data as BackpackItem;
                Singleton<UIManager>.Instance.Popup(UIName.EquipmentCheck, eqcheckdata);
                break;
            case ItemPanelMode.ENHANCE_BASE_CHOICE:
                // Direct cast: data must be a BackpackItem or null, or it throws. The single item
                // goes back to the previous page as a one-element array.
                BackpackItem[] item = new BackpackItem[1];
                item[0] = (BackpackItem)data;
                Singleton<UIManager>.Instance.OpenPrevPage(item);
                break;
            case ItemPanelMode.COMMON:
                OnItemDetailInfoClick(data);
                break;
            default:
                break;
        }
    }

    void MultiSelectClickHandler(object data)
    {
    }

    /// <summary>
    /// Non-BackpackItem or null data is ignored; equipment opens the equipment view and anything
    /// else opens the item view.
    /// </summary>
    void OnItemDetailInfoClick(object data)
    {
        BackpackItem item = data as BackpackItem;
        if(item != null)
        {
            Singleton<UIManager>.Instance.Popup(item.IsEquipment() ? UIName.EquipmentViewCommon : UIName.ItemViewCommon, item);
        }
    }

    protected List<BackpackItem> ConvertToItemList(List<long> source)
    {
        // Returns null, not an empty list, for empty input. For UIDs [10, 20] where only 10 is
        // found, it returns a one-item list.
        if(source.Count == 0)
            return null;

        List<BackpackItem> list = new List<BackpackItem>(source.Count);
        foreach(long uid in source)
        {
            BackpackItem item = ItemSelectorView.FindBackpackItemByUID(uid);
            if(item != null)
                list.Add(item);
        }
        return list;
    }

    public void LockClickHandler(BackpackItem data)
    {
        if(data == null)
            return;

        // Toggles the lock state through ItemModule; the change is saved to storage by
        // SaveItemLockData in OnHide.
        ModuleBase<ItemModule>.Instance.UpdateItemLock(data.UniqueID, !data.IsLock);
    }
}
