/*
 * Confirmation dialog for selling a list of cards. OnShow takes a List<CardItem> and shows its
 * summed price and chip totals. It also turns off long-press player info on each card and shifts
 * widgets according to iPanelIdentify. OnShowLater then loads the same list into CardItems.
 * Confirm first asks DNMTools for cards that need a warning; if there are any, the warning popup's
 * confirm callback leads to DoSoldOut, otherwise selling happens at once.
 */
using DivinaMProtocol;
using UnityEngine;
using System.Collections.Generic;

public class CardSellConfirmController : UIViewContainer {

    /// <summary>
    /// Base background height; layouts 1 to 3 grow it by 60 to 460.
    /// </summary>
    private const int backgroundHight = 400;
    public UIItemList CardItems;
    public UIButton confirmSoldButton;
    public UIButton cancelSoldButton;
    public UILabel labelTotalSellPrice;
    public GameObject groupObject;

    private List<CardItem> dataList;
    public GameObject objInfoMoney;//显示出售卡片zeny数值的gameObj
    public GameObject objInfoChip;//显示出售卡片chip数值的gameObj
    public UISprite spriteBackground;//背景图片
    public UILabel labelChip;

    /// <summary>
    /// Chooses the layout in OnShow. Layouts 0 and 4 shift the money info left, and 1 to 3 drop the
    /// buttons to y -160 and enlarge the background; other values leave the layout as authored.
    /// </summary>
    [SerializeField]
    public int iPanelIdentify;


    #region implemented abstract members of UIView

    public override string Title
    {
        get { return string.Empty; }
    }

    protected override void OnShowLater()
    {
        // Empty only if no list has reached OnShow yet; a null info keeps the previous list.
        if (dataList == null) 
        {
            return;
        }
		CardItems.Clean ();
        CardItems.DataProvider = dataList;
        CardItems.Invalidate (true);
        CardItems.Refresh (true);
    }

    protected override void OnHide()
    {
        CardItems.DataProvider = null;
    }

    protected override void Awake()
    {
        base.Awake();
        // Rows cannot be dragged in this dialog.
        CardItems.IsDragable = false;
        UIEventListener.Get(confirmSoldButton.gameObject).onClick += OnConfirmSoldButton;
        UIEventListener.Get(cancelSoldButton.gameObject).onClick += OnCancelSoldButton;
    }

    protected override void OnShow(object info)
    {
        // A null info returns early and keeps the previous dataList and labels.
        if (info == null)
        {
            return;
        }
        dataList = info as List<CardItem>;
        labelTotalSellPrice.text = GetSelectionPrice(dataList).ToString();
        SetShowLongPressPlayerInfo(dataList);
        groupObject.SetActive(true);
        labelChip.text = GetSelectionChip(dataList).ToString();
        // Shared y for both buttons in layouts 1 to 3.
        float yMove = -160f;
        switch (iPanelIdentify)
        {
            case 0:
                Vector3 vTemp1 = objInfoMoney.transform.localPosition;
                objInfoMoney.transform.localPosition = new Vector3(-200f, vTemp1.y, vTemp1.z);
                break;
            case 1:
            case 2:
            case 3:
                Vector3 vTemp2 = confirmSoldButton.transform.localPosition;
                confirmSoldButton.transform.localPosition = new Vector3(vTemp2.x, yMove, vTemp2.z);
                vTemp2 = this.cancelSoldButton.gameObject.transform.localPosition;
                cancelSoldButton.transform.localPosition = new Vector3(vTemp2.x, yMove, vTemp2.z);
                SetBackgroundSize(backgroundHight + 60);
                break;
            case 4:
                Vector3 vTemp4 = objInfoMoney.transform.localPosition;
                // Layout 4 places the money info 20 units further left than layout 0, at x -220.
                objInfoMoney.transform.localPosition = new Vector3(-200f - 20, vTemp4.y, vTemp4.z);
                break;
        }
    }

    #endregion

    /// <summary>
    /// 设置背景大小
    /// </summary>
    /// <param name="height"></param>
    private void SetBackgroundSize(int height)
    {
        if (spriteBackground != null)
        {
            UIWidget widget = spriteBackground.GetComponent<UIWidget>();
            if (widget != null)
            {
                widget.height = height;
            }
        }
    }

    private void OnConfirmSoldButton(GameObject button)
    {
        //以下为检查优质卡片
        List<CardItem> listConfirmDatas = DNMTools.FindWarningCardOrItem(CardItems.DataProvider as List<CardItem>);
        // Any flagged card routes through the warning popup; OnSoldWarningFinished is its confirm
        // callback, so selling happens only after that confirmation.
        if (listConfirmDatas.Count > 0)
        {
            HighLevelCardOrItemWarningSubPanelController.Data warningData = new HighLevelCardOrItemWarningSubPanelController.Data
            {
                ResultListData = listConfirmDatas.ConvertAll<object>((x) => { return x; }),
                OnConfirmButtonClicked = OnSoldWarningFinished
            };
            Singleton<UIManager>.Instance.Popup(UIName.HighLevelCardOrItemWarning, warningData);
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
        // Sells the list currently bound to CardItems, so the provider must be read here, before
        // the next line clears it.
        ModuleBase<CardModule>.Instance.CommandSell(CardItems.DataProvider as List<CardItem>);
        CardItems.DataProvider = null;
        Singleton<UIManager>.Instance.Close(this);
    }

    private void OnCancelSoldButton(GameObject button)
    {
        // Cancel sends nothing and only unbinds the list before closing.
        CardItems.DataProvider = null;
        Singleton<UIManager>.Instance.Close(this);
    }

    /// <summary>
    /// 出售卡片价格
    /// </summary>
    /// <param name="dataList"></param>
    /// <returns></returns>
    private int GetSelectionPrice(List<CardItem> dataList)
    {
        // Example: prices 120 and 80 give 200; an empty list gives 0.
        int TotalPrice = 0;
        int iDataListCount = dataList.Count;
        for (int i = 0; i < iDataListCount; i++)
        {
            int iOneCardSellPrice = dataList[i].Price;
            TotalPrice += iOneCardSellPrice;
        }
        return TotalPrice;
    }

    /// <summary>
    /// 获得出售卡片chip值
    /// </summary>
    /// <param name="dataList"></param>
    /// <returns></returns>
    private int GetSelectionChip(List<CardItem> dataList)
    {
        int iTotalChip = 0;
        int iDataListCount = dataList.Count;
        for (int i = 0; i < iDataListCount; i++)
        {
            iTotalChip += dataList[i].SellOmniChip;
        }
        return iTotalChip;
    }

    /// <summary>
    /// 设置是否显示玩家信息
    /// </summary>
    /// <param name="dataList"></param>
    private void SetShowLongPressPlayerInfo(List<CardItem> dataList)
    {
        // Null entries are skipped, and the flag is set on the card objects themselves.
        foreach (CardItem cItem in dataList)
        {
            if(cItem != null)
            {
                cItem.LongPressToShowPlayerInfo = false;
            }
        }
    }
}
