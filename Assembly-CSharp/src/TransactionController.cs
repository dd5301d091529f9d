/*
 * Builds an exchange-shop screen from the TRANSACTION table, showing only the trades the territory
 * module reports and only those whose row type matches the selected tab. Awake hooks the module's
 * count-change events and the three tab buttons; each tab handler sets transactionType and calls
 * OnUpdateListView. OnUpdateListView picks the panel, builds rows through
 * GetDisplayTradeItemListEx, sorts them by end time, feeds the matching list and refreshes the
 * chip label. The detail handlers take a clicked row, pick one requirement or product slot and
 * pass it to PopOutDetailWindow, which chooses a popup by exchange type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Galnevia.Common;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Territory;

public class TransactionController : UIViewContainer
{
    public UIItemList listView;
    public UIItemList listGiftView;
    public GameObject objInfoChip;
    public UILabel labelChip;

    public UIButton activityButton;
    public UIButton periodButton;
    public UIButton giftButton;

    public GameObject oneRewardPanel;
    public GameObject multiRewardPanel;

    /// <summary>
    /// Shared by every rebuild: it selects the panel, the target list and the row filter, where it
    /// is compared as an int with the table's n_TYPE. It starts on ACTIVITY, so the first OnShow
    /// lists activity trades.
    /// </summary>
    TransactionCacheData.TransactionType transactionType = TransactionCacheData.TransactionType.ACTIVITY;
    
    public override string Title
    {
        get
        {
            return ConstDataUtil.GetUIText(918);    //兑换所
        }
    }

	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	protected override void Awake()
	{
        // A count change rebuilds the whole list for the current tab, and the object-carrying
        // variant drives the success popup in OnShowSuccessMessage.
        ModuleBase<TerritoryModule>.Instance.NotifyCountChangedEvent += OnUpdateListView;
        ModuleBase<TerritoryModule>.Instance.NotifyCountChangedEventWithObject += OnShowSuccessMessage;

        EventDelegate.Add(activityButton.onClick, ActivityButtonClickHandler);
        EventDelegate.Add(periodButton.onClick, PeriodButtonClickHandler);
        EventDelegate.Add(giftButton.onClick, GiftButtonClickHandler);

        ModuleBase<CardModule>.Instance.UpdateAllCardState();       //强制更新卡牌所有的状态相关（覆盖之前存在的旧的）
		base.Awake();
	}

    protected override void OnShow(object info)
    {
        // The info argument is ignored, and the view is rebuilt from the current transactionType.
        OnUpdateListView();
    }

    public void OnShowSuccessMessage(object data)
    {
        // A payload that is not a TransactionRes, including null, shows no popup.
        TransactionRes _data = data as TransactionRes;
        if (_data == null)
        {
            return;
        }

        Singleton<UIManager>.Instance.Popup(UIName.TransactionSuccess, _data, true, false, false);
    }

    public void OnUpdateListView()
    {
        // Gift rows use the multi-reward panel because they can carry up to three entries in
        // m_ProductItemList; the other tabs show the single product panel.
        if (transactionType == TransactionCacheData.TransactionType.GIFT)
        {
            NGUITools.SetActive(oneRewardPanel, false);
            NGUITools.SetActive(multiRewardPanel, true);
        }
        else
        {
            NGUITools.SetActive(oneRewardPanel, true);
            NGUITools.SetActive(multiRewardPanel, false);
        }

        List<TransactionCacheData> TradeItemList = GetDisplayTradeItemListEx();
        // The negated comparison sorts descending, so rows with end times 100 and 200 come out as
        // 200, then 100. The end time compared is the one GetDisplayTradeItemListEx takes from the
        // server entry. List.Sort is not stable, so rows with equal end times may appear in any
        // order.
        TradeItemList.Sort(delegate(TransactionCacheData x, TransactionCacheData y)
        {
            return -x.ExchangableEndTime.CompareTo(y.ExchangableEndTime);
        });
        SetListViewEx(TradeItemList);

        labelChip.text = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.OmniChip.ToString();
    }

    void SetListViewEx(List<TransactionCacheData> list)
    {
        // Only the list for the current tab receives the new data, and the other list keeps
        // whatever provider it had before. A list that is not assigned is skipped.
        if (transactionType == TransactionCacheData.TransactionType.GIFT)
        {
            if (listGiftView != null)
            {
                listGiftView.DataProvider = list;
                listGiftView.Invalidate(true);
                listGiftView.Refresh(true);
            }
        }
        else
        {
            if (listView != null)
            {
                listView.DataProvider = list;
                listView.Invalidate(true);
                listView.Refresh(true);
            }
        }
    }

    //filter
    List<TransactionCacheData> GetDisplayTradeItemListEx()
    {
        List<TransactionCacheData> listFilteredBackpackItem = new List<TransactionCacheData>();
        
        DataTable _DataTableTryTrade;
        _DataTableTryTrade = ConstDataReader.Instance.GetTable("TRANSACTION");
        // When the table cannot be loaded, this returns null instead of an empty list.
        if (_DataTableTryTrade == null)
        {
            Debug.Log("Load TRANSACTION Table Failed");
            return null;
        }

        // The server's list decides which trades appear; the table only supplies their details. A
        // null list gives an empty result.
        List<TransactionInfo> list_tiList = ModuleBase<TerritoryModule>.Instance.GetTransactableList();

        if (list_tiList != null)
        {
            foreach (TransactionInfo obj in list_tiList)
            {
                TransactionCacheData tgObj = new TransactionCacheData();

                TRANSACTION _Transaction = new TRANSACTION();
                // The server entry's m_iTransactionGroupID is used as the row key, and entries
                // with no matching row are dropped.
                _Transaction = _DataTableTryTrade.GetRow<TRANSACTION>((int)obj.m_iTransactionGroupID);  //交叉引用 TransactionInfo -> TransactionCacheData
                if (_Transaction == null)
                    continue;

                if (_Transaction.n_TYPE != (int)transactionType)
                    continue;

                tgObj.m_ID = _Transaction.n_ID;
                tgObj.m_GroupID = _Transaction.n_GROUP;

                tgObj.m_OpenType = (short)_Transaction.n_OPENTYPE;
                tgObj.m_Stage = _Transaction.n_STAGENAME;

                tgObj.ExchangableMaxTimes = (short)_Transaction.n_EXCHANGEMAX;
                tgObj.ExchangableStartTime = _Transaction.n_EXCHANGESTART;
                tgObj.ExchangableEndTime = _Transaction.n_EXCHANGEEND;
                tgObj.m_Type = (short)_Transaction.n_TYPE;

                // Each of the three product slots is kept only when its exchange type is above
                // zero, so empty slots leave no gap. For example, if slot 1 has type 0 and slot 2
                // has type 1, slot 2 ends up at index 0 of m_ProductItemList.
                TransactionCondition _pitem = new TransactionCondition();
                _pitem.m_ExchangeType = (short)_Transaction.n_EXCHANGETYPE;
                _pitem.m_ExchangeItem = _Transaction.n_EXCHANGE;
                _pitem.m_ExchangeNumber = _Transaction.n_EXCHANGENUMBER;
                if (_pitem.m_ExchangeType > 0)
                {
                    tgObj.m_ProductItemList.Add(_pitem);
                }

                TransactionCondition _pitem1 = new TransactionCondition();
                _pitem1.m_ExchangeType = (short)_Transaction.n_EXCHANGETYPE_2;
                _pitem1.m_ExchangeItem = _Transaction.n_EXCHANGE_2;
                _pitem1.m_ExchangeNumber = _Transaction.n_EXCHANGENUMBER_2;
                if (_pitem1.m_ExchangeType > 0)
                {
                    tgObj.m_ProductItemList.Add(_pitem1);
                }

                TransactionCondition _pitem2 = new TransactionCondition();
                _pitem2.m_ExchangeType = (short)_Transaction.n_EXCHANGETYPE_3;
                _pitem2.m_ExchangeItem = _Transaction.n_EXCHANGE_3;
                _pitem2.m_ExchangeNumber = _Transaction.n_EXCHANGENUMBER_3;
                if (_pitem2.m_ExchangeType > 0)
                {
                    tgObj.m_ProductItemList.Add(_pitem2);
                }

                // m_ProductItem is always filled from the first product slot, even when that
                // slot's type is 0. OnItemDetailInfoClickProduct reads it without a count check.
                tgObj.m_ProductItem.m_ExchangeType = (short)_Transaction.n_EXCHANGETYPE;
                tgObj.m_ProductItem.m_ExchangeItem = _Transaction.n_EXCHANGE;
                tgObj.m_ProductItem.m_ExchangeNumber = _Transaction.n_EXCHANGENUMBER;


                // The three requirement slots follow the same rule as the products: only types
                // above zero go into m_ListTransactions. The Need0, Need1 and Need2 handlers rely
                // on this order.
                TransactionCondition _ptem = new TransactionCondition();
                _ptem.m_ExchangeType = (short)_Transaction.n_NEEDTYPE1;
                _ptem.m_ExchangeItem = _Transaction.n_NEED1;
                _ptem.m_ExchangeNumber = _Transaction.n_NEEDNUMBER1;
                if (_ptem.m_ExchangeType > 0)
                {
                    tgObj.m_ListTransactions.Add(_ptem);
                }

                TransactionCondition _ptem2 = new TransactionCondition();
                _ptem2.m_ExchangeType = (short)_Transaction.n_NEEDTYPE2;
                _ptem2.m_ExchangeItem = _Transaction.n_NEED2;
                _ptem2.m_ExchangeNumber = _Transaction.n_NEEDNUMBER2;
                if (_ptem2.m_ExchangeType > 0)
                {
                    tgObj.m_ListTransactions.Add(_ptem2);
                }

                TransactionCondition _ptem3 = new TransactionCondition();
                _ptem3.m_ExchangeType = (short)_Transaction.n_NEEDTYPE3;
                _ptem3.m_ExchangeItem = _Transaction.n_NEED3;
                _ptem3.m_ExchangeNumber = _Transaction.n_NEEDNUMBER3;
                if (_ptem3.m_ExchangeType > 0)
                {
                    tgObj.m_ListTransactions.Add(_ptem3);
                }

                //Update from TransactionInfo to TransactionCacheData
                if (tgObj.ExchangableMaxTimes != -1 && obj.m_iExchangedTimes != -1)
                {
                    if (obj.m_iExchangedTimes != 0)
                    {
                        tgObj.ExchangableMaxTimes = (short)(tgObj.ExchangableMaxTimes - obj.m_iExchangedTimes);
                    }
                    else
                    {
                        tgObj.ExchangableMaxTimes = (short)(tgObj.ExchangableMaxTimes - obj.m_iExchangedTimes);   // 最大值 - obj->已经兑换过的, 得到 - 剩余能兑换的次数,这里就是 TransactionCacheData 内实际需要的兑换次数
                    }
                }

                // The server end time replaces the table's n_EXCHANGEEND from above, and this is
                // the value the sort in OnUpdateListView uses.
                tgObj.ExchangableEndTime = obj.m_iEndTime;

                listFilteredBackpackItem.Add(tgObj);
            }
        }

        return listFilteredBackpackItem;
    }

    /// <summary>
    /// Only exchange types 1, 6 and 7 open a popup; any other type, including the 0 an empty
    /// m_ProductItem can hold, does nothing.
    /// </summary>
    void PopOutDetailWindow(TransactionCondition conditionObj)
    {
        if (conditionObj == null)
            return;

        //1 - Equipment ||  6 - Card || 7 - Swatch
        if (conditionObj.m_ExchangeType == 1)
        {
            ItemInfo data = new ItemInfo();
            // The item id goes through FullToHalf before the ITEM_DATA lookup, and the stack is
            // truncated to short. The built item then opens the equipment or props detail,
            // depending on IsEquipment.
            data.m_iItemID = ConstDataUtil.FullToHalf(conditionObj.m_ExchangeItem);
            data.m_iStack = (short)conditionObj.m_ExchangeNumber;
            ITEM_DATA m_ItemData = ConstDataUtil.GetRowData<ITEM_DATA>(ConstDataTables.ITEM_DATA, data.m_iItemID);
            BackpackItem item = new BackpackItem(data, m_ItemData);
            if (item != null)
            {
                Singleton<UIManager>.Instance.Popup(item.IsEquipment() ? UIName.EquipDetail : UIName.PropsDetail, item);
            }
        }
        else if (conditionObj.m_ExchangeType == 6)	//TransactionInfo.CardType.CARD
        {
            DivinaMProtocol.Common.CardInfo data = new DivinaMProtocol.Common.CardInfo();
            // Unlike types 1 and 7, the card id is used unconverted both for the CardInfo and for
            // the CARD_DATA row.
            data.m_iCardID = conditionObj.m_ExchangeItem;

            CARD_DATA m_ItemData = ConstDataUtil.GetRowData<CARD_DATA>(conditionObj.m_ExchangeItem);	// TransactionInfo.CardType.CARD
            CardItem item = new CardItem(data, m_ItemData);
            Singleton<UIManager>.Instance.Popup(UIName.SimpleCardDetail, item);
        }
        else if (conditionObj.m_ExchangeType == 7)	//TransactionInfo.CardType.SWATCH
        {
            // The illustration row is looked up by the converted id. The popup shows the card
            // named by the row's n_EXCHANGE_ID, built as a player card, and a missing row or a
            // failed CardItem creation shows nothing.
            IIIUSTRATIONS _IIIUSTRATIONS = ConstDataUtil.GetRowData<IIIUSTRATIONS>(ConstDataTables.IIIUSTRATIONS, ConstDataUtil.FullToHalf(conditionObj.m_ExchangeItem));
            if (_IIIUSTRATIONS != null)
            {
                DivinaMProtocol.Common.CardInfo _bInfo = new DivinaMProtocol.Common.CardInfo();
                _bInfo.m_iCardID = ConstDataUtil.FullToHalf(_IIIUSTRATIONS.n_EXCHANGE_ID);
                CardItem bItem = CardItem.CreateCardItem(_bInfo, BaseCard.eCardType.PLAYERCARD);
                if (bItem != null)
                {
                    Singleton<UIManager>.Instance.Popup(UIName.MyFragmentDetail, bItem);
                }
            }
        }
    }

    /// <summary>
    /// The count check keeps the index in range, so a row with fewer than one requirement returns
    /// without a popup.
    /// </summary>
    void OnItemDetailInfoClickNeed0(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if ((_TransactionCacheData == null) || (_TransactionCacheData.m_ListTransactions.Count < 1))
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ListTransactions[0]);
    }

    /// <summary>
    /// Index 1 is the second non-empty requirement slot, not necessarily table slot NEED2.
    /// </summary>
    void OnItemDetailInfoClickNeed1(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if ((_TransactionCacheData == null) || (_TransactionCacheData.m_ListTransactions.Count < 2))
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ListTransactions[1]);
    }

    /// <summary>
    /// A row needs all three requirement slots filled before index 2 exists.
    /// </summary>
    void OnItemDetailInfoClickNeed2(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if ((_TransactionCacheData == null) || (_TransactionCacheData.m_ListTransactions.Count < 3))
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ListTransactions[2]);
    }

    /// <summary>
    /// The only null check is on the row itself, because m_ProductItem is always set during list
    /// building.
    /// </summary>
    void OnItemDetailInfoClickProduct(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if (_TransactionCacheData == null)
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ProductItem);
    }

    /// <summary>
    /// Each tab handler only switches the filter and rebuilds. Each rebuild creates fresh data, and
    /// nothing from the previous tab is kept.
    /// </summary>
    void ActivityButtonClickHandler()
    {
        transactionType = TransactionCacheData.TransactionType.ACTIVITY;
        OnUpdateListView();
    }

    void PeriodButtonClickHandler()
    {
        transactionType = TransactionCacheData.TransactionType.PERIOD;
        OnUpdateListView();
    }

    void GiftButtonClickHandler()
    {
        transactionType = TransactionCacheData.TransactionType.GIFT;
        OnUpdateListView();
    }

    /// <summary>
    /// This does the same as OnItemDetailInfoClickNeed0, opening the first non-empty requirement
    /// slot.
    /// </summary>
    void OnItemDetailInfoClickNeed(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if ((_TransactionCacheData == null) || (_TransactionCacheData.m_ListTransactions.Count < 1))
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ListTransactions[0]);
    }

    /// <summary>
    /// These index into m_ProductItemList, which holds only product slots with a type above zero,
    /// so index 0 is the first filled slot.
    /// </summary>
    void OnItemDetailInfoClickProduct0(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if ((_TransactionCacheData == null) || (_TransactionCacheData.m_ProductItemList.Count < 1))
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ProductItemList[0]);
    }

    /// <summary>
    /// This returns unless at least two product slots were filled.
    /// </summary>
    void OnItemDetailInfoClickProduct1(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if ((_TransactionCacheData == null) || (_TransactionCacheData.m_ProductItemList.Count < 2))
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ProductItemList[1]);
    }

    /// <summary>
    /// This opens a popup only when all three product slots were filled.
    /// </summary>
    void OnItemDetailInfoClickProduct2(object data)
    {
        TransactionCacheData _TransactionCacheData = data as TransactionCacheData;
        if ((_TransactionCacheData == null) || (_TransactionCacheData.m_ProductItemList.Count < 3))
            return;

        PopOutDetailWindow(_TransactionCacheData.m_ProductItemList[2]);
    }
}
