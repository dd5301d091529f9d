/*
 * A sell screen built on ItemPanelController: items are multi-selected, running coin and chip
 * totals update, and a confirmation popup is chosen by how many items are picked. OnShow replaces
 * the base setup entirely, always using multi-select with the limit from GetIVariable(112).
 * OnHideLater and OnReset are emptied, so the base clean-up of the selector's data and items does
 * not run. The inherited OnHide still removes the list-update handler and saves the sort choice.
 * This class's own MultiSelectClickHandler recomputes the totals after show, clear and list
 * updates.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemSoldController : ItemPanelController 
{
    public UIButton settleAccountButton;
    public UIButton clearButton;
    public UILabel sellPriceLabel;

    public UIView confirmSoldViewOneItem;
    /// <summary>
    /// The five confirmation views are hidden in Awake and shown only when chosen in
    /// OnSettleAccountButton.
    /// </summary>
    public UIView confirmSoldViewTwoItems;
    public UIView confirmSoldViewThreeItems;
    public UIView confirmSoldViewTwoLines;
    public UIView confirmSoldView;

    public GameObject objInfoMoney;
    public GameObject objInfoChip;
    public UILabel labelChip;
    
    public override string Title{ get { return ConstDataUtil.GetUIText(795); } }

    protected override void OnHideLater()
    {}

    protected override void OnReset()
    {}

    protected override void Awake()
    {
        // base.Awake runs first so the selector and confirm handlers are registered before the
        // sell buttons are wired and repositioned.
        base.Awake();
        UIEventListener.Get(settleAccountButton.gameObject).onClick += OnSettleAccountButton;
        UIEventListener.Get(clearButton.gameObject).onClick += OnClearButton;

        confirmSoldViewOneItem.gameObject.SetActive(false);
        confirmSoldViewTwoItems.gameObject.SetActive(false);
        confirmSoldViewThreeItems.gameObject.SetActive(false);
        confirmSoldViewTwoLines.gameObject.SetActive(false);
        confirmSoldView.gameObject.SetActive(false);

        // set default placement of buttons for items panel mode
        Vector3 pos = objInfoMoney.transform.localPosition;
        // These positions are local ones, like the confirm popup, which
        // moves local positions.
        objInfoMoney.transform.localPosition = new Vector3(-297f, pos.y, pos.z);
        pos = settleAccountButton.transform.localPosition;
        settleAccountButton.transform.localPosition = new Vector3(180f, pos.y, pos.z);
        pos = clearButton.transform.localPosition;
        clearButton.transform.localPosition = new Vector3(350, pos.y, pos.z);
    }

    protected override void OnShow(object info)
    {
        ItemPanelShower shower = info as ItemPanelShower;
        // Anything other than an ItemPanelShower leaves the panel unconfigured and unsubscribed.
        if(shower == null)
            return;

        this.currentMode = shower.panelMode; // base.OnShow(info) is not called
        // Subscribes the overridden handler, so list updates also refresh the totals; the
        // inherited OnHide removes it again.
        ModuleBase<ItemModule>.Instance.OnItemListUpdated += this.ItemListHandler;

        ItemSelectorView.DataProvider = shower.listItem;
        ItemSelectorView.PanelMode = this.currentMode;
        ItemSelectorView.MaxSelectedNum = ConstDataUtil.GetIVariable(112);
        ItemSelectorView.CleanSelection();
        ItemSelectorView.AllowMultiSelect = true;
        ItemSelectorView.UseSelectEffect = true;
        NGUITools.SetActive(confirmButton.gameObject, false);
        if (shower.listFilter != null)
        {
            FilterSelector.DataProvider = shower.listFilter;
        }
        else
        {
            FilterSelector.DataProvider = ModuleBase<ItemModule>.Instance.ListFilterItem(4095, true);
        }
        ItemSelectorView.ExcludeList = ConvertToItemList(shower.ExcludeList);
        foreach(long uid in shower.SelectedList)
            ItemSelectorView.Select(ItemSelectorView.FindBackpackItemByUID(uid));

        UpdatePlayerItemsText();
        // Totals are computed after earlier selections are restored, so they start from those
        // items rather than from zero.
        MultiSelectClickHandler(null);

        ItemSelectorView.Invalidate(true);
        ItemSelectorView.Refresh(true);

        SortSelector.TypeListView.SelectedIndex = (int)shower.sortType;
    }

    void OnSettleAccountButton(GameObject button)
    {
        if(confirmSoldView == null)
            return;
        // An empty selection opens no popup.
        if(ItemSelectorView.SelectedList.Count <= 0)
            return;

        UIView view = null;
        // The layout is chosen by item count: 1, 2 and 3 each have their own view, 4 to 6 share
        // the two-line view, and 7 or more use confirmSoldView. For example, 5 selected items open
        // confirmSoldViewTwoLines.
        switch(ItemSelectorView.SelectedList.Count)
        {
            case 1:
                view = confirmSoldViewOneItem;
                break;
            case 2:
                view = confirmSoldViewTwoItems;
                break;
            case 3:
                view = confirmSoldViewThreeItems;
                break;
            case 4:
            case 5:
            case 6:
                view = confirmSoldViewTwoLines;
                break;
            default:
                view = confirmSoldView;
                break;
        }

        // The chosen view is activated before Popup, because all of them were deactivated in
        // Awake.
        view.gameObject.SetActive(true);
        Singleton<UIManager>.Instance.Popup(view, ItemSelectorView.SelectedList);
    }

    void OnClearButton(GameObject button)
    {
        ItemSelectorView.CleanSelection();
        MultiSelectClickHandler(null);
    }

    protected override void ItemListHandler(List<BackpackItem> list)
    {
        base.ItemListHandler(list);
        // The base handler clears the selection, so this call resets the totals to zero.
        MultiSelectClickHandler(null);
    }

    /// <summary>
    /// This method is declared here, not overridden, because the base version is private; the calls
    /// in this class all reach this one.
    /// </summary>
    void MultiSelectClickHandler(object data)
    {
        int price = 0;
        int chip = 0;
        foreach(BackpackItem item in ItemSelectorView.SelectedList)
        {
            // Each item adds unit price times SellStack: Price 20 × 3 plus Price 5 × 4 gives 80.
            price += item.Price * item.SellStack;
            chip += item.SellOmniChip * item.SellStack;
        }
        sellPriceLabel.text = price.ToString();
        labelChip.text = chip.ToString();
    }
}
