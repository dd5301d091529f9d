/*
 * Draws one trade entry in a list: a single required cost item, up to three product items, and
 * labels for the trade name, the exchange limit and the end time. Redraw reads the entry from data
 * as TransactionCacheData, hides every slot through ResetIcon, then fills the cost slot with
 * SetTransactionItem and each product slot with SetProductItem. SetTransactionItem asks
 * GetRewardConditionStringEx how much of the cost the player holds; that call sets
 * IsItemChangeable and, for card costs, fills CardList. The exchange button is enabled from
 * IsItemChangeable, and a click sends a TransactionReq built from the entry ID and CardList.
 */
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Territory;
using Galnevia.Common;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TransactionGiftItemRenderer : AbstractItemRenderer
{
    /// <summary>
    /// Colour for the condition label when the player holds none or only part of the cost;
    /// finishColor is used when the full amount is held.
    /// </summary>
    public Color disableColor;
    
    public Color finishColor;

    public Color itemNormalColor = new Color(1, 1, 1);
    /// <summary>
    /// Tint for the cost icon sprite when the cost is fully met; iconDisableColor below dims both
    /// icon kinds when it is not.
    /// </summary>
    public Color iconNormalColor = new Color(0.5f, 0.5f, 0.5f);
    public Color iconDisableColor = new Color(0.25f, 0.25f, 0.25f);

    // Needed position
    public DNMIcon ItemReward = null;
    public UISprite SpriteNormalReward = null;
    public UISprite SpriteBackGroundReward = null;
    public UISprite SpriteFragment = null;
    public UILabel LabelCondition = null;
    public UISprite SpriteCardBackGround = null;
    public UISprite SpriteIconRank = null;

    // Product Render
    public DNMIcon[] ItemRewardProduct = null;
    /// <summary>
    /// The product arrays are indexed 0 to 2 and ResetIcon reads three entries from each, so every
    /// array needs at least three elements.
    /// </summary>
    public UISprite[] SpriteNormalRewardProduct = null;
    public UISprite[] SpriteBackGroundRewardProduct = null;
    public UISprite[] SpriteFragmentProduct = null;
    public UILabel[] LabelConditionProduct = null;

    public UISprite[] SpriteCardBackGroundProduct = null;
    public UISprite[] SpriteIconRankProduct = null;

    public UIButton ExchangeButton = null;
           
    // Transaction Name
    public UILabel TradeNameLabel = null;

    public UILabel EndTimeLabel = null;
    public UILabel ExchangeTimes = null;
   

    /// <summary>
    /// Cleared to true at the start of each full redraw and set to false only by SetTransactionItem
    /// when the cost is not fully met; it gates both the button state and the click handler.
    /// </summary>
    private bool IsItemChangeable = true;
    /// <summary>
    /// Unique IDs of the cards that will be spent on a card cost. ResetIcon clears it and
    /// GetRewardConditionStringEx fills it, so it matches the entry that was drawn last.
    /// </summary>
    private List<long> CardList = new List<long>();

    protected override void Awake()
    {
        base.Awake();
        // Registers the click handler once per component, so ExchangeButton must already be
        // assigned when Awake runs.
        EventDelegate.Add(ExchangeButton.onClick, ExchangeBtnClickHandler);
    }

    protected override void Initialize()
    {
        Invalidate();
    }

    protected override void Redraw()
    {
        TransactionCacheData transactionData = this.data as TransactionCacheData;

        if (transactionData == null)
        {
            return;
        }

        ResetIcon();
        
        // There are only three product slots, so an entry with no products or more than three
        // keeps every slot hidden. An early return here also leaves IsItemChangeable and the
        // button state from the previous draw.
        if (transactionData.m_ProductItemList.Count > 3 || transactionData.m_ProductItemList.Count <= 0)
        {
            return;
        }

        IsItemChangeable = true;

        // Only the first element of m_ListTransactions is used as the cost, and a missing or null
        // first element leaves the cost slot hidden and the button enabled.
        if (transactionData.m_ListTransactions.Count >= 1 && null != transactionData.m_ListTransactions[0])
        {
            SetTransactionItem((ExchangeType)transactionData.m_ListTransactions[0].m_ExchangeType, transactionData.m_ListTransactions[0].m_ExchangeItem, transactionData.m_ListTransactions[0].m_ExchangeNumber);
        }
        
        if (transactionData.m_ProductItemList.Count >= 1 && null != transactionData.m_ProductItemList[0])
        {
            SetProductItem(0, (ExchangeType)transactionData.m_ProductItemList[0].m_ExchangeType, transactionData.m_ProductItemList[0].m_ExchangeItem, transactionData.m_ProductItemList[0].m_ExchangeNumber);
        }

        if (transactionData.m_ProductItemList.Count >= 2 && null != transactionData.m_ProductItemList[1])
        {
            SetProductItem(1, (ExchangeType)transactionData.m_ProductItemList[1].m_ExchangeType, transactionData.m_ProductItemList[1].m_ExchangeItem, transactionData.m_ProductItemList[1].m_ExchangeNumber);
        }
        
        if (transactionData.m_ProductItemList.Count >= 3 && null != transactionData.m_ProductItemList[2])
        {
            SetProductItem(2, (ExchangeType)transactionData.m_ProductItemList[2].m_ExchangeType, transactionData.m_ProductItemList[2].m_ExchangeItem, transactionData.m_ProductItemList[2].m_ExchangeNumber);
        }

        DataTable dataTbl = ConstDataReader.Instance.GetTable("TRANSACTION_NAME");
        // The display name is a row of the TRANSACTION_NAME table keyed by the entry ID.
        TRANSACTION_NAME name = dataTbl.GetRow<TRANSACTION_NAME>(transactionData.m_ID);

        if (name != null && TradeNameLabel != null)
        {
            TradeNameLabel.text = name.s_GROUP;
        }
        else
        {
            // An empty name is used when no row matches the entry ID.
            TradeNameLabel.text = string.Empty;
        }

        string format = ConstDataUtil.GetUIText(915);
        if(transactionData.ExchangableMaxTimes == -1) //-1 means not set
        {
            ExchangeTimes.text = string.Empty;
        }
        else
        {
            // UI text 915 is a template in which $V1 becomes the maximum number of exchanges.
            ExchangeTimes.text = format.Replace("$V1", transactionData.ExchangableMaxTimes.ToString());
        }

        // An end time of zero or less hides the label. Otherwise the Unix timestamp is filled into
        // UI text 916 as month, day, hour and minute.
        if (transactionData.ExchangableEndTime <= 0)
        {
            EndTimeLabel.text = string.Empty;
        }
        else
        {
            var date = ServerTime.UnixTimeStampToDateTime(transactionData.ExchangableEndTime);
            format = ConstDataUtil.GetUIText(916);
            // Only hour and minute are padded to two digits, so 9:05 gives "09" and "05", while
            // the month and the day keep one digit when below 10.
            EndTimeLabel.text = format.Replace("$V1", date.Month.ToString())
                                      .Replace("$V2", date.Day.ToString())
                                      .Replace("$V3", date.Hour.ToString("00"))
                                      .Replace("$V4", date.Minute.ToString("00"));
        }

        // The button is enabled only when no cost was drawn or the cost check found the full
        // amount.
        ExchangeButton.isEnabled = IsItemChangeable;
    }

    /// <summary>
    /// Returns every slot to a hidden, neutral state before a redraw so nothing from a previously
    /// shown entry remains. The background sprite and condition label entries of the product arrays
    /// may be null; the other array entries and the single cost sprites are used without a check.
    /// </summary>
    private void ResetIcon()
    {
        for (int n = 0; n < 3; n++)
        {
            NGUITools.SetActive(ItemRewardProduct[n].gameObject, false);
            NGUITools.SetActive(SpriteNormalRewardProduct[n].gameObject, false);
            NGUITools.SetActive(SpriteFragmentProduct[n].gameObject, false);
            NGUITools.SetActive(SpriteCardBackGroundProduct[n].gameObject, false);
            NGUITools.SetActive(SpriteIconRankProduct[n].gameObject, false);
            if (SpriteBackGroundRewardProduct[n] != null)
                NGUITools.SetActive(SpriteBackGroundRewardProduct[n].gameObject, false);
            if (LabelConditionProduct[n] != null)
                LabelConditionProduct[n].text = string.Empty;
        }

        if (ItemReward != null)
            ItemReward.Target.color = itemNormalColor;

        if (SpriteNormalReward != null)
            SpriteNormalReward.color = iconDisableColor;

        NGUITools.SetActive(ItemReward.gameObject, false);
        NGUITools.SetActive(SpriteNormalReward.gameObject, false);
        NGUITools.SetActive(SpriteBackGroundReward.gameObject, false);
        NGUITools.SetActive(SpriteFragment.gameObject, false);
        NGUITools.SetActive(SpriteCardBackGround.gameObject, false);
        NGUITools.SetActive(SpriteIconRank.gameObject, false);
   
        // Without this clear, card IDs from an earlier entry would be sent along with the current
        // trade.
        CardList.Clear();
    }

  
    /// <summary>
    /// When the cost is not met it only shows message 962 and sends nothing.
    /// </summary>
    private void ExchangeBtnClickHandler()
    {
        if (!IsItemChangeable)
        {
            DNMTools.ShowMessage(ConstDataUtil.GetUIText(962));
            return;
        }

        TransactionCacheData cachedata = this.data as TransactionCacheData;
        if (cachedata != null)
        {
            DivinaMProtocol.Territory.TransactionReq transReq = new DivinaMProtocol.Territory.TransactionReq();
            transReq.m_iTransactionID = cachedata.m_ID;
            // The request holds a reference to the same CardList instance, not a copy of it.
            transReq.m_listCards = CardList;

            Singleton<GameServerService>.Instance.SendCommand(transReq, null, false);
        }
    }  
    
    /// <summary>
    /// Draws the cost slot and decides whether the trade can be made. For item, card and card
    /// illustration types param is the ID. For every other type param is replaced by num, so that
    /// the icon helpers receive the amount; for example ET_GOLD with param 0 and num 500 proceeds
    /// with param 500.
    /// </summary>
    private void SetTransactionItem(ExchangeType type, int param, int num)
    {
        if (type == ExchangeType.ET_Item || type == ExchangeType.ET_Cards || type == ExchangeType.ET_CardIllust)
        {
            // 与道具相关的显示部分, param作为道具ID
        }
        else
        {
            // 与道具无关的显示部分, num作为显示的对象
            param = num;
        }

        DNMTools.RewardItemStruct rewardInfo = DNMTools.GetRewardItemStruct(type, param, num);

        if (null != SpriteBackGroundReward)
        {
            NGUITools.SetActive(SpriteBackGroundReward.gameObject, type != ExchangeType.ET_None);
        }

        if (null != ItemReward)
        {
            // 道具
            NGUITools.SetActive(ItemReward.gameObject, rewardInfo.IsItem, false);

            if (rewardInfo.IsItem)
            {
                ItemReward.Type = rewardInfo.itemIconType;
                ItemReward.UpdateValue(param);
            }
        }

        if (null != SpriteNormalReward)
        {
            NGUITools.SetActive(SpriteNormalReward.gameObject, !rewardInfo.IsItem, false);
            SpriteNormalReward.spriteName = rewardInfo.normalRewardIconName;
        }

        if (null != SpriteFragment)
        {
            // The fragment mark appears only for a real exchange type that the reward info marks
            // as a fragment.
            NGUITools.SetActive(SpriteFragment.gameObject, type != ExchangeType.ET_None && rewardInfo.IsFragment, false);
        }

        if (null != LabelCondition)
        {
            int enumValue = 0;
            LabelCondition.text = GetRewardConditionStringEx(type, param, num, ref enumValue);

            // The flag returned by GetRewardConditionStringEx is -1 when none of the cost is held,
            // 1 when all of it is held and 0 for a partial amount. Both -1 and 0 dim the icons and
            // block the exchange.
            if (enumValue == -1)
            {
                LabelCondition.color = disableColor;
                IsItemChangeable = false;
                
                if (ItemReward != null)
                    ItemReward.Target.color = iconDisableColor;

                if (SpriteNormalReward != null)
                    SpriteNormalReward.color = iconDisableColor;
            }
            else if (enumValue == 1)
            {
                LabelCondition.color = finishColor;
                
                if (ItemReward != null)
                    ItemReward.Target.color = itemNormalColor;

                if (SpriteNormalReward != null)
                    SpriteNormalReward.color = iconNormalColor;
            }
            else
            {
                LabelCondition.color = disableColor;
                IsItemChangeable = false;

                if (ItemReward != null)
                    ItemReward.Target.color = iconDisableColor;

                if (SpriteNormalReward != null)
                    SpriteNormalReward.color = iconDisableColor;
            }

            NGUITools.SetActive(LabelCondition.gameObject, type != ExchangeType.ET_None);
        }

        // When both background sprites exist this block sets their visibility again and overrides
        // the earlier toggle, so an ET_None cost then still shows the normal background.
        if (SpriteCardBackGround != null && SpriteBackGroundReward != null)
        {
            bool isCardTypeReward = (type == ExchangeType.ET_Cards || type == ExchangeType.ET_CardIllust);
            if (isCardTypeReward)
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

        if (SpriteIconRank != null)
        {
            // GetIntensity returns 0 for types other than item, card and card illustration, so
            // replacing param with the amount above never affects the rank icon.
            int intensity = GetIntensity(type, param);

            if (intensity > 0)
            {
                SpriteIconRank.spriteName = ConstDataUtil.GetIntensityIconNameWithBG(intensity);
                NGUITools.SetActive(SpriteIconRank.gameObject, true);
            }
            else
            {
                NGUITools.SetActive(SpriteIconRank.gameObject, false);
            }
        }

    }

    /// <summary>
    /// Draws one product slot from 0 to 2 in the same way as the cost slot, but with no ownership
    /// check. The label shows the amount as "X n", and the fragment mark is not tied to ET_None
    /// here.
    /// </summary>
    private void SetProductItem(int index, ExchangeType type, int param, int num)
    {
        if (index > 2 || index < 0)
        {
            Debug.Log("Index out of range");
            return;
        }

        if (type == ExchangeType.ET_Item || type == ExchangeType.ET_Cards || type == ExchangeType.ET_CardIllust)
        {
            // 与道具相关的显示部分, param作为道具ID
        }
        else
        {
            // 与道具无关的显示部分, num作为显示的对象
            param = num;
        }

        DNMTools.RewardItemStruct rewardInfo = DNMTools.GetRewardItemStruct(type, param, num);

        if (null != ItemRewardProduct[index])
        {
            // 道具
            NGUITools.SetActive(ItemRewardProduct[index].gameObject, rewardInfo.IsItem, false);

            if (rewardInfo.IsItem)
            {
                ItemRewardProduct[index].Type = rewardInfo.itemIconType;
                ItemRewardProduct[index].UpdateValue(param);
            }
        }

        if (null != SpriteNormalRewardProduct[index])
        {
            NGUITools.SetActive(SpriteNormalRewardProduct[index].gameObject, !rewardInfo.IsItem, false);
            SpriteNormalRewardProduct[index].spriteName = rewardInfo.normalRewardIconName;
        }

        if (null != SpriteFragmentProduct[index])
        {
            NGUITools.SetActive(SpriteFragmentProduct[index].gameObject, rewardInfo.IsFragment, false);
        }

        if (null != LabelConditionProduct[index])
        {
            LabelConditionProduct[index].text = string.Format("X {0}", num.ToString());
        }

        bool isCardTypeRewardProduct = (type == ExchangeType.ET_Cards || type == ExchangeType.ET_CardIllust);
        if (SpriteCardBackGroundProduct[index] != null && SpriteBackGroundRewardProduct[index] != null)
        {
            if (isCardTypeRewardProduct)
            {
                NGUITools.SetActive(SpriteCardBackGroundProduct[index].gameObject, true);
                NGUITools.SetActive(SpriteBackGroundRewardProduct[index].gameObject, false);
            }
            else
            {
                NGUITools.SetActive(SpriteCardBackGroundProduct[index].gameObject, false);
                NGUITools.SetActive(SpriteBackGroundRewardProduct[index].gameObject, true);
            }
        }

        if (SpriteIconRankProduct[index] != null)
        {
            int intensity = GetIntensity(type, param);

            if (intensity > 0)
            {
                SpriteIconRankProduct[index].spriteName = ConstDataUtil.GetIntensityIconNameWithBG(intensity);
                NGUITools.SetActive(SpriteIconRankProduct[index].gameObject, true);
            }
            else
            {
                NGUITools.SetActive(SpriteIconRankProduct[index].gameObject, false);
            }
        }

    }


    /// <summary>
    /// Looks up the intensity rank of an item or card row. A card illustration is resolved through
    /// its illustration row to the card named by n_EXCHANGE_ID. A missing row or any other type
    /// gives 0, which hides the rank icon.
    /// </summary>
    public static int GetIntensity(ExchangeType type, int fullid)
    {
        int iRet = 0;

        if (type == ExchangeType.ET_Item)
        {
            ITEM_DATA itemRowData = ConstDataUtil.GetRowData<ITEM_DATA>(fullid);
            if (itemRowData != null)
            {
                iRet = itemRowData.n_INTENSITY;
            }
        }
        else if (type == ExchangeType.ET_Cards)
        {
            CARD_DATA cardRowData = ConstDataUtil.GetRowData<CARD_DATA>(fullid);
            if (cardRowData != null)
            {
                iRet = cardRowData.n_INTENSITY;
            }
        }
        else if (type == ExchangeType.ET_CardIllust)
        {
            IIIUSTRATIONS picRowData = ConstDataUtil.GetRowData<IIIUSTRATIONS>(fullid);
            if (picRowData != null)
            {
                CARD_DATA cardRowData = ConstDataUtil.GetRowData<CARD_DATA>(picRowData.n_EXCHANGE_ID);
                if (cardRowData != null)
                {
                    iRet = cardRowData.n_INTENSITY;
                }
            }

        }

        return iRet;
    }

    /// <summary>
    /// Fills UI text 519 with the amount the player can currently put toward the cost ($V1) and the
    /// amount required ($V2), and reports through iAvaiable how the two compare. Each case caps the
    /// holding at num with Math.Min, so $V1 never exceeds the requirement.
    /// </summary>
    private string GetRewardConditionStringEx(ExchangeType type, int param, int num, ref int iAvaiable)
    {
        string format = ConstDataUtil.GetUIText(519);

        int iActualNum = 0;

        switch (type)
        {
            case ExchangeType.ET_Item:
                int availableNum = 0;
                int exchangableNum = 0;
                ModuleBase<ItemModule>.Instance.GetItemOwnNum(param, out availableNum, out exchangableNum);
                // Item stock counts as availableNum minus exchangableNum, capped at the required
                // amount.
                iActualNum = Math.Min(availableNum - exchangableNum, num);
                break;

            case ExchangeType.ET_GOLD:
                iActualNum = Math.Min(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold, num);
                break;

            case ExchangeType.ET_FRIENDTRUST: // 获得友学点
                iActualNum = Math.Min((int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.FriendPoint, num);
                break;

            case ExchangeType.ET_ACTION: // 获得行动力
                iActualNum = Math.Min((int)ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ActionPoint, num);
                break;

            case ExchangeType.ET_CRYSTAL: // 获得水晶
                iActualNum = Math.Min(ModuleBase<PlayerDataModule>.Instance.TotalDiamond, num);
                break;

            case ExchangeType.ET_Cards: // 获得卡片
                int iCardOwnNum = 0;
                // Card costs collect up to num idle, unprotected cards with the ID given by
                // ConstDataUtil.FullToHalf(param), and add their unique IDs to CardList as a side
                // effect. That list is what the click handler later sends.
                List<CardItem> cardItemsWithSameCardId = ModuleBase<CardModule>.Instance.GetCardListByCardID(ConstDataUtil.FullToHalf(param));
                foreach (var item in cardItemsWithSameCardId)
                {
                    if (iCardOwnNum >= num)
                    {
                        break;
                    }

                    if (item.State == CardState.IDLE && !item.CardProtected)
                    {
                        CardList.Add(item.UniqueID);
                        ++iCardOwnNum;
                    }
                }

                iActualNum = Math.Min(iCardOwnNum, num);
                break;

            case ExchangeType.ET_CardIllust:
                iActualNum = Math.Min(ModuleBase<GalleryModule>.Instance.GetFragmentByGalleryID(param), num);
                break;

            case ExchangeType.ET_RIGHTCOUNTER:  //购物节获得的点数
                iActualNum = Math.Min(ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.OmniChip, num);
                break;

            // Unknown types leave iActualNum at 0, so the cost is reported as unavailable.
            default:

                break;
        }


        // The zero check comes first, so a requirement of 0 gives -1 and not 1. As an example,
        // needing 10 and holding 4 gives iActualNum 4, which matches neither check and yields 0.
        if (iActualNum == 0)
        {
            iAvaiable = -1;
        }
        else if (iActualNum == num)
        {
            iAvaiable = 1;
        }
        else
        {
            iAvaiable = 0;
        }

        format = format.Replace("$V1", iActualNum.ToString());
        format = format.Replace("$V2", num.ToString());

        return format;
    }

    /// <summary>
    /// Splits an integer written as YYYYMMDD: dividing by 10000 gives the year, (value mod 10000) /
    /// 100 the month and value mod 100 the day. Hour and minute are fixed at midnight before the
    /// conversion.
    /// </summary>
    private int GetUnixTime(int dateTime)
    {
        int year = dateTime / 10000;
        int month = (dateTime % 10000) / 100;
        int day = (dateTime % 10000) % 100;
        int hour = 0;
        int minute = 0;

        return DNMTimerManager.DateTimeToUnixtime(year, month, day, hour, minute);
    }

    /// <summary>
    /// The long-press handlers each pass this entry's data to ancestor components under a message
    /// name for the cost slot or for product slot 0, 1 or 2. The receiving component decides what
    /// detail to show.
    /// </summary>
    void OnLongPressNeed()
    {
        SendMessageUpwards("OnItemDetailInfoClickNeed", data);
    }

    void OnLongPressProduct0()
    {
        SendMessageUpwards("OnItemDetailInfoClickProduct0", data);
    }

    void OnLongPressProduct1()
    {
        SendMessageUpwards("OnItemDetailInfoClickProduct1", data);
    }

    void OnLongPressProduct2()
    {
        SendMessageUpwards("OnItemDetailInfoClickProduct2", data);
    }
}
