/*
 * Shows a sell-confirmation popup for a list of BackpackItem entries, with total coin and chip
 * prices. OnShow stores the list and moves some widgets based on iPanelIdentify. OnShowLater
 * builds display copies and fills the price labels. Confirm first runs a high-level warning check
 * on the displayed items; the sale itself happens in DoSoldOut, either directly or after the
 * warning popup is confirmed. Both confirm and cancel release the data provider and close the
 * view.
 */
#pragma warning disable 0649
using System.Collections.Generic;
using UnityEngine;

using DivinaMProtocol;
using DivinaMProtocol.Common;

public class ItemSoldConfirmController : UIViewContainer
{
    public ItemSelector ItemSoldView;
    public UIButton confirmSoldButton;
    public UIButton cancelSoldButton;
    public UILabel labelTotalSellPrice;
    public GameObject groupObject;
    private List<BackpackItem> sellDataList;

    public GameObject objInfoMoney;

    public GameObject objInfoChip;

    public UISprite spriteBackground;

    public UILabel labelChip;

    [SerializeField]
    public int iPanelIdentify = 0;

    private const int backgroundHight = 450;

    protected override void OnShowLater()
    {
        int total = 0;
        int chip = 0;
        var newData = new List<BackpackItem>();
        // Null entries are skipped. Each remaining entry becomes a new BackpackItem with only its
        // UID, item ID and data, and its stack set to SellStack, so the view shows the count being
        // sold.
        foreach (var data in sellDataList)
        {
            if (data == null)
                continue;
            var item = new BackpackItem(new ItemInfo { m_iUniqueID = data.UniqueID, m_iItemID = data.ItemID }, data.Data);
            item.UpdateStackNum(data.SellStack);
            newData.Add(item);
            // Totals multiply unit values by SellStack: entries with Price 100 × 3 and Price 50 ×
            // 2 give a total of 400.
            total += (data.Price * data.SellStack);
            chip += (data.SellOmniChip * data.SellStack);
        }

        labelTotalSellPrice.text = total.ToString();
        labelChip.text = chip.ToString();

        // The view is cleaned before the new data is set, so no items from a previous popup
        // remain. Dragging is turned off for this fixed list.
        ItemSoldView.Clean();
        ItemSoldView.DataProvider = newData;
        ItemSoldView.AllowMultiSelect = false;
        ItemSoldView.UseSelectEffect = false;
        ItemSoldView.IsDragable = false;
        ItemSoldView.Invalidate(true);
        ItemSoldView.Refresh(true);

        groupObject.SetActive(true);
    }

    protected override void OnHide()
    {
        ItemSoldView.DataProvider = null;
    }

    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(confirmSoldButton.gameObject).onClick += OnConfirmSoldButton;
        UIEventListener.Get(cancelSoldButton.gameObject).onClick += OnCancelSoldButton;
    }

    protected override void OnShow(object info)
    {
        // Null info, or info that is not a List<BackpackItem>, returns before the labels are
        // cleared or the layout is changed.
        if (info == null)
            return;
        sellDataList = info as List<BackpackItem>;
        if (sellDataList == null)
            return;

        // The labels are blanked here and filled in OnShowLater once the totals are computed.
        labelTotalSellPrice.text = string.Empty;
        labelChip.text = string.Empty;

        //Y軸位置 調整內容窗口向下位置的用的
        //小組件窗口調整用的，
        const float Posy = -105f;

        switch (iPanelIdentify)
        {
            case 0:
                //調整剩餘金錢寬度位置
                //自由道具出售窗口自己做的調整
                Vector3 vec3 = objInfoMoney.transform.localPosition;
                objInfoMoney.transform.localPosition = new Vector3(-195f, vec3.y, vec3.z);

                break;
            case 1:
            case 2:
                //服飾商店用的
                Vector3 vclothing = confirmSoldButton.transform.localPosition;
                // Only Y changes, to Posy; X and Z keep their current values.
                confirmSoldButton.transform.localPosition = new Vector3(vclothing.x, Posy, vclothing.z);

                vclothing = cancelSoldButton.gameObject.transform.localPosition;
                cancelSoldButton.transform.localPosition = new Vector3(vclothing.x, Posy, vclothing.z);

                //調整背景高度
                SetBackgroundSize(510);

                break;
            case 3:
            case 4:
                //一般道具用來重新調整剩餘金錢位置
                //調整剩餘金錢寬度位置
                //自由道具出售窗口自己做的調整
                Vector3 vfree = objInfoMoney.transform.localPosition;
                objInfoMoney.transform.localPosition = new Vector3(-150f, vfree.y, vfree.z);

                break;

        }
    }

    private void OnConfirmSoldButton(GameObject button)
    {
        // The warning check runs on the display copies from OnShowLater, not on sellDataList.
        var warningList = DNMTools.FindWarningCardOrItem<BackpackItem>(ItemSoldView.DataProvider as List<BackpackItem>);
        if (warningList.Count > 0)
        {
            var parameter = new HighLevelCardOrItemWarningSubPanelController.Data
            {
                ResultListData = warningList.ConvertAll(x => (object)(BackpackItem)x),
                OnConfirmButtonClicked = OnSoldWarningFinished,
                ReplaceDescription = ConstDataUtil.GetUIText(833),
            };
            Singleton<UIManager>.Instance.Popup(UIName.HighLevelCardOrItemWarning, parameter);
        }
        else
        {
            DoSoldOut();
        }
    }

    private void OnSoldWarningFinished(UIView view)
    {
        DoSoldOut();
    }

    private void DoSoldOut()
    {
        // Sells the original list received in OnShow, with its SellStack counts, rather than the
        // display copies.
        ModuleBase<ItemModule>.Instance.SellListItem(sellDataList);
        ItemSoldView.DataProvider = null;
        Singleton<UIManager>.Instance.Close(this, false);
    }

    private void OnCancelSoldButton(GameObject button)
    {
        ItemSoldView.DataProvider = null;
        Singleton<UIManager>.Instance.Close(this, false);
    }

    private void SetBackgroundSize(int height)
    {
        // Both the sprite and its UIWidget are checked, so a missing background makes this do
        // nothing.
        if (spriteBackground != null)
        {
            UIWidget widget = spriteBackground.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.height = height;
            }
        }
    }

    public override string Title
    {
        get
        {
            return string.Empty;
        }
    }
}
