/*
 * Keeps the client-side copy of the player's card collection and routes card actions to the game
 * server. The card list is built from a full card bag, either the CardListReq response or
 * UpdateCardBagFromIntegrateReq, and is then patched in place by UpdateSyncData as per-card
 * notifications arrive. Command methods check their input locally and send requests to
 * GameServerService; the results come back through handlers or callbacks and are passed on through
 * the public events. The module also shares several collections with PlayerDataModule.LocalData:
 * lock flags, the collection "new/viewed" status, per-panel sort choices and the UIDs of freshly
 * obtained cards. Party and guild-war membership are read from other modules to derive each card's
 * state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using BaseConst;
using Mogo.GameData;
using Mogo.Util;
using DivinaMProtocol;
using DivinaMProtocol.Card;
using DivinaMProtocol.Common;
using DivinaMProtocol.Item;
using DivinaMProtocol.Gacha;

//卡牌信息模块
public partial class CardModule : ModuleBase<CardModule>
{
    #region 公共方法
    public event Action OnSyncDataUpdated;                              //同步数据回调
    public event Action<List<CardItem>> OnCardListUpdated;              //卡牌列表更新回调
    public event Action<bool, float> OnCardFusionComplete;              //卡牌融合完成回调
    public event Action<bool> OnCardEvolveComplete;                     //卡牌进化完成回调
    public event Action<byte> OnCardEnhanceComplete;                    //卡牌强化完成回调

    /// <summary>
    /// Maximum card count per sale. CommandSell checks against CardCommonData.SellLimit, not this
    /// constant.
    /// </summary>
    public const int MAX_SELL_NUM = 10;
    public const int LEVEL_PER_GRADE = 5;

    /// <summary>
    /// Stays null until the first card bag is applied, so IsInitialized reports whether any bag has
    /// been received. An empty bag still gives a non-null, empty list.
    /// </summary>
    private List<CardItem> cardList;
    public bool IsInitialized { get { return cardList != null; } }
    /// <summary>
    /// Set by CommandLockCard whenever a lock flag actually changes. CommandSaveCardStatus uses it
    /// to skip rewriting the saved lock table when nothing was toggled.
    /// </summary>
    private bool isCardLockChanged = false; 
    private Dictionary<string, short> dicCarGetStatus = null;          //资料库 <卡牌ID, 获取状态: 1已查看, 2新获得>
    private List<int> cardIdTempList = null;                            //如果第一次获得卡牌时候，优先获取卡包有哪些卡牌， 创建临时储存的卡牌ID
    /// <summary>
    /// Binds the collection status table to the dictionary stored in LocalData, creating an
    /// ordinal-keyed one if none exists. The table is shared by reference, so later edits here show
    /// up in LocalData without being copied back. Any card IDs gathered by CreateCardList before
    /// this runs are then marked as viewed (1), so cards the player already owns don't show as new.
    /// </summary>
    public override void Startup()
    {
        dicCarGetStatus = ModuleBase<PlayerDataModule>.Instance.LocalData.CardGetStatus;

        if (dicCarGetStatus == null)
        {
            dicCarGetStatus = ModuleBase<PlayerDataModule>.Instance.LocalData.CardGetStatus = new Dictionary<string, short>(StringComparer.Ordinal);
        }

        // cardIdTempList is only non-null after CreateCardList has run. An ID can appear several
        // times in it; repeats just set 1 again.
        if (dicCarGetStatus != null && cardIdTempList != null && cardIdTempList.Count > 0)
        {
            foreach (int cardId in cardIdTempList)
            {
                // Non-positive IDs are skipped, which matches the guards in IsNewCard and
                // GetNewCard.
                if (cardId <= 0)
                    continue;

                if (dicCarGetStatus.ContainsKey(cardId.ToString()))
                {
                    dicCarGetStatus[cardId.ToString()] = 1;
                }
                else
                {
                    dicCarGetStatus.Add(cardId.ToString(), 1);
                }
            }

            // The list is cleared but not nulled, so CreateCardList keeps appending to the same
            // instance afterwards.
            cardIdTempList.Clear();
        }
	}

    public override void Initialize()
    {
        // Incoming CardListReq data goes to CardListHandler, which replaces the whole card list.
        // CheerCardReq goes to CheerCardHandler.
        this.RegisterCommandHandler<CardListReq>(CardListHandler);
        this.RegisterCommandHandler<CheerCardReq>(CheerCardHandler);
    }

    #region 网络处理
    /// <summary>
    /// The response is cast directly, so any other payload type throws here. Only result 1000
    /// rebuilds the list. Any other result leaves the previous list, or null, in place and shows an
    /// error popup.
    /// </summary>
    private void CardListHandler(object data)
    {
        CardListRes response = (CardListRes)data;
        if ((int)response.iResultValue == 1000)         //成功
        {
            this.cardList = CreateCardList(response.CardBag);
        }
        else
        {
            PopupError(response.iResultValue);
        }
    }

    /// <summary>
    /// Replaces the card list from a bag delivered by another request. It builds the list the same
    /// way as CardListHandler but checks no result code.
    /// </summary>
    public void UpdateCardBagFromIntegrateReq(CardBag cardBag)
    {
        this.cardList = CreateCardList(cardBag);
    }

    /// <summary>
    /// Wraps each card record from the bag as a player CardItem. The lock flag saved in
    /// LocalData.CardLockStatus, keyed by the unique ID as a string, is applied to each card. Every
    /// card ID is also appended to cardIdTempList so Startup can mark it as viewed. A null bag or a
    /// null Cards collection gives an empty list, not null.
    /// </summary>
    private List<CardItem> CreateCardList(CardBag cardBag)
    {
        Dictionary<string, bool> dic = ModuleBase<PlayerDataModule>.Instance.LocalData.CardLockStatus;
        List<CardItem> list = new List<CardItem>();

        if (cardBag != null && cardBag.Cards != null)
        {
            foreach (var vo in cardBag.Cards)
            {
                CardItem item = CardItem.CreateCardItem(vo, BaseCard.eCardType.PLAYERCARD);
                string uniqueId = vo.m_iUniqueID.ToString();

                // Only locked cards are saved (see CommandSaveCardStatus), so a missing key leaves
                // the card with whatever protection CreateCardItem gave it.
                if (dic != null && dic.ContainsKey(uniqueId))
                {
                    item.UpdateProtected(dic[uniqueId]);
                }

                list.Add(item);

                if (cardIdTempList == null)
                {
                    cardIdTempList = new List<int>();
                }

                cardIdTempList.Add(item.CardID);
            }
        }

        return list;
    }

    #endregion 网络处理

    #region 显示字段
    public List<CardItem> CardList
    {
        get { return cardList; }
    }
    /// <summary>
    /// Reports 0 before initialization instead of throwing, unlike the methods that loop over
    /// cardList directly.
    /// </summary>
    public int CardNum
    {
        get { return cardList == null ? 0 : cardList.Count; }
    }

    /// <summary>
    /// 最大卡牌数量(公会祭坛额外增加的卡牌数量统一存在playerInfo里的ExtraCardSpace 参与运算)
    /// </summary>
    public int MaxCardNum
    {
        // The base capacity comes from the BASIC_ROLEBOX constant, plus the player's
        // ExtraCardSpace. For example, 100 + 20 gives 120, and IsFull turns true once CardNum
        // reaches 120.
        get
        {
            return ConstDataUtil.GetIVariable("BASIC_ROLEBOX") + ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ExtraCardSpace;
        }
    }

    public bool IsFull
    {
        get
        {
            return CardNum >= MaxCardNum;
        }
    }

    /// <summary>
    /// Rebuilds the saved lock table from the current list and replaces the one in LocalData. It
    /// contains only protected cards, keyed by the unique ID as a string. Unlocked cards simply
    /// drop out. Nothing is written unless a lock changed since the flag was set. cardList must be
    /// non-null here.
    /// </summary>
    public void CommandSaveCardStatus()
    {
        if (!isCardLockChanged)
        {
            return;
        }
        Dictionary<string, bool> dic = new Dictionary<string, bool>(StringComparer.Ordinal);
        foreach (var item in cardList)
        {
            if (item.CardProtected)
            {
                dic.Add(item.UniqueID.ToString(), item.CardProtected);
            }
        }
        ModuleBase<PlayerDataModule>.Instance.LocalData.CardLockStatus = dic;
    }

    /// <summary>
    /// 拥有指定卡牌的数量
    /// </summary>
    public int GetCardOwnNum(int cardID, params CardState[] excludeStates)
    {
        // The ID goes through FullToHalf before comparing, as FindCardByCardID does.
        cardID = ConstDataUtil.FullToHalf(cardID);
        int count = 0;
        foreach (var item in cardList)
        {
            if (item.CardID == cardID)
            {
                // With no excluded states, or an explicit null, every copy counts. For example,
                // three copies in states IDLE, MAIN_PARTY and IDLE with MAIN_PARTY excluded give
                // 2.
                if (excludeStates == null || Array.IndexOf(excludeStates, item.State) == -1)
                {
                    ++count;
                }
            }
        }
        return count;
    }

    /// <summary>
    /// 锁定卡牌(逻辑层)
    /// </summary>
    public void CommandLockCard(long cardUID, bool isLock)
    {
        // Only changes the in-memory flag and marks the table dirty. Nothing is persisted until
        // CommandSaveCardStatus runs. Setting a flag to its current value leaves the dirty flag
        // alone.
        CardItem item = FindCardByUID(cardUID);
        if (item != null && item.CardProtected != isLock)
        {
            item.UpdateProtected(isLock);
            isCardLockChanged = true;
        }
    }

    /// <summary>
    /// 装备物品
    /// </summary>
    public void CommandEquip(CardItem cardItem, BackpackItem item, Action<Response_Result> equipResponse)
    {
        // Three local checks run in order before any request is sent. The first failing check
        // reports its result code straight to the callback without contacting the server. If
        // either argument is null, only a warning is logged and the callback is never called.
        if (cardItem != null && item != null)
        {
            //是否可以装备
            if (!Convert.ToBoolean(item.Type & (ItemType)0xff))
            {
                if (equipResponse != null) equipResponse((Response_Result)454);//装备不存在
                return;
            }

            //欠缺的等级
            if (item.ConditionLv > cardItem.Level)
            {
                // The item's ConditionLv must not exceed the card's level, so an item with
                // ConditionLv 30 is rejected for a level-29 card.
                if (equipResponse != null) equipResponse((Response_Result)455);
                return;
            }

            //欠缺的角色
            if (!Convert.ToBoolean(item.Role & cardItem.Data.n_ROLE_TYPE))
            {
                // Item.Role and the card's n_ROLE_TYPE are combined with a bitwise AND, so the
                // item must share at least one role bit with the card.
                if (equipResponse != null) equipResponse((Response_Result)456);
                return;
            }

            ItemEquipReq req = new ItemEquipReq();
            req.m_iCardUniqueID = cardItem.UniqueID;
            req.m_iItemUniqueID = item.UniqueID;
            // The server's result code is passed to the callback unchanged. If the response isn't
            // an ItemEquipRes, the callback isn't called.
            Singleton<GameServerService>.Instance.SendCommand(req, evt =>
            {
                ItemEquipRes res = evt.data as ItemEquipRes;
                if (res != null && equipResponse != null)
                {
                    equipResponse(res.iResultValue);                                //装备结果
                }
            });
        }
        else
            UnityEngine.Debug.LogWarning("Equip item fail, couldn't found item");
    }

    /// <summary>
    /// Sends the gacha request. On result 2100 it collects the cards reported as CardAdd in the
    /// response's card notifications. It looks them up in cardList rather than creating them, so
    /// only cards already present in the list are returned; missing ones are logged and skipped. On
    /// any other result the callback is never invoked.
    /// </summary>
    public void CommandGacha(GachaReq gachaInfo, Action<List<CardItem>> callback = null)
    {
		Singleton<GameServerService>.Instance.SendCommand(gachaInfo, evt => {
            GachaRes responseData = (GachaRes)evt.data;
            if ((int)responseData.iResultValue == 2100)      //成功
            {
                List<CardItem> newCardList = new List<CardItem>();
                if (responseData.CardNotifyInfo != null)
                {
                    foreach (var multipleKVP in responseData.CardNotifyInfo.dicMultipleNotifyInfo)
                    {
                        long uid;
                        // Notification keys are card unique IDs as strings. A key that doesn't
                        // parse is skipped, not treated as fatal.
                        if (!Int64.TryParse(multipleKVP.Key, out uid))
                        {
                            UnityEngine.Debug.LogWarning("Sync card data fail, can't convert uniqueID to Int64");
                            continue;
                        }

                        foreach (var singleKVP in multipleKVP.Value.dicNotifyInfo)
                        {
                            // Enum.Parse accepts a member name or a numeric string. A key that
                            // matches neither throws and ends the whole response handling.
                            NotifyCardInfo.NotifyType type = (NotifyCardInfo.NotifyType)(Int16)Enum.Parse(typeof(NotifyCardInfo.NotifyType), singleKVP.Key);
                            switch (type)
                            {
                                case NotifyCardInfo.NotifyType.CardAdd:
                                    CardItem cardItem = FindCardByUID(uid);
                                    if (cardItem != null)
                                    {
                                        newCardList.Add(cardItem);
                                    }
                                    else
                                    {
                                        UnityEngine.Debug.LogWarning("Gacha fail, cardItem is null");
                                    }
                                    break;
                            }
                        }
                    }
                }

                if (callback != null)
                {
                    callback(newCardList);
                }
            }
        });
    }
    #endregion 显示字段

    #region 查找卡牌方法
    /// <summary>
    /// 根据唯一ID查找卡牌
    /// </summary>
    public CardItem FindCardByUID(long uniqueID)
    {
        // Non-positive IDs and an uninitialized list both give null, so callers can pass 0 to mean
        // "no card" (for example an empty CheerCardUid).
        if (uniqueID <= 0 || cardList == null)
        {
            return null;
        }
        foreach (var item in cardList)
        {
            if (item.UniqueID == uniqueID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns the first copy with the given card ID, in list order. Unlike FindCardByUID, this
    /// needs cardList to be non-null.
    /// </summary>
    public CardItem FindCardByCardID(int cardID)
    {
        cardID = ConstDataUtil.FullToHalf(cardID);
        foreach (var item in cardList)
        {
            if (item.CardID == cardID)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Same as the overload above, but the copy must also be in the given state.
    /// </summary>
    public CardItem FindCardByCardID(int cardID, CardState state)
    {
        cardID = ConstDataUtil.FullToHalf(cardID);
        foreach (var item in cardList)
        {
            if (item.CardID == cardID && item.State == state)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// Matches the ID exactly as passed, without the FullToHalf conversion the Find methods apply.
    /// excludeCard is compared by reference, which lets a caller leave out the card being worked
    /// on.
    /// </summary>
    public List<CardItem> GetCardListByCardID(int cardID, CardItem excludeCard = null)
    {
        List<CardItem> list = new List<CardItem>();
        foreach (var item in cardList)
        {
            if (item.CardID == cardID && item != excludeCard)
            {
                list.Add(item);
            }
        }
        return list;
    }

    /// <summary>
    /// Filters on Data.n_IDENTITY, the same field GetCardListByIdentity uses.
    /// </summary>
    public List<CardItem> GetCardListByRole(int roleType, CardItem excludeCard = null)
    {
        List<CardItem> list = new List<CardItem>();
        foreach (var item in cardList)
        {
            if (item.Data.n_IDENTITY == roleType && item != excludeCard)
            {
                list.Add(item);
            }
        }
        return list;
    }

    public List<CardItem> GetCardListByIntensity(int intensity, CardItem excludeCard = null)
    {
        List<CardItem> list = new List<CardItem>();
        foreach (var item in cardList)
        {
            if (item.Data.n_INTENSITY == intensity && item != excludeCard)
            {
                list.Add(item);
            }
        }
        return list;
    }

    public List<CardItem> GetCardListByMagicArea(int magicArea, CardItem excludeCard = null)
    {
        List<CardItem> list = new List<CardItem>();
        foreach (var item in cardList)
        {
            // Compares the card's MagicField property, not a field of its Data record.
            if (item.MagicField == magicArea && item != excludeCard)
            {
                list.Add(item);
            }
        }
        return list;
    }

    public List<CardItem> GetCardListByIdentity(int identity, CardItem excludeCard = null)
    {
        List<CardItem> list = new List<CardItem>();
        foreach (var item in cardList)
        {
            if (item.Data.n_IDENTITY == identity && item != excludeCard)
            {
                list.Add(item);
            }
        }
        return list;
    }

    #endregion 查找卡牌方法

    #region 辅助处理方法

    /// <summary>
    /// 排序列表(唯一显示接口)
    /// </summary>
    public List<MenuData> ListSortItem()
    {
		// Builds one menu entry for each CardSortType value from 0 to 8 in numeric order. Value 9,
		// which SetPanelSortType still accepts, gets no menu entry here.
		List<MenuData> list = new List<MenuData>();
        for (int i = 0, max = 9; i < max; ++i)
		{
            CardSortType item = (CardSortType)i;
            MenuData menu = new MenuData(GetSortText(item), item);
			list.Add(menu);
		}
		return list;
    }

    private string GetSortText(CardSortType sortType)
    {
        switch (sortType)
        {
            case CardSortType.LEVEL:
                return ConstDataUtil.GetUIText((uint)UIConst.SORT_LEVEL);
            case CardSortType.TYPE:
                return ConstDataUtil.GetUIText((uint)UIConst.SORT_TYPE);
            case CardSortType.HP:
                return ConstDataUtil.GetUIText((uint)UIConst.HP);
            case CardSortType.ATTACK:
                return ConstDataUtil.GetUIText((uint)UIConst.SORT_ATTACK);
            case CardSortType.DEFENCE:
                return ConstDataUtil.GetUIText((uint)UIConst.SORT_DEFENCE);
            case CardSortType.COST:
                return ConstDataUtil.GetUIText((uint)UIConst.SORT_COST);
            case CardSortType.RARE:
                return ConstDataUtil.GetUIText((uint)UIConst.SORT_GRADE);
            case CardSortType.NO:
                return ConstDataUtil.GetUIText((uint)UIConst.SORT_NO);
            case CardSortType.ATTRIBUTE:
                return ConstDataUtil.GetUIText((uint)UIConst.ATTRIBUTE);
            // A sort type without a case gets an empty label, not an exception.
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Called from UpdateSyncData for CardAdd notifications. A UID already in the list is ignored,
    /// so a repeated add notification doesn't create a duplicate. The new CardItem is built from a
    /// CardInfo with only the unique and card IDs set, and any other fields keep their defaults.
    /// </summary>
    private void AddCard(long uniqueID, int cardID)
    {
        if (FindCardByUID(uniqueID) != null)
        {
            UnityEngine.Debug.LogWarning("Add card fail, card exist");
            return;
        }

        CardInfo cardInfo = new CardInfo();
        cardInfo.m_iUniqueID = uniqueID;
        cardInfo.m_iCardID = cardID;
        CardItem item = CardItem.CreateCardItem(cardInfo, BaseCard.eCardType.PLAYERCARD);
        if (item != null)
        {
            // The list is appended to in place and listeners get the same list instance, not a
            // copy.
            cardList.Add(item);
            if (OnCardListUpdated != null)
                OnCardListUpdated(cardList);
            
            // Marks the card ID as new (status 2) only if the collection has never recorded it, so
            // a second copy of a known card doesn't raise the marker again.
            GetNewCard(cardID); // 设置新卡片状态

            // 缓存一份最新的抽卡UID列表

            if (ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList == null)
            {
                ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList = new List<long>();
            }
            if (ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList != null)
            {
                // Every added UID is recorded, not just ones from gacha, and stays until
                // ClearNewCardList runs. IsNewGet reads this list.
                ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList.Add(item.UniqueID);
            }

            // A negative fragment value is treated as "no collection entry yet", and an entry with
            // 0 fragments is created for it.
            if (ModuleBase<GalleryModule>.Instance.GetFragmentByCardID(item.CardID) < 0)
            {
                // 第一次抽卡 创建图鉴数据
                ModuleBase<GalleryModule>.Instance.UpdateCardFragment(item.CardID, 0);
            }
        }
        else
        {
            UnityEngine.Debug.LogWarning("Add card fail, cardID=" + cardID);
        }
    }

    /// <summary>
    /// A UID of 0 passes the guard and is searched for, unlike in FindCardByUID. The loop stops at
    /// the first match, so the fixed upper bound taken before removal never indexes past the
    /// shortened list. An unknown UID changes nothing and raises no event.
    /// </summary>
    private void RemoveCard(long uniqueID)
    {
        if (uniqueID < 0 || cardList == null)
        {
            return;
        }

        for (int i = 0, max = cardList.Count; i < max; i++)
        {
            CardItem item = cardList[i];
            if (item.UniqueID == uniqueID)
            {
                cardList.RemoveAt(i);
                if (OnCardListUpdated != null)
                    OnCardListUpdated(cardList);
                break;
            }
        }
    }

    #endregion 辅助处理方法

    #region 卡牌逻辑处理
    #region 卡牌出售
    /// <summary>
    /// 出售
    /// </summary>
    public void CommandSell(List<CardItem> cardItemList)
    {
        // Empty selections and selections over SellLimit are dropped silently. A null list throws
        // here.
        if (cardItemList.Count <= 0 || cardItemList.Count > CardCommonData.SellLimit) return;

        foreach (CardItem targetCard in cardItemList)
        {
            // The whole sale is cancelled if any selected card is the player's agent card
            // (AgentUID), with a message shown.
            if (targetCard.UniqueID == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.AgentUID)
            {
                DNMTools.ShowMessage((int)BaseConst.UIConst.CANT_TRADE_OUTFIT);	// "不能对上阵卡牌进行此操作");
                return;
            }
        }

        // Two or more cards go out as one batch request. A single card uses SellCardReq; the loop
        // below runs exactly once for it. Both replies go to SellResultHandler.
        if (cardItemList.Count > 1)
        {
            SellCardListReq req = new SellCardListReq();
            foreach (CardItem targetCard in cardItemList)
            {
                req.listCardSellList.Add(targetCard.UniqueID);
            }
            Singleton<GameServerService>.Instance.SendCommand(req, SellResultHandler);
        }
        else
        {
            foreach (CardItem targetCard in cardItemList)
            {
                SellCardReq req = new SellCardReq();
                req.Target = targetCard.UniqueID;
                Singleton<GameServerService>.Instance.SendCommand(req, SellResultHandler);
            }
        }
    }
    #endregion 卡牌出售

    #region 卡牌融合
    /// <summary>
    /// 合成(融合)
    /// </summary>
    public void CommandUpgrade(CardItem target, List<CardItem> materialList)
    {
        // Same silent bounds check as selling, using UpgradeLimit. The agent card again blocks the
        // whole request.
        if (materialList.Count == 0 || materialList.Count > CardCommonData.UpgradeLimit) return;

        foreach (CardItem targetCard in materialList)
        {
            if (targetCard.UniqueID == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.AgentUID)
            {
                DNMTools.ShowMessage((int)BaseConst.UIConst.CANT_TRADE_OUTFIT);	// "不能对上阵卡牌进行此操作");
                return;
            }
        }

        UpgradeCardReq req = new UpgradeCardReq();
        List<long> tempUIDList = new List<long>();
        foreach (CardItem item in materialList)
        {
            tempUIDList.Add(item.UniqueID);
        }
        req.Target = target.UniqueID;
        req.MaterialList = tempUIDList;
        Singleton<GameServerService>.Instance.SendCommand(req, UpgradeCardHandler);
    }

    /// <summary>
    /// Success is result 1500. It fires OnCardFusionComplete(true, multiply) with the server's
    /// multiplier. Any other result shows the error and fires (false, 0). A response of another
    /// type raises nothing.
    /// </summary>
    private void UpgradeCardHandler(ServerServiceEvent evt)
    {
        UpgradeCardRes response = evt.data as UpgradeCardRes;
        if (response != null)
        {
            if ((int)response.iResultValue != 1500)
            {
                PopupError(response.iResultValue);
                if (OnCardFusionComplete != null)
                    OnCardFusionComplete(false, 0);
            }
            else
            {
                if (OnCardFusionComplete != null)
                    OnCardFusionComplete(true, response.multiply);
            }
        }
    }
    #endregion 卡牌融合

    #region 卡牌进化
    /// <summary>
    /// 进化(进阶)
    /// </summary>
    public void CommandEvolve(CardItem target, List<CardItem> materialList, Action<bool> callback = null)
    {
        // Unlike selling and fusion, this reports both local rejections to the caller through
        // callback(false) as well as showing a message.
        if (materialList == null || materialList.Count <= 0)
        {
            DNMTools.ShowMessage((int)BaseConst.UIConst.NEED_SELECT_CARD);	// "请选择卡牌");
            if (callback != null) callback(false);
            return;
        }

        foreach (CardItem targetCard in materialList)
        {
            if (targetCard.UniqueID == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.AgentUID)
            {
                DNMTools.ShowMessage((int)BaseConst.UIConst.CANT_TRADE_OUTFIT);	// "不能对上阵卡牌进行此操作");
                if (callback != null) callback(false);
                return;
            }
        }

        EvolveCardReq req = new EvolveCardReq();

        List<long> tempUIDList = new List<long>();

        foreach (CardItem item in materialList)
        {
            // Null entries are left out of the request's material UIDs.
            if (item != null)
                tempUIDList.Add(item.UniqueID);
        }

        req.Target = target.UniqueID;
        req.MaterialList = tempUIDList;
        Singleton<GameServerService>.Instance.SendCommand(req, evt =>
        {
            EvolveCardRes response = evt.data as EvolveCardRes;
            // Only 1500 counts as success. Any other code, or a response of another type, reports
            // false, and no error popup is shown here.
            if (response != null && (int)response.iResultValue == 1500)
            {
                if (callback != null) callback(true);
            }
            else
            {
                if (callback != null) callback(false);
            }
        });
    }
    #endregion 卡牌进化

    #region 卡牌强化
    /// <summary>
    /// 强化
    /// </summary>
    public void CommandEnhance(CardItem target, List<TradeItemInfo> materialList, CardEnhanceType type)
    {
        // The materials are TradeItemInfo entries and are sent as given. The enhance type is sent
        // as a byte.
        if (materialList == null || materialList.Count <= 0)
        {
            DNMTools.ShowMessage((int)BaseConst.UIConst.NEED_SELECT_CARD);	// "请选择卡牌");
            return;
        }

        EnhanceCardReq req = new EnhanceCardReq();
        req.Target = target.UniqueID;
        req.MaterialList = materialList;
        req.EnhanceType = (byte)type;

        Singleton<GameServerService>.Instance.SendCommand(req, EnhanceCardHandler);
    }

    private void EnhanceCardHandler(ServerServiceEvent evt)
    {
        EnhanceCardRes response = evt.data as EnhanceCardRes;
        if (response != null)
        {
            // Three result codes count as success, and each maps to a quality level: 2900 is GOOD,
            // 2901 is EXCELLENT and 2902 is SUPER. OnCardEnhanceComplete receives that level as a
            // byte. Any other code shows the error and sends 0.
            if ((int)response.iResultValue != 2900 && (int)response.iResultValue != 2901
                && (int)response.iResultValue != 2902)
            {
                PopupError(response.iResultValue);
                if (OnCardEnhanceComplete != null)
                    OnCardEnhanceComplete(0);
            }
            else
            {
                EnhanceSuccessType enhanceResult = EnhanceSuccessType.GOOD;
                if ((int)response.iResultValue == 2901)
                {
                    enhanceResult = EnhanceSuccessType.EXCELLENT;
                }
                else if ((int)response.iResultValue == 2902)
                {
                    enhanceResult = EnhanceSuccessType.SUPER;
                }
                if (OnCardEnhanceComplete != null)
                    OnCardEnhanceComplete((byte)enhanceResult);
            }
        }
    }
    #endregion 卡牌强化

    #region 卡牌状态
    /// <summary>
    /// 切换所有卡牌状态
    /// </summary>
    public void UpdateGVGCardState()
    {
        // Re-derives every card's state with the guild-war rules in GetGVGCardState.
        // UpdateAllCardState uses GetCardState instead.
        foreach (var item in cardList)
        {
            item.ChangeState(GetGVGCardState(item));
        }
    }

    /// <summary>
    /// Guild-war membership is checked last, so it wins. A card in both a common party and the
    /// guild-war party ends up GVG_PARTY, one in only a common party is SUB_PARTY, and one in
    /// neither is IDLE.
    /// </summary>
    public CardState GetGVGCardState(CardItem item)
    {
        CardState state = CardState.IDLE;

        List<PartyItem> list = ModuleBase<PartyModule>.Instance.ListCardPartys(item.UniqueID, PartyType.Common); // 副队伍
        if (list != null && list.Count != 0)
        {
            state = CardState.SUB_PARTY;
        }

        PartyItem gvgCardItem = ModuleBase<GuildWarModule>.Instance.GuildWarParty; // GVG
        if (gvgCardItem != null && gvgCardItem.Contains(item.UniqueID))
        {
            state = CardState.GVG_PARTY;
        }

        return state;
    }

    public void UpdateAllCardState()
    {
        foreach (var item in cardList)
        {
            item.ChangeState(GetCardState(item));
        }
    }

    /// <summary>
    /// 切换单个卡牌状态
    /// </summary>
    public void UpdateCardState(List<long> cardUIDs, CardState state)
    {
        // Applies one fixed state to each listed UID. UIDs with no matching card are skipped.
        foreach (var uid in cardUIDs)
        {
            UpdateCardState(uid, state);
        }
    }

    /// <summary>
    /// Re-derives each listed card's state with GetCardState instead of using a fixed value.
    /// </summary>
    public void UpdateCardState(List<long> cardUIDs)
    {
        foreach (var uid in cardUIDs)
        {
            UpdateCardState(uid);
        }
    }

    public void UpdateCardState(long cardUID, CardState state)
    {
        CardItem cardItem = FindCardByUID(cardUID);
        if (cardItem != null)
        {
            cardItem.ChangeState(state);
        }
    }

    public void UpdateCardState(long cardUID)
    {
        CardItem cardItem = FindCardByUID(cardUID);
        if (cardItem != null)
        {
            cardItem.ChangeState(GetCardState(cardItem));
        }
    }

    /// <summary>
    /// The common-party check runs after the guild-war check and overrides it. A card in any common
    /// party is MAIN_PARTY if one of those parties has the selected GroupIndex, and SUB_PARTY
    /// otherwise. A card that is only in the guild-war party is also SUB_PARTY. A card in no party
    /// stays IDLE.
    /// </summary>
    public CardState GetCardState(CardItem item)
    {
        CardState state = CardState.IDLE;

        PartyItem gvgCardItem = ModuleBase<GuildWarModule>.Instance.GuildWarParty; // GVG
        if (gvgCardItem != null && gvgCardItem.Contains(item.UniqueID))
        {
            state = CardState.SUB_PARTY;
        }

        List<PartyItem> list = ModuleBase<PartyModule>.Instance.ListCardPartys(item.UniqueID, PartyType.Common);
        if (list != null && list.Count != 0) // 副队伍
        {
            foreach (var partyItem in list)
            {
                // 主小队
                if (partyItem.GroupIndex == ModuleBase<PartyModule>.Instance.SelectedPartyIndex)
                {
                    state = CardState.MAIN_PARTY;
                    break;
                }
            } // end foreach
            if (state != CardState.MAIN_PARTY)
            {
                state = CardState.SUB_PARTY;
            }
        }
        
        return state;
    }
    #endregion 卡牌状态
    #endregion 卡牌逻辑处理

    #region 服务器推送卡包信息更新
    /// <summary>
    /// Receives both single and batch sale replies. Result 1500 needs no work here, and any other
    /// code shows an error popup.
    /// </summary>
    private void SellResultHandler(ServerServiceEvent evt)
    {
        GameServerRes response = (GameServerRes)evt.data;
        if ((int)response.iResultValue == 1500)	// success
        {
        }
        else
        {
            PopupError(response.iResultValue);
        }
    }

    /// <summary>
    /// Applies per-card change notifications from any server response. The outer key is a card UID
    /// as a string and the inner keys name the notification type. Nothing is applied before the
    /// first full card bag has arrived. OnSyncDataUpdated fires once after every entry is
    /// processed, even if none changed anything, while AddCard and RemoveCard also fire
    /// OnCardListUpdated for each change.
    /// </summary>
    public override void UpdateSyncData(GameServerRes res)
    {
        MutipleNotifyInfo<NotifyCardInfo, long> notifyInfo = res.CardNotifyInfo;

        if (notifyInfo == null || notifyInfo.dicMultipleNotifyInfo == null)
        {
            return;
        }

        if (!IsInitialized)
        {
            return;
        }

        foreach (var kvp in notifyInfo.dicMultipleNotifyInfo)
        {
            long uid;
            if (!Int64.TryParse(kvp.Key, out uid))
            {
                UnityEngine.Debug.LogWarning("Sync card data fail, can't convert uniqueID to Int64");
                continue;
            }

            foreach (var subKvp in kvp.Value.dicNotifyInfo)
            {
                NotifyCardInfo.NotifyType type = (NotifyCardInfo.NotifyType)(Int16)Enum.Parse(typeof(NotifyCardInfo.NotifyType), subKvp.Key);
                switch (type)
                {
                    case NotifyCardInfo.NotifyType.CardAdd:
                        // For CardAdd the value is the card ID, converted to an int.
                        AddCard(uid, Convert.ToInt32(subKvp.Value));
                        break;

                    case NotifyCardInfo.NotifyType.CardRemove:
                        RemoveCard(uid);
                        break;

                    case NotifyCardInfo.NotifyType.Exp:
                        CardItem expItem = FindCardByUID(uid);
                        if (expItem != null)
                        {
                            expItem.UpdateExp(Convert.ToInt32(subKvp.Value));
                        }
                        else
                        {
                            UnityEngine.Debug.LogWarning("Can't update card exp, card not found, uid=" + uid);
                        }
                        break;

                    case NotifyCardInfo.NotifyType.Rare:
                        CardItem rareItem = FindCardByUID(uid);
                        if (rareItem != null)
                        {
                            rareItem.UpdateRare(Convert.ToInt32(subKvp.Value));
                        }
                        else
                        {
                            UnityEngine.Debug.LogWarning("Can't update card grade, card not found, uid=" + uid);
                        }
                        break;
                    // Leader-skill updates for an unknown UID are ignored without a warning,
                    // unlike the Exp and Rare cases.
                    case NotifyCardInfo.NotifyType.LeaderSkill:
                        {
                            CardItem item = FindCardByUID(uid);
                            if (item != null)
                            {
                                item.UpdateLeaderSkill((int)subKvp.Value);
                            }
                        }
                        break;
                    case NotifyCardInfo.NotifyType.LeaderSkill2:
                        {
                            CardItem item = FindCardByUID(uid);
                            if (item != null)
                            {
                                item.UpdateLeaderSkil2((int)subKvp.Value);
                            }
                        }
                        break;
                    // All three enhance slots share one handler and pass the notification type
                    // through, so the card can tell which slot changed.
                    case NotifyCardInfo.NotifyType.EnhanceEquipment1: // 强化
                    case NotifyCardInfo.NotifyType.EnhanceEquipment2: // 强化
                    case NotifyCardInfo.NotifyType.EnhanceEquipment3: // 强化
                        {
                            CardItem item = FindCardByUID(uid);
                            if (item != null)
                            {
                                item.UpdateEnhanceExp(type, (int)subKvp.Value);
                            }
                        }
                        break;
                    // Each equipment slot notification maps to an ItemType: 1 to Material, 2 to
                    // Weapon, 3 to Armour, 4 to Ring, 5 to Necklance, 6 to Boot, 7 to ShengQi and
                    // 8 to Treasure. The value is converted to an int and passed with that type to
                    // UpdateEquipment.
                    case NotifyCardInfo.NotifyType.ItemEquipment1:
                    case NotifyCardInfo.NotifyType.ItemEquipment2:
                    case NotifyCardInfo.NotifyType.ItemEquipment3:
                    case NotifyCardInfo.NotifyType.ItemEquipment4:
                    case NotifyCardInfo.NotifyType.ItemEquipment5:
                    case NotifyCardInfo.NotifyType.ItemEquipment6:
                    case NotifyCardInfo.NotifyType.ItemEquipment7:
                    case NotifyCardInfo.NotifyType.ItemEquipment8:
                        {
                            CardItem item = FindCardByUID(uid);
                            if (item != null)
                            {
                                ItemType itemType = ItemType.None;
                                if (type == NotifyCardInfo.NotifyType.ItemEquipment1)
                                {
                                    itemType = ItemType.Material;
                                }
                                else if (type == NotifyCardInfo.NotifyType.ItemEquipment2)
                                {
                                    itemType = ItemType.Weapon;
                                }
                                else if (type == NotifyCardInfo.NotifyType.ItemEquipment3)
                                {
                                    itemType = ItemType.Armour;
                                }
                                else if (type == NotifyCardInfo.NotifyType.ItemEquipment4)
                                {
                                    itemType = ItemType.Ring;
                                }
                                else if (type == NotifyCardInfo.NotifyType.ItemEquipment5)
                                {
                                    itemType = ItemType.Necklance;
                                }
                                else if (type == NotifyCardInfo.NotifyType.ItemEquipment6)
                                {
                                    itemType = ItemType.Boot;
                                }
								else if (type == NotifyCardInfo.NotifyType.ItemEquipment8)
								{
									itemType = ItemType.Treasure;
								}
                                else if (type == NotifyCardInfo.NotifyType.ItemEquipment7)
                                {
                                    itemType = ItemType.ShengQi;
                                }
                                else
                                {
                                    UnityEngine.Debug.LogWarning("Can't update card equipment, card not found, uid=" + uid);
                                    // This break leaves the switch, not the loop, so processing
                                    // continues with the next notification.
                                    break;
                                }

                                item.UpdateEquipment(Convert.ToInt32(subKvp.Value), itemType);
                            }
                            else
                            {
                                UnityEngine.Debug.LogWarning("Can't update card equipment, card not found, uid=" + uid);
                            }
                        }
                        break;
                    // Before the card takes its new cheer value, any card whose CheerCardUid
                    // points at this card is reset to 0. 0 is read as "no cheer card" by the cheer
                    // helpers below.
                    case NotifyCardInfo.NotifyType.CheerCardUid:
                        {
                            CardItem item = FindCardByUID(uid);
                            if (item == null)
                            {
                                UnityEngine.Debug.LogWarning("Can't update card cheer, card not found, uid=" + uid);
                                break;
                            }
                            cardList.ForEach(c =>
                            {
                                if (c.CheerCardUid == item.UniqueID)
                                {
                                    c.CheerCardUid = 0;
                                }
                            });

                            item.CheerCardUid = subKvp.Value;
                        }
                        break;
                        
                    default:
                        break;
                }
            }
        }

        if (OnSyncDataUpdated != null)
            OnSyncDataUpdated();
    }
    #endregion 服务器推送卡包信息更新

    #region 卡牌资料库类
    #region 卡牌资料库第一次无红点提示
    /// <summary>
    /// 是否为新获得的卡牌(资料库中没有记录或标记为新卡)，用于红点提示
    /// </summary>
    public bool IsNewCard(int nCardID)
    {
        // Returns true when the card ID has never been recorded (no entry) or is marked 2 (newly
        // obtained). It returns false when the entry is 1 (viewed), when the ID is not positive,
        // or before Startup has bound the table.
        if (dicCarGetStatus == null)
        {
            return false;
        }
        if (nCardID <= 0)
        {
            return false;
        }
        short cardStatus = 0;
        if (dicCarGetStatus.TryGetValue(nCardID.ToString(), out cardStatus))
        {
            if (cardStatus == (short)2)
            {
                return true;
            }
        }
        else
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 当抽抽到卡牌，判断如果资料库中没有此卡牌ID，代表第一次抽到此卡
    /// </summary>
    public void GetNewCard(int nCardID)
    {
        // Only records status 2 for an ID the table has never seen. An existing 1 is never turned
        // back into 2.
        if (dicCarGetStatus == null)
        {
            return;
        }
        if (nCardID <= 0)
        {
            return;
        }

        if (dicCarGetStatus.ContainsKey(nCardID.ToString()))
        {
            return;
        }
        dicCarGetStatus.Add(nCardID.ToString(), 2);
    }

    /// <summary>
    /// 更新资料库中所有的卡牌，实时更新标识，已经查看过，不再是最新的卡牌
    /// </summary>
    public void UpdataCardGetStatus()
    {
        // Marks every recorded card as viewed (1) and then saves the table. The keys are copied to
        // a separate list first, so the dictionary isn't written to while it is being enumerated.
        if (dicCarGetStatus == null || dicCarGetStatus.Count <= 0)
        {
            return;
        }

        List<string> tempList = new List<string>();

        foreach (KeyValuePair<string, short> dic in dicCarGetStatus)
        {
            if (string.IsNullOrEmpty(dic.Key))
            {
                continue;
            }
            tempList.Add(dic.Key);
        }

        foreach (string cardID in tempList)
        {
            if (string.IsNullOrEmpty(cardID))
            {
                continue;
            }
            if (dicCarGetStatus.ContainsKey(cardID))
            {
                dicCarGetStatus[cardID] = 1;
            }
        }

        SaveCardGetStatus();
    }

    /// <summary>
    /// 储存Dic 
    /// </summary>
    public void SaveCardGetStatus()
    {
        // Writes the table reference back to LocalData. An empty table is skipped, and the bound
        // instance is already the one LocalData holds.
        if (dicCarGetStatus == null || dicCarGetStatus.Count <= 0)
        {
            return;
        }

        ModuleBase<PlayerDataModule>.Instance.LocalData.CardGetStatus = dicCarGetStatus;
    }
    #endregion 卡牌资料库第一次无红点提示

    #region 卡牌资料库界面记录，本地储存信息
    /// <summary>
    /// 设置面板信息储存
    /// </summary>
    /// <param name="panelType">点击那个面板进行设置</param>
    /// <param name="cardSortType">按照什么类型进行排序</param>
    public void SetPanelSortType(CardListType panelType, CardSortType cardSortType)
    {
        int nPanelType = (int)panelType;
        int nCardSortType = (int)cardSortType;
        // Panel values are limited to 0 to 11 and sort values to 0 to 9. Anything outside is
        // ignored without storing.
        if (nPanelType < 0 || nPanelType >= 12)
        {
            return;
        }
        if (nCardSortType < 0 || nCardSortType >= 10)
        {
            return;
        }
        if (ModuleBase<PlayerDataModule>.Instance.LocalData.CardListPanelSortType == null)
        {
            ModuleBase<PlayerDataModule>.Instance.LocalData.CardListPanelSortType = new Dictionary<string, short>();
        }

        // Keyed by the panel number as a string, with the sort type stored as a short. A later
        // call for the same panel overwrites the earlier choice.
        if (ModuleBase<PlayerDataModule>.Instance.LocalData.CardListPanelSortType.ContainsKey(nPanelType.ToString()))
        {
            ModuleBase<PlayerDataModule>.Instance.LocalData.CardListPanelSortType[nPanelType.ToString()] = (short)nCardSortType;
        }
        else
        {
            ModuleBase<PlayerDataModule>.Instance.LocalData.CardListPanelSortType.Add(nPanelType.ToString(), (short)nCardSortType);
        }
    }

    /// <summary>
    /// 根据当前点击的面板，判断上一次选中了那种类型
    /// </summary>
    /// <param name="panelType">点击那个面板进行设置</param>
    public int GetPanelSortType(CardListType panelType)
    {
        // Falls back to 0 for an out-of-range panel, for a missing table, or for a panel with no
        // saved choice, since TryGetValue leaves the out value at 0 on a miss.
        int nPanelType = (int)panelType;
        if (nPanelType < 0 || nPanelType >= 12)
        {
            return 0;
        }
        if (ModuleBase<PlayerDataModule>.Instance.LocalData.CardListPanelSortType == null)
        {
            return 0;
        }
        short nCardSortType = 0;
        ModuleBase<PlayerDataModule>.Instance.LocalData.CardListPanelSortType.TryGetValue(nPanelType.ToString(), out nCardSortType);
        return nCardSortType;
    }
    #endregion 卡牌资料库界面记录，本地储存信息
    #endregion 卡牌资料库类

    #region 新卡牌标记记录
    /// <summary>
    /// 是否属于本次抽卡而获得新的卡牌
    /// </summary>
    public bool IsNewGet(long uniqueID)
    {
        // True only for UIDs that AddCard recorded since the last ClearNewCardList.
        if (ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList == null || ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList.Count <= 0)
        {
            return false;
        }

        return ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList.Contains(uniqueID);
    }

    /// <summary>
    /// 清理新卡列表
    /// </summary>
    public void ClearNewCardList()
    {
        if (ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList == null || ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList.Count <= 0)
        {
            return;
        }

        ModuleBase<PlayerDataModule>.Instance.LocalData.newCardUIDList.Clear();
    }
    #endregion 判断新卡牌 

    #region 卡牌助战相关
    /// <summary>
    /// 获取助战值
    /// </summary>
    /// <param name="MainCard">上阵的卡牌</param>
    /// <param name="type">助战属性</param>
    public int GetExtendCheerCardValue(CardItem MainCard, CardItem.AttributeModify type)
    {
        // Looks up the main card's cheer card by UID and asks it for its cheer bonus to one
        // attribute. The cheer card is told whether it shares the main card's MagicField and Role.
        // A missing cheer card, or an attribute other than HP, ATTACK or DEFENCE, gives 0. The
        // extra value passed by ref is not used afterwards.
        if (MainCard == null || MainCard.CheerCardUid == 0)
        {
            return 0;
        }

        CardItem cheerCard = FindCardByUID(MainCard.CheerCardUid);
        if (cheerCard == null)
        {
            return 0;
        }

        bool isMagicField = MainCard.MagicField == cheerCard.MagicField ? true : false;
        bool isRole = MainCard.Role == cheerCard.Role ? true : false;
        int incoreValue = 0;
        if (type == CardItem.AttributeModify.HP)
        {
            return cheerCard.GetCheerHP(isMagicField, isRole, ref incoreValue);
        }
        else if (type == CardItem.AttributeModify.ATTACK)
        {
            return cheerCard.GetCheerAtk(isMagicField, isRole, ref incoreValue);
        }
        else if (type == CardItem.AttributeModify.DEFENCE)
        {
            return cheerCard.GetCheerDef(isMagicField, isRole, ref incoreValue);
        }

        return 0;
    }

    /// <summary>
    /// Same calculation as GetExtendCheerCardValue, but the cheer card is passed in directly. It
    /// doesn't have to be in this player's list or be assigned to the main card.
    /// </summary>
    public int GetOtherExtendCheerCardValue(CardItem MainCard, CardItem CheerCard, CardItem.AttributeModify type)
    {
        if (MainCard == null || CheerCard == null)
        {
            return 0;
        }

        bool isMagicField = MainCard.MagicField == CheerCard.MagicField ? true : false;
        bool isRole = MainCard.Role == CheerCard.Role ? true : false;
        int incoreValue = 0;
        if (type == CardItem.AttributeModify.HP)
        {
            return CheerCard.GetCheerHP(isMagicField, isRole, ref incoreValue);
        }
        else if (type == CardItem.AttributeModify.ATTACK)
        {
            return CheerCard.GetCheerAtk(isMagicField, isRole, ref incoreValue);
        }
        else if (type == CardItem.AttributeModify.DEFENCE)
        {
            return CheerCard.GetCheerDef(isMagicField, isRole, ref incoreValue);
        }

        return 0;
    }

    /// 卡牌是否被助战了
    public bool IsCardCheered(CardItem card)
    {
        // True when any card in the list names this card as its cheer card. The card must be
        // non-null and the list initialized.
        foreach (var item in CardList)
        {
            if (item.CheerCardUid == card.UniqueID)
            {
                return true;
            }
        }
        return false;
    }

    /// 助战卡牌费用(n_SUPPORT_COST)
    public int GetCheerCardCost(CardItem card)
    {
        // Returns the cheer card's n_SUPPORT_COST, or 0 when no cheer card is set or its UID isn't
        // found.
        if (card.CheerCardUid == 0)
            return 0;

        CardItem cheerCard = FindCardByUID(card.CheerCardUid);

        if (cheerCard != null) return cheerCard.Data.n_SUPPORT_COST;

        return 0;
    }

    /// 助战卡牌技能ID(n_SUPPORT_SKILL)
    public int GetCheerCardSupportSkillIDByCondition(CardItem card)
    {
        if (card.CheerCardUid == 0)
            return 0;
        CardItem cheerCard = FindCardByUID(card.CheerCardUid);

        if (cheerCard == null || cheerCard.SupportSkillData == null)
            return 0;

        bool allPassed = true;

        // Checks cheer-skill conditions 0, 1 and 2 in order and stops at the first one that fails.
        // The support skill ID is returned only if all three pass, otherwise 0.
        for (int i = 0; i < 3; i++)
        {
            allPassed = allPassed && cheerCard.CheckCheerSkillCondition(i);

            if (allPassed == false)
                break;
        }
        return allPassed ? cheerCard.SupportSkillData.n_SUPPORT_SKILL : 0;
    }

    #region 网络处理
    private void CheerCardHandler(object data)
    {

    }
    #endregion
    #endregion
    #endregion 公共方法
}
