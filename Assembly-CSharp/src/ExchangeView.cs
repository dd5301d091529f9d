/*
 * Renders one exchange offer in a list, shows a popup of what an exchange returned, and provides a
 * list selector that copies its source unchanged. TransactionItemRenderer.Redraw first clears
 * every slot. It then fills up to three cost slots and one product slot from a
 * TransactionCacheData, greys out any cost the player does not fully hold and picks the idle,
 * unprotected cards to hand in. The IsItemChangeable flag and the CardList built during that
 * redraw are what the exchange button checks and sends. TransactionSuccess looks up the
 * TRANSACTION row for a TransactionRes, fills the single or three-slot layout and plays an effect.
 */
using UnityEngine;
using System;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Territory;
using Galnevia.Common;
using System.Collections.Generic;

/// <summary>
/// Renders one exchange entry with three cost slots and one product slot. Slot i of every public
/// array belongs to cost i, and the *Product fields belong to the product. ResetIcon and Redraw
/// index 0, 1 and 2 directly, so each array must hold at least three elements.
/// </summary>
public class TransactionItemRenderer : AbstractItemRenderer
{
    // 白：可兑换 黄：已经拥有 灰：交换条件不满足
    public Color itemNormalColor = new Color(1.0f, 1.0f, 1.0f);                // 物品正常状态颜色
    public Color iconNormalColor = new Color(0.5f, 0.5f, 0.5f);                // 图标正常状态颜色
    public Color iconDisableColor = new Color(0.25f, 0.25f, 0.25f);            // 图标禁用状态颜色
    /// <summary>
    /// disableColor and finishColor have no initializer, so they keep the default Color unless
    /// values are set on the component.
    /// </summary>
    public Color disableColor;                                                 // 文字灰色
    public Color finishColor;                                                  // 文字黄色

    public DNMIcon[] ItemReward;                                               // 物品交换物品图标组
    public UISprite[] SpriteNormalReward;                                      // 通用交换物品图标组
    public UISprite[] SpriteBackGroundReward;                                  // 通用图标背景组
    public UISprite[] SpriteFragment;                                          // 碎片标志
    public UILabel[] LabelCondition;                                           // 拥有数量（1/5）//交换数量（X5） 
    public UISprite[] SpriteCardBackGround;                                    // 卡片背景组
    public UISprite[] SpriteIconRank;                                          // 图标等级

    public DNMIcon ItemRewardProduct;                                          // 物品交换物品图标（产品）
    public UISprite SpriteNormalRewardProduct;                                 // 通用交换物品图标（产品）
    public UISprite SpriteBackGroundRewardProduct;                             // 通用图标背景（产品）
    public UISprite SpriteFragmentProduct;                                     // 碎片标志（产品）
    public UILabel LabelConditionProduct;                                      // 产品数量（X1）
    public UISprite SpriteCardBackGroundProduct;                               // 卡片背景（产品）
    public UISprite SpriteIconRankProduct;                                     // 图标等级（产品）
    
    public UIButton ExchangeButton;                                            // 交换按钮
    public UILabel TradeNameLabel;                                             // 交易所名称
    public UILabel EndTimeLabel;                                               // 交易时间限制
    public UILabel ExchangeTimes;                                              // 交易次数限制

    /// <summary>
    /// Redraw sets this to true before the cost slots are drawn, and SetTransactionItem sets it to
    /// false for any cost slot that is not fully met. The product slot never changes it. The
    /// button's enabled state and the click handler both read it.
    /// </summary>
    private bool IsItemChangeable=true;                                              // 当前礼包是否可以兑换
    /// <summary>
    /// Unique IDs of the cards to hand in for card-type costs. ResetIcon empties the list and
    /// GetRewardConditionStringEx appends to it. After a redraw it holds the cards picked for every
    /// card slot of this offer, and the click handler sends it with the request.
    /// </summary>
    List<long> CardList=new List<long>();
    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake, which runs once per component, so repeated redraws do not add more
        // handlers.
        EventDelegate.Add(ExchangeButton.onClick, delegate { ExchangeBtnClickHandler();});
    }

    protected override void Initialize()
    {
        this.Invalidate(false);
    }

    /// <summary>
    /// 绘制界面
    /// </summary>
    protected override void Redraw()
    {
        // 转换数据
        TransactionCacheData data = this.data as TransactionCacheData;
        // Data of any other type leaves the previous icons in place, because ResetIcon has not run
        // yet.
        if (data == null)  {return; }
        // Runs before the early returns below so that a reused renderer never shows the icons,
        // tints or chosen cards of the previous offer. An offer rejected below is left with every
        // slot hidden.
        ResetIcon();
        // 当交易所为不可交易状态的时候，此时不需要展示这个exchange
        if (data.ExchangableMaxTimes == 0) { return; }
        
        // 序列数量不能大于3
        if (data.m_ListTransactions.Count > 3 || data.m_ListTransactions.Count <= 0) { return; }
        // The flag is reset only after both guards pass, and each cost slot can then only lower
        // it.
        IsItemChangeable=true;

        // 消耗
        if (data.m_ListTransactions.Count >= 1 && data.m_ListTransactions[0] != null)
        {
            // Cost slots are filled in index order, and for card costs each call appends its cards
            // to CardList after those of the earlier slots. A null entry leaves its slot hidden as
            // ResetIcon left it.
            this.SetTransactionItem(0, (ExchangeType)(byte)data.m_ListTransactions[0].m_ExchangeType, data.m_ListTransactions[0].m_ExchangeItem, data.m_ListTransactions[0].m_ExchangeNumber);
        }
        if (data.m_ListTransactions.Count >= 2 && data.m_ListTransactions[1] != null)
        {
            this.SetTransactionItem(1, (ExchangeType)(byte)data.m_ListTransactions[1].m_ExchangeType, data.m_ListTransactions[1].m_ExchangeItem, data.m_ListTransactions[1].m_ExchangeNumber);
        }
        if (data.m_ListTransactions.Count >= 3 && data.m_ListTransactions[2] != null)
        {
            this.SetTransactionItem(2, (ExchangeType)(byte)data.m_ListTransactions[2].m_ExchangeType, data.m_ListTransactions[2].m_ExchangeItem, data.m_ListTransactions[2].m_ExchangeNumber);
        }
        // 产品
        this.SetProductItem((ExchangeType)(byte)data.m_ProductItem.m_ExchangeType, data.m_ProductItem.m_ExchangeItem, data.m_ProductItem.m_ExchangeNumber);
        //Group Name
        DataTable dtname = ConstDataReader.Instance.GetTable("TRANSACTION_NAME");
        // The name row is keyed by the same transaction ID as the offer. A missing row blanks the
        // label.
        TRANSACTION_NAME group=dtname.GetRow<TRANSACTION_NAME>(data.m_ID);
        if (group!=null && TradeNameLabel!=null)
        {
            TradeNameLabel.text=group.s_GROUP;
        }else
        {
            TradeNameLabel.text=string.Empty;
        }
        //Set ExchangableTimes
        string Text=ConstDataUtil.GetUIText(915);
        // A value of -1 blanks the limit label. Any other value replaces $V1 in UI text 915, so 5
        // puts 5 in place of $V1. A value of 0 never reaches this line, because Redraw returned
        // earlier.
        if (data.ExchangableMaxTimes!=-1)
        {
            ExchangeTimes.text=Text.Replace("$V1",data.ExchangableMaxTimes.ToString());    
        }else
        {
            ExchangeTimes.text=string.Empty;
        }
        // A zero or negative end time blanks the label. Otherwise month and day are written
        // without padding and hour and minute with two digits. For 9:05 on the 3rd, $V2 becomes 3,
        // $V3 becomes 09 and $V4 becomes 05.
        if (data.ExchangableEndTime > 0)
        {
            System.DateTime dateTime = ServerTime.UnixTimeStampToDateTime(data.ExchangableEndTime);
            string EndTimeText=ConstDataUtil.GetUIText(916);
            EndTimeLabel.text=EndTimeText.Replace("$V1",dateTime.Month.ToString())
                                    .Replace("$V2",dateTime.Day.ToString())
                                    .Replace("$V3",dateTime.Hour.ToString("00"))
                                    .Replace("$V4",dateTime.Minute.ToString("00"));
        } else { EndTimeLabel.text = string.Empty; }
        // Set after every cost slot has been drawn, so the button reflects all of them together.
        ExchangeButton.isEnabled=IsItemChangeable;
    }

    /// <summary>
    /// Hides every widget of the three cost slots and of the product slot, restores the starting
    /// tints, blanks the product amount and empties CardList. Redraw relies on this so that each
    /// slot it fills starts hidden and each slot it skips stays hidden.
    /// </summary>
    private void ResetIcon()
    {
        for (int i = 0; i < 3; i++)
        {
            if (ItemReward[i] != null)              { ItemReward[i].Target.color = this.itemNormalColor; }
            // Item icons start in the normal tint and generic sprites in the disabled tint.
            // SetTransactionItem sets both tints again for each slot it fills.
            if (SpriteNormalReward[i] != null)      { SpriteNormalReward[i].color = this.iconDisableColor; }

            NGUITools.SetActive(ItemReward[i].gameObject, false);
            NGUITools.SetActive(SpriteNormalReward[i].gameObject, false);
            NGUITools.SetActive(SpriteBackGroundReward[i].gameObject, false);
            NGUITools.SetActive(SpriteFragment[i].gameObject, false);
            NGUITools.SetActive(LabelCondition[i].gameObject, false);
            NGUITools.SetActive(SpriteCardBackGround[i].gameObject, false);
            NGUITools.SetActive(SpriteIconRank[i].gameObject, false);
        }

        NGUITools.SetActive(ItemRewardProduct.gameObject, false);
        NGUITools.SetActive(SpriteNormalRewardProduct.gameObject, false);
        NGUITools.SetActive(SpriteFragmentProduct.gameObject, false);
        NGUITools.SetActive(SpriteCardBackGroundProduct.gameObject, false);
        NGUITools.SetActive(SpriteIconRankProduct.gameObject, false);
        if (SpriteBackGroundRewardProduct != null) { NGUITools.SetActive(SpriteBackGroundRewardProduct.gameObject, false); }
        if (LabelConditionProduct != null)         { LabelConditionProduct.text = string.Empty; }
        CardList.Clear();
    }
    // 兑换按鈕点击事件
    private void ExchangeBtnClickHandler()
    {
        // When the last redraw found a cost not fully met, UI text 962 is shown and nothing is
        // sent.
        if(!IsItemChangeable)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(962));
            return;
        }
        TransactionCacheData data = this.data as TransactionCacheData;
        if (data != null)
        {
            // The request holds the transaction ID and the card IDs gathered during the last
            // redraw. A redraw must therefore have run for card costs to be filled in.
            TransactionReq req=new TransactionReq();
            req.m_iTransactionID=data.m_ID;
            req.m_listCards=CardList;
            Singleton<GameServerService>.Instance.SendCommand(req);
        }
    }

    // 设置交换消耗
    private void SetTransactionItem(int index, ExchangeType type, int param, int num)
    {
        // Only indices 0 to 2 exist in the slot arrays. Any other index is logged and ignored.
        if (index > 2 || index < 0) { Debug.Log("Index out of range"); return; }

        // Only item, card and fancard costs use param as an ID. For every other type the amount
        // replaces it, so a gold cost of 500 reaches GetRewardItemStruct and the owned-count
        // lookup as param 500 and num 500.
        if (type != ExchangeType.Exchangeable_Item && type != ExchangeType.Exchangeable_Card && type != ExchangeType.Exchangeable_Fancard)   { param = num; }

        DNMTools.RewardItemStruct reward = DNMTools.GetRewardItemStruct(type, param, num);

        // The default enum value marks an empty cost, and for it the background, fragment mark and
        // count label are hidden.
        if (SpriteBackGroundReward[index] != null)  { NGUITools.SetActive(SpriteBackGroundReward[index].gameObject, type != default(ExchangeType)); }
        // 物品 类型
        if (ItemReward[index] != null)
        {
            // Exactly one of the item icon and the generic sprite is shown, chosen by
            // reward.IsItem. The item icon is loaded from the ID in param.
            NGUITools.SetActive(ItemReward[index].gameObject, reward.IsItem);
            if (reward.IsItem)
            {
                ItemReward[index].Type = reward.itemIconType;
                ItemReward[index].UpdateValue(param);
            }
        }
        // 通用 类型
        if (SpriteNormalReward[index] != null)
        {
            NGUITools.SetActive(SpriteNormalReward[index].gameObject, !reward.IsItem);
            SpriteNormalReward[index].spriteName = reward.normalRewardIconName;
        }
        if (SpriteFragment[index] != null)  {NGUITools.SetActive(SpriteFragment[index].gameObject, type != default(ExchangeType) && reward.IsFragment); }
        // 交换消耗数量描述
        if (LabelCondition[index] != null)
        {
            //根据GetRewardConditionStringEx反回的值来判断是否可以兑换
            int iAvaiable=0;            // 1表示全部满足  0表示部分满足  -1表示不满足
            // Besides building the text, this call sets iAvaiable and, for card costs, appends the
            // chosen card IDs to CardList.
            LabelCondition[index].text = GetRewardConditionStringEx(type, param, num, ref iAvaiable);
            // A result of -1 (nothing owned) and a result of 0 (partly owned) both grey the label
            // and icons and block the exchange. Only 1 uses finishColor and the normal tints.
            if(iAvaiable==-1){
                LabelCondition[index].color = disableColor;//文字颜色
                IsItemChangeable=false;
                if (ItemReward[index] != null)  { ItemReward[index].Target.color = iconDisableColor; }
                if (SpriteNormalReward[index] != null) { SpriteNormalReward[index].color = iconDisableColor; } }
            else if(iAvaiable == 1){
                LabelCondition[index].color = finishColor;
                if (ItemReward[index] != null) {ItemReward[index].Target.color = itemNormalColor; }
                if (SpriteNormalReward[index] != null) { SpriteNormalReward[index].color = iconNormalColor; } }
            else{
                LabelCondition[index].color = disableColor;
                IsItemChangeable=false;
                if (ItemReward[index] != null) { ItemReward[index].Target.color = iconDisableColor; }
                if (SpriteNormalReward[index] != null) { SpriteNormalReward[index].color = iconDisableColor; }
            }
            // The label is shown only for a non-default type, even though its colour was set above
            // in every case.
            NGUITools.SetActive(LabelCondition[index].gameObject, type != default(ExchangeType));
        }
        // 是否是卡片背景
        if (SpriteCardBackGround[index] != null && SpriteBackGroundReward[index] != null)
        {
            // Card and fancard costs swap the generic background for the card frame. This
            // overrides the background visibility set at the start of the method whenever both
            // sprites exist.
            bool isCard = (type == ExchangeType.Exchangeable_Card || type == ExchangeType.Exchangeable_Fancard);
            if (isCard)
            {
                NGUITools.SetActive(SpriteCardBackGround[index].gameObject, true);
                NGUITools.SetActive(SpriteBackGroundReward[index].gameObject, false);
            }
            else
            {
                NGUITools.SetActive(SpriteCardBackGround[index].gameObject, false); 
                NGUITools.SetActive(SpriteBackGroundReward[index].gameObject, true);
            }
        }
        // 图标等级
        if (SpriteIconRank[index] != null)
        {
            // GetIntensity returns 0 for every type except items, cards and fancards, and for IDs
            // without a table row. The rank badge is hidden in those cases.
            int intensity = GetIntensity(type, param);
            if (intensity > 0)    
            {
                SpriteIconRank[index].spriteName = ConstDataUtil.GetIntensityIconNameWithBG(intensity);
                NGUITools.SetActive(SpriteIconRank[index].gameObject, true);
            }
            else { NGUITools.SetActive(SpriteIconRank[index].gameObject, false); }
        }
    }

    // 设置交换产品
    private void SetProductItem(ExchangeType type, int param, int num)
    {
        // As in SetTransactionItem, types that are not IDs pass their amount as param.
        if (type != ExchangeType.Exchangeable_Item && type != ExchangeType.Exchangeable_Card && type != ExchangeType.Exchangeable_Fancard) { param = num; }

        DNMTools.RewardItemStruct reward = DNMTools.GetRewardItemStruct(type, param, num);
        // 物品 类型
        if (ItemRewardProduct != null)
        {
            NGUITools.SetActive(ItemRewardProduct.gameObject, reward.IsItem);
            if (reward.IsItem)
            {
                ItemRewardProduct.Type = reward.itemIconType;
                ItemRewardProduct.UpdateValue(param);
            }
        }
        // 通用 类型
        if (SpriteNormalRewardProduct != null)
        {
            NGUITools.SetActive(SpriteNormalRewardProduct.gameObject, !reward.IsItem);
            SpriteNormalRewardProduct.spriteName = reward.normalRewardIconName;
        }
        if (SpriteFragmentProduct != null) { NGUITools.SetActive(SpriteFragmentProduct.gameObject, reward.IsFragment); }
        // 交换产品数量描述
        if (LabelConditionProduct != null) { LabelConditionProduct.text = string.Format("X {0}", num.ToString()); }
        // 是否是卡片背景
        bool isCard = (type == ExchangeType.Exchangeable_Card || type == ExchangeType.Exchangeable_Fancard);
        // The frame swap happens only when both backgrounds exist. If one is missing, the hidden
        // state from ResetIcon stays.
        if (SpriteCardBackGroundProduct != null && SpriteBackGroundRewardProduct != null)
        {
            if (isCard) 
            {
                NGUITools.SetActive(SpriteCardBackGroundProduct.gameObject, true);
                NGUITools.SetActive(SpriteBackGroundRewardProduct.gameObject, false);
            }
            else
            {
                NGUITools.SetActive(SpriteCardBackGroundProduct.gameObject, false);
                NGUITools.SetActive(SpriteBackGroundRewardProduct.gameObject, true);
            }
        }
        // 图标等级
        if (SpriteIconRankProduct != null)
        {
            int intensity = GetIntensity(type, param);
            if (intensity > 0) 
            { 
                SpriteIconRankProduct.spriteName = ConstDataUtil.GetIntensityIconNameWithBG(intensity);
                NGUITools.SetActive(SpriteIconRankProduct.gameObject, true);
            }
            else { NGUITools.SetActive(SpriteIconRankProduct.gameObject, false); }
        }
    }

    /// <summary>
    /// 通过type,param获得intesity值，不存在返回0
    /// </summary>
    public static int GetIntensity(ExchangeType type, int fullid)
    {
        int intensity = 0;
        if (type == ExchangeType.Exchangeable_Item)
        {
            ITEM_DATA itemData = ConstDataUtil.GetRowData<ITEM_DATA>(fullid);
            if (itemData != null)  { intensity = itemData.n_INTENSITY;  }
        }
        else if (type == ExchangeType.Exchangeable_Card)
        {
            CARD_DATA cardData = ConstDataUtil.GetRowData<CARD_DATA>(fullid);
            if (cardData != null)  { intensity = cardData.n_INTENSITY;  }
        }
        else if (type == ExchangeType.Exchangeable_Fancard)
        {
            // Fancards have no intensity of their own. The illustration row's n_EXCHANGE_ID names
            // the card whose intensity is used, and a missing illustration or card row keeps 0.
            IIIUSTRATIONS illustration = ConstDataUtil.GetRowData<IIIUSTRATIONS>(fullid);
            if (illustration != null)
            {
                CARD_DATA cardData = ConstDataUtil.GetRowData<CARD_DATA>(illustration.n_EXCHANGE_ID);
                if (cardData != null)  { intensity = cardData.n_INTENSITY;  }
            }
        }
        return intensity;
    }

    // 用「1/5」样式描述交换条件
    private string GetRewardConditionString(ExchangeType type, int param, int num, ref bool isAvaiable)
    {
        // Each owned amount is capped at num, so the text never shows more than is required. For 3
        // owned of 5 needed, $V1 becomes 3 and $V2 becomes 5.
        string text = ConstDataUtil.GetUIText(519);
        int numOwn = 0;
        switch (type)
        {
            case ExchangeType.Exchangeable_Item:        numOwn = Math.Min(ModuleBase<ItemModule>.Instance.GetItemOwnNum(param), num);       break;
            case ExchangeType.Exchangeable_Gold:        numOwn = Math.Min(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold, num);   break;
            case ExchangeType.Exchangeable_FriendPoint: numOwn = Math.Min((int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.FriendPoint, num);  break;
            case ExchangeType.Exchangeable_ActionPoint: numOwn = Math.Min((int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint, num);  break;
            case ExchangeType.Exchangeable_Diamond:     numOwn = Math.Min(ModuleBase<PlayerDataModule>.Instance.TotalDiamond, num);          break;
            case ExchangeType.Exchangeable_Card:        numOwn = Math.Min(ModuleBase<CardModule>.Instance.GetCardOwnNum(param), num);        break;
            case ExchangeType.Exchangeable_Fancard:     numOwn = Math.Min(ModuleBase<GalleryModule>.Instance.GetFragmentByGalleryID(param), num); break;
        }
        // True only when the capped amount reaches num. Owning 3 of 5 gives false, owning 8 of 5
        // gives true, and num 0 also gives true.
        isAvaiable = (numOwn == num);
        text = text.Replace("$V1", numOwn.ToString());
        text = text.Replace("$V2", num.ToString());

        return text;
    }
    private string GetRewardConditionStringEx(ExchangeType type, int param, int num, ref int iAvaiable)
    {
        // Builds the same text as GetRewardConditionString but returns three states instead of a
        // bool. For card costs it also picks the specific cards to hand in.
        string text = ConstDataUtil.GetUIText(519);
        int numOwn = 0;
        switch (type)
        {
            case ExchangeType.Exchangeable_Item:        
                {
                    int iTotal=0;
                    int iLocked=0;
                    ModuleBase<ItemModule>.Instance.GetItemOwnNum(param, out iTotal, out iLocked);
                    // Locked copies are not counted. For example, 6 held with 2 locked against a
                    // cost of 5 gives min(4, 5) = 4, which is a partial match.
                    numOwn = Math.Min(iTotal - iLocked, num);
                    break; 
                }
            case ExchangeType.Exchangeable_Gold:        
                {
                    numOwn = Math.Min(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold, num);
                    break; 
                }
            case ExchangeType.Exchangeable_FriendPoint: 
                {
                    numOwn = Math.Min((int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.FriendPoint, num);
                    break; 
                }
            case ExchangeType.Exchangeable_ActionPoint: 
                {
                    numOwn = Math.Min((int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint, num);
                    break; 
                }
            case ExchangeType.Exchangeable_Diamond:     
                {
                    numOwn = Math.Min(ModuleBase<PlayerDataModule>.Instance.TotalDiamond, num);
                    break; 
                }
            case ExchangeType.Exchangeable_Card:
                {
                    int iCard=0;
                    // The cost ID is converted with FullToHalf before the card lookup. Only idle,
                    // unprotected cards count, and each one taken has its unique ID appended to
                    // CardList, so the request names exactly these cards.
                    List<CardItem> cardlist = ModuleBase<CardModule>.Instance.GetCardListByCardID(ConstDataUtil.FullToHalf(param));
                    foreach (CardItem item in cardlist)
                    {
                        // Checked before adding, so with num 2 and four eligible cards the loop
                        // stops after taking the second.
                        if(iCard>=num)break;
                        if (item.State == CardState.IDLE && !item.CardProtected)
                        {
                            CardList.Add(item.UniqueID);
                            ++iCard;
                        }
                    }
                    numOwn = Math.Min(iCard, num);
                    break;
                }
            case ExchangeType.Exchangeable_Fancard:     
                {
                    numOwn = Math.Min(ModuleBase<GalleryModule>.Instance.GetFragmentByGalleryID(param), num);
                    break; 
                }
            case ExchangeType.Exchangeable_Omnichip:    
                {
                    numOwn = Math.Min(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.OmniChip, num); 
                    break;
                }
        }
        // Types without a case leave numOwn at 0 and end as -1. Zero is tested first, so num 0
        // also gives -1 rather than 1. For a cost of 5: owning 7 gives numOwn 5 and 1, owning 3
        // gives 0, owning none gives -1.
        if(numOwn==0)
        {
            iAvaiable=-1;
        }
        else if(numOwn==num)
        {
            iAvaiable=1;
        }else
        {
            iAvaiable=0;
        }
        text = text.Replace("$V1", numOwn.ToString());
        text = text.Replace("$V2", num.ToString());

        return text;
    }

    // yyyyMMdd -> unixTime
    private int GetUnixTime(int dateTime)
    {
        // Splits a yyyyMMdd integer by decimal places. Dividing by 10000 leaves the year, the
        // remainder divided by 100 is the month, and the last two digits are the day. The time is
        // fixed at 00:00.
        int year = dateTime / 10000;
        int month = (dateTime % 10000) / 100;
        int day = (dateTime % 10000) % 100;
       
        int hour = 0;
        int minute = 0;

        return DNMTimerManager.DateTimeToUnixtime(year, month, day, hour, minute);
    }
    /// <summary>
    /// SendMessageUpwards calls the named method on this object and its ancestors. All four
    /// handlers pass the whole offer, so the receiver tells the slot apart only by the method name.
    /// </summary>
    private void OnLongPressNeed0()
    {
        SendMessageUpwards("OnItemDetailInfoClickNeed0", data);
    }
    private void OnLongPressNeed1()
    {
        SendMessageUpwards("OnItemDetailInfoClickNeed1", data);
    }
    private void OnLongPressNeed2()
    {
        SendMessageUpwards("OnItemDetailInfoClickNeed2", data);
    }
    private void OnLongPressProduct()
    {
        SendMessageUpwards("OnItemDetailInfoClickProduct", data);
    }
}

/// <summary>
/// Returns a new list with the source items in their original order, without filtering or sorting.
/// A null source gives an empty list.
/// </summary>
public class TransactionSelector : SelectorBase<TransactionItem,SelectorOption>{
    protected override List<TransactionItem> UpdateListView(List<TransactionItem> source)
    {
        List<TransactionItem> temp=new List<TransactionItem>();
        if(source!=null){
            foreach(TransactionItem i in source){
                temp.Add(i);
            }
        }
        return temp;
    }
}
/// <summary>
/// 兌換成功提示
/// </summary>
public class TransactionSuccess : UIView
{
    public DNMIcon ItemReward;                                          // 物品交换物品图标（产品）
    public UISprite SpriteNormalReward;                                 // 通用交换物品图标（产品）
    public UISprite SpriteBackGroundReward;                             // 通用图标背景（产品）
    public UISprite SpriteFragment;                                     // 碎片标志（产品）
    public UILabel LabelMessage;                                        // 消息文本（产品）
    public UISprite SpriteCardBackGround;                               // 卡片背景（产品）
    public UISprite SpriteIconRank;                                     // 物品图标等级（产品）
    /// <summary>
    /// Parent node for the success effect. It is activated only when the effect asset loads.
    /// </summary>
    public GameObject SuccessEffectNode;
    public DNMIcon[] MultiItemReward;                                          // 物品交换物品图标（产品）
    public UISprite[] MultiSpriteNormalReward;                                 // 通用交换物品图标（产品）
    public UISprite[] MultiSpriteBackGroundReward;                             // 通用图标背景（产品）
    public UISprite[] MultiSpriteFragment;                                     // 碎片标志（产品）
    public UILabel[] MultiLabelMessage;                                        // 消息文本（产品）
    public UISprite[] MultiSpriteCardBackGround;                               // 卡片背景（产品）
    public UISprite[] MultiSpriteIconRank;                                     // 物品图标等级（产品）
    /// <summary>
    /// Containers for the single-reward and three-reward layouts. OnShow shows one and hides the
    /// other, skipping any that is not assigned.
    /// </summary>
    public GameObject oneItem;
    public GameObject multiItem;
    protected override void Awake()
    {
        base.Awake();
    }
	
    protected override void OnShow(object info)
    {
        // Info that is not a TransactionRes, a missing TRANSACTION table or a missing row ends the
        // call before the effect plays.
        TransactionRes data = info as TransactionRes;
        if (data == null)  {return; }

        // 取出交换物品数据
        DataTable transactionTable = ConstDataReader.Instance.GetTable("TRANSACTION");
        if (transactionTable == null)
        {
            Debug.Log("Load TRANSACTION Table Failed");
            return;
        }
        TRANSACTION tb_Transaction = new TRANSACTION();
        tb_Transaction = transactionTable.GetRow<TRANSACTION>(data.m_iTransactionID);

        if (tb_Transaction == null) { return; }
        // Rows with n_TYPE 3 fill the three-slot layout from the first, _2 and _3 exchange
        // columns. Every other row shows only the first exchange column, in the single layout. The
        // Multi* arrays need at least three elements.
        if (tb_Transaction.n_TYPE == 3)
        {
            if(oneItem!=null)
            NGUITools.SetActive(oneItem,false);

            if(multiItem!=null)
            NGUITools.SetActive(multiItem,true);

            SetMultiIcon((ExchangeType)(byte)tb_Transaction.n_EXCHANGETYPE, tb_Transaction.n_EXCHANGE, tb_Transaction.n_EXCHANGENUMBER,
                MultiItemReward[0],MultiSpriteNormalReward[0],MultiSpriteFragment[0],MultiLabelMessage[0],MultiSpriteCardBackGround[0],MultiSpriteBackGroundReward[0],MultiSpriteIconRank[0]);
            SetMultiIcon((ExchangeType)(byte)tb_Transaction.n_EXCHANGETYPE_2, tb_Transaction.n_EXCHANGE_2, tb_Transaction.n_EXCHANGENUMBER_2,
                MultiItemReward[1],MultiSpriteNormalReward[1],MultiSpriteFragment[1],MultiLabelMessage[1],MultiSpriteCardBackGround[1],MultiSpriteBackGroundReward[1],MultiSpriteIconRank[1]);
            SetMultiIcon((ExchangeType)(byte)tb_Transaction.n_EXCHANGETYPE_3, tb_Transaction.n_EXCHANGE_3, tb_Transaction.n_EXCHANGENUMBER_3,
                MultiItemReward[2],MultiSpriteNormalReward[2],MultiSpriteFragment[2],MultiLabelMessage[2],MultiSpriteCardBackGround[2],MultiSpriteBackGroundReward[2],MultiSpriteIconRank[2]);
        }else
        {

            if (oneItem!=null)
            NGUITools.SetActive(oneItem,true);
            if (multiItem!=null)
            NGUITools.SetActive(multiItem,false);

            SetIcon((ExchangeType)(byte)tb_Transaction.n_EXCHANGETYPE, tb_Transaction.n_EXCHANGE, tb_Transaction.n_EXCHANGENUMBER);
        }

        PlaySuccessEffect();
    }

    // 设置交换得到
    private void SetIcon(ExchangeType type, int param, int num)
    {
        // Follows the product drawing in TransactionItemRenderer, except that the label shows UI
        // text 885 with $V1 replaced by the reward description instead of an amount.
        if (type != ExchangeType.Exchangeable_Item && type != ExchangeType.Exchangeable_Card && type != ExchangeType.Exchangeable_Fancard) { param = num; }

        DNMTools.RewardItemStruct reward = DNMTools.GetRewardItemStruct(type, param, num);
        // 物品 类型
        if (ItemReward != null)
        {
            NGUITools.SetActive(ItemReward.gameObject, reward.IsItem);
            if (reward.IsItem)
            {
                ItemReward.Type = reward.itemIconType;
                ItemReward.UpdateValue(param);
            }
        }
        // 通用 类型
        if (SpriteNormalReward != null)
        {
            NGUITools.SetActive(SpriteNormalReward.gameObject, !reward.IsItem);
            SpriteNormalReward.spriteName = reward.normalRewardIconName;
        }
        if (SpriteFragment != null) { NGUITools.SetActive(SpriteFragment.gameObject, reward.IsFragment); }
        // 交换产品数量描述
        if (LabelMessage != null)   { LabelMessage.text = ConstDataUtil.GetUIText(885).Replace("$V1", reward.rewardDescribe); }

        // 是否是卡片背景
        bool isCard = (type == ExchangeType.Exchangeable_Card || type == ExchangeType.Exchangeable_Fancard);
        if (SpriteCardBackGround != null && SpriteBackGroundReward != null)
        {
            if (isCard)
            {
                NGUITools.SetActive(SpriteCardBackGround.gameObject, true);
                NGUITools.SetActive(SpriteBackGroundReward.gameObject, false);
            }
            else 
            {
                NGUITools.SetActive(SpriteCardBackGround.gameObject, false); 
                NGUITools.SetActive(SpriteBackGroundReward.gameObject, true);
            }
        }
        // 图标等级
        if (SpriteIconRank != null)
        {
            int intensity = TransactionItemRenderer.GetIntensity(type, param);
            if (intensity > 0)    
            { 
                SpriteIconRank.spriteName = ConstDataUtil.GetIntensityIconNameWithBG(intensity);
                NGUITools.SetActive(SpriteIconRank.gameObject, true);
            }
            else { NGUITools.SetActive(SpriteIconRank.gameObject, false); }
        }
    }
    private void SetMultiIcon(ExchangeType type, int param, int num,  
        DNMIcon itemReward, UISprite spriteNormalReward,UISprite spriteFragment,UILabel labelMessage,UISprite spriteCardBackGround,UISprite spriteBackGroundReward,UISprite spriteIconRank)
    {
        // Performs the same steps as SetIcon on the widgets passed in, so one method can fill any
        // of the three slots. A null widget is skipped.
        if (type != ExchangeType.Exchangeable_Item && type != ExchangeType.Exchangeable_Card && type != ExchangeType.Exchangeable_Fancard) { param = num; }

        DNMTools.RewardItemStruct reward = DNMTools.GetRewardItemStruct(type, param, num);
        // 物品 类型
        if (itemReward != null)
        {
            NGUITools.SetActive(itemReward.gameObject, reward.IsItem);
            if (reward.IsItem)
            {
                itemReward.Type = reward.itemIconType;
                itemReward.UpdateValue(param);
            }
        }
        // 通用 类型
        if (spriteNormalReward != null)
        {
            NGUITools.SetActive(spriteNormalReward.gameObject, !reward.IsItem);
            spriteNormalReward.spriteName = reward.normalRewardIconName;
        }
        if (spriteFragment != null) { NGUITools.SetActive(spriteFragment.gameObject, reward.IsFragment); }
        // 交换产品数量描述
        if (labelMessage != null)   { labelMessage.text = ConstDataUtil.GetUIText(885).Replace("$V1", reward.rewardDescribe); }

        // 是否是卡片背景
        bool isCard = (type == ExchangeType.Exchangeable_Card || type == ExchangeType.Exchangeable_Fancard);
        if (spriteCardBackGround != null && spriteBackGroundReward != null)
        {
            if (isCard)
            {
                NGUITools.SetActive(spriteCardBackGround.gameObject, true);
                NGUITools.SetActive(spriteBackGroundReward.gameObject, false);
            }
            else 
            {
                NGUITools.SetActive(spriteCardBackGround.gameObject, false); 
                NGUITools.SetActive(spriteBackGroundReward.gameObject, true);
            }
        }
        // 图标等级
        if (spriteIconRank != null)
        {
            int intensity = TransactionItemRenderer.GetIntensity(type, param);
            if (intensity > 0)    
            { 
                spriteIconRank.spriteName = ConstDataUtil.GetIntensityIconNameWithBG(intensity);
                NGUITools.SetActive(spriteIconRank.gameObject, true);
            }
            else { NGUITools.SetActive(spriteIconRank.gameObject, false); }
        }
    }
    private void PlaySuccessEffect()
    {
        // The effect asset is read from local assets. If it is missing, nothing is shown and no
        // error is raised.
        GameObject go = Singleton<AssetManager>.Instance.GetAssetFromLocal<GameObject>(AssetHelper.GetFX("U_MAIN_051_FX_01"), true);
        if (go != null)
        {
            NGUITools.SetActive(SuccessEffectNode.gameObject, true);
            // The effect is built with the node as parent, the loaded prefab and the value 0.7f,
            // then started at once.
            FXOperation fxOpt = new FXOperation(SuccessEffectNode, go, 0.7f);
            fxOpt.Execute();
        }
    }
}
