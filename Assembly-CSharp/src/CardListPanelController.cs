/*
 * Shows the player's card collection in a scrollable selector and reconfigures it for one of
 * several purposes (browsing, selling, picking materials, choosing a helper card, and so on)
 * chosen by the CardPanelOption passed to Show. Show stores that option in lastOption; OnShow then
 * reloads the card list from CardModule, resolves the option's card IDs into CardItems, applies
 * the per-type state, restores the saved selection and sort order, and starts a coroutine that
 * restores the saved scroll position. Selection changes either jump straight to a detail page or
 * update the Confirm button and the price and chip totals. Confirm, remove and sell actions hand
 * the result back through UIManager. OnHideLater saves the sort choice and, for selling, the
 * selected IDs, so that reopening without an option restores them.
 */
using DivinaMProtocol;

using Galnevia.Common;

using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class CardListPanelController : UIViewContainer
{
	/// <summary>
	/// UI text IDs passed to ConstDataUtil.GetUIText by the Title getter; several purposes share
	/// the same ID.
	/// </summary>
	private const int TEXT_EVOLVE_TITLE = 559;
	private const int TEXT_SELECT_TITLE = 559;
    private const int TEXT_DEFAULT_TITLE = 586;
	private const int TEXT_SELL_TITLE = 50;
	private const int TEXT_FUSION_TITLE = 559;
	private const int TEXT_AGENT_TITLE = 656;
	private const int TEXT_STRENGTHEN_TITLE = 559;

	public UISprite BackGround;

    public CardSelector CardSelectorView;
    public DNMText CardNumField;
	public TypeSelector SortSelector;
	public TypeSelector FilterSelector;
	public UIButton ConfirmBtn;
	public UIView ConfirmSoldView;
	public UIView ConfirmSoldViewOneCard;
	public UIView ConfirmSoldViewTwoCard;
	public UIView ConfirmSoldViewThreeCard;
	public UIView ConfirmSoldViewFourCard;
	public UIView ConfirmSoldViewFiveCard;
	public UIButton SellBtn;
	public UIButton CleanSelectionBtn;
	public UILabel SellSwitchField;
	public UILabel InfoField;

    /// <summary>
    /// Option used for the current showing. It is kept across hides, so a later Show with a null or
    /// non-CardPanelOption argument reuses it.
    /// </summary>
    private CardPanelOption lastOption;
    /// <summary>
    /// Current panel purpose; UpdateState sets it, and Show sets it early only for SelectGuildWar.
    /// </summary>
    private CardListType type;
    /// <summary>
    /// Starts true and is set true again at the end of modifyPanelClipping; CheckCreated reports
    /// ready only while it is true.
    /// </summary>
    private bool isUpdateClipping = true;
	public UnityEngine.GameObject objInfoMoney;
	public UnityEngine.GameObject objInfoChip;
	public UILabel labelChip;

    #region Public Method

    public CardListType Type
    {
        get { return type; }
    }

    protected override void OnReset()
    {
        CardSelectorView.Clean();
    }
	
    #endregion

	#region Private Method

    /// <summary>
    /// Hooks the button, card module, selector and sort/filter events, and fills both type
    /// selectors before base.Awake runs. Handlers are in place before any base setup.
    /// </summary>
    protected override void Awake()
    {
        UIEventListener.Get(CleanSelectionBtn.gameObject).onClick += CleanSelectionHandler;
        UIEventListener.Get(SellBtn.gameObject).onClick += SellHandler;
        UIEventListener.Get(ConfirmBtn.gameObject).onClick += ConfirmHandler;

        // CardModule is a shared singleton, so this subscription is removed in OnDestroy.
        ModuleBase<CardModule>.Instance.OnCardListUpdated += CardListUpdatedHandler;

        CardSelectorView.OnRemoveClick += SelectRemoveHandler;
        CardSelectorView.OnSelectedListChanged += SelectionChangeHandler;

        CardSelectorView.OnLockClick += OnLockClickHandler;

        CardSelectorView.Option = new CardSelectorOption();

        SortSelector.OnSelectionChanged += SortSelectionChangedHandler;
        SortSelector.DataProvider = ModuleBase<CardModule>.Instance.ListSortItem();

        FilterSelector.OnSelectionChanged += FilterSelectionChangedHandler;
        FilterSelector.DataProvider = ModuleBase<SocialModule>.Instance.ListFilterItem();

        //存放坐標修正
        var posMoney = objInfoMoney.transform.localPosition;
        // Only the x coordinate is replaced; y and z keep their scene values.
        objInfoMoney.transform.localPosition = new Vector3(-290, posMoney.y, posMoney.z);
        var posSell = SellBtn.transform.localPosition;
        SellBtn.transform.localPosition = new Vector3(163, posSell.y, posSell.z);
        var posClean = CleanSelectionBtn.transform.localPosition;
        CleanSelectionBtn.transform.localPosition = new Vector3(346, posClean.y, posClean.z);

        base.Awake();
    }

    protected override void Start()
    {
        // Marks the selector panel's widgets as static for NGUI, so the panel does not check them
        // for movement every frame.
        CardSelectorView.Panel.widgetsAreStatic = true;

        base.Start();
    }

    /// <summary>
    /// Selection-picking purposes return the selected cards to the previous page as an array. Agent
    /// instead sends the first selected card to SocialModule, unless it is already the helper card.
    /// After either path, the scroll offset is saved under UIName.CardList so StartReposition can
    /// restore it next time.
    /// </summary>
    private void ConfirmHandler(GameObject go)
    {
        switch (type)
        {
            case CardListType.Select:

                Singleton<UIManager>.Instance.OpenPrevPage(CardSelectorView.SelectedList.ToArray());

                break;
            case CardListType.Agent:

                if (CardSelectorView.SelectedList != null)
                {
                    CardItem card = CardSelectorView.SelectedList[0];

                    if (card != null && !card.IsPlayerAgent())
                    {
                        // AgentState is passed as a delegate argument; SetAgentCard decides when
                        // and whether to call it.
                        ModuleBase<SocialModule>.Instance.SetAgentCard(card.UniqueID, AgentState);
                    }
                }

                break;

            case CardListType.ChangeSkill:

                Singleton<UIManager>.Instance.OpenPrevPage(CardSelectorView.SelectedList.ToArray());

                break;
            case CardListType.AssignSkill:

                Singleton<UIManager>.Instance.OpenPrevPage(CardSelectorView.SelectedList.ToArray());

                break;
            case CardListType.FusionMaterial:

                Singleton<UIManager>.Instance.OpenPrevPage(CardSelectorView.SelectedList.ToArray());

                break;
            case CardListType.EvolveMaterial:

                Singleton<UIManager>.Instance.OpenPrevPage(CardSelectorView.SelectedList.ToArray());

                break;
            case CardListType.SelectGuildWar:

                Singleton<UIManager>.Instance.OpenPrevPage(CardSelectorView.SelectedList.ToArray());

                break;
        }

        // Each link is checked before NowRelatePosition is read.
        if (CardSelectorView != null &&
            CardSelectorView.ScrollView != null &&
            CardSelectorView.ScrollView.panel != null)
        {
            Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.CardList, CardSelectorView.NowRelatePosition.y);            
        }
    }

    private void CleanSelectionHandler(GameObject go)
    {
        CardSelectorView.CleanSelection();
    }

    /// <summary>
    /// Chooses a confirmation popup by how many cards are selected: 1, 2 and 3 get their own views,
    /// 4 to 6 share ConfirmSoldViewFourCard, and 7 or more use ConfirmSoldView. For example, 5
    /// selected cards open ConfirmSoldViewFourCard. An empty selection, or an unassigned view,
    /// opens nothing.
    /// </summary>
    private void SellHandler(GameObject go)
    {
        if (CardSelectorView.SelectedList == null || CardSelectorView.SelectedList.Count <= 0)
        {
            return;
        }

        UIView view = null;

        switch (CardSelectorView.SelectedList.Count)
        {
            case 1:
                view = ConfirmSoldViewOneCard;
                break;
            case 2:
                view = ConfirmSoldViewTwoCard;
                break;
            case 3:
                view = ConfirmSoldViewThreeCard;
                break;
            case 4:
            case 5:
            case 6:
                view = ConfirmSoldViewFourCard;
                break;
            default:
                view = ConfirmSoldView;
                break;
        }

        if (view == null)
        {
            return;
        }

        view.gameObject.SetActive(true);
        // The popup receives the live selected list, not a copy made here.
        Singleton<UIManager>.Instance.Popup(view, CardSelectorView.SelectedList, false, false, false);
    }

    /// <summary>
    /// Turns card unique IDs into CardItems from the selector's current data. It returns null for a
    /// null or empty list. IDs with no matching card are skipped, so [10, 20] with no card 20 gives
    /// a one-item list. The data provider must already be set, which OnShow ensures by calling
    /// UpdateCardList first.
    /// </summary>
    private List<CardItem> ConvertToCardList(List<long> source)
    {
        if (source == null || source.Count == 0)
        {
            return null;
        }

        List<CardItem> result = new List<CardItem>(source.Count);

        foreach (var uid in source)
        {
            CardItem item = CardSelectorView.FindCardItemByUID(uid);

            if (item != null)
            {
                result.Add(item);
            }
        }

        return result;
    }

    /// <summary>
    /// Stores the sort index chosen on the selector as this purpose's sort type. For Sell, it also
    /// copies the selected card IDs into lastOption.SelectedList, reusing or creating that list, so
    /// a later Show without an option reselects them in OnShow. It then detaches the card data and
    /// asks CardModule to clear new-card marks and save card status.
    /// </summary>
    protected override void OnHideLater()
    {
        ModuleBase<CardModule>.Instance.SetPanelSortType(lastOption.Type, (CardSortType)SortSelector.TypeListView.SelectedIndex);

        if (lastOption.Type == CardListType.Sell)
        {
            if (lastOption.SelectedList != null)
            {
                lastOption.SelectedList.Clear();
            }
            else
            {
                lastOption.SelectedList = new List<long>();
            }

            foreach (CardItem item in CardSelectorView.SelectedList)
            {
                lastOption.SelectedList.Add(item.UniqueID);
            }
        }

        CardSelectorView.DataProvider = null;

        ModuleBase<CardModule>.Instance.ClearNewCardList();
        ModuleBase<CardModule>.Instance.CommandSaveCardStatus();
    }

    /// <summary>
    /// A null or non-CardPanelOption argument falls back to lastOption, or to a default option on
    /// the first show. The original info is still passed to base.Show; OnShow reads lastOption
    /// instead.
    /// </summary>
    public override void Show(object info, Action<UIView> callback, bool useTransition)
    {
        CardPanelOption option = info as CardPanelOption;

        if (option == null)
        {
            if (lastOption != null)
            {
                option = lastOption;
            }
            else
            {
                option = new CardPanelOption();
            }
        }

        lastOption = option;

        // OnShow calls UpdateCardList before UpdateState sets type. Setting it here makes that
        // first refresh take the guild-war branch (UpdateGVGCardState).
        if (lastOption.Type == CardListType.SelectGuildWar)
        {
            type = lastOption.Type;
        }

        base.Show(info, callback, useTransition);
    }

    /// <summary>
    /// Order matters here. The card list is loaded first so UID lookups can succeed. UpdateState
    /// then applies the purpose's selector limits before the stored IDs are reselected. Refresh,
    /// SetDirty and RestrictWithinBounds run after the data and selection are final.
    /// </summary>
    protected override void OnShow(object info)
    {
        UpdateCardList();

        // FindCardItemByUID is given the raw IDs from the option; unmatched IDs give whatever that
        // lookup returns.
        CardSelectorView.RemoveTarget = CardSelectorView.FindCardItemByUID(lastOption.RemoveTarget);
        CardSelectorView.ExcludeCostTarget = CardSelectorView.FindCardItemByUID(lastOption.ExcludeCostTarget);
        CardSelectorView.ExcludeList = ConvertToCardList(lastOption.ExcludeList);

        UpdateState(lastOption.Type);

        CardSelectorView.CleanSelection();

        if (lastOption.SelectedList != null)
        {
            foreach (var uid in lastOption.SelectedList)
            {
                CardSelectorView.Select(CardSelectorView.FindCardItemByUID(uid));
            }
        }

        CardSelectorView.Invalidate(true);
        CardSelectorView.Refresh(true);

        CardSelectorView.Panel.SetDirty();
        CardSelectorView.ScrollView.RestrictWithinBounds(true);

        // Restores the sort type saved for this purpose by OnHideLater.
        SortSelector.TypeListView.SelectedIndex = (int)ModuleBase<CardModule>.Instance.GetPanelSortType(lastOption.Type);
        
        StartCoroutine(StartReposition());
    }

    /// <summary>
    /// Waits until the end of the frame so the refreshed list has been laid out, then scrolls back
    /// to the offset saved under UIName.CardList. EvolveMaterial never restores. A saved value of 0
    /// means no move. A saved value above MaxPosition.y is clamped to it, so a saved 900 with a
    /// maximum of 600 moves to 600.
    /// </summary>
    private IEnumerator StartReposition()
    {
        yield return new WaitForEndOfFrame();

        if (lastOption.Type == CardListType.EvolveMaterial)
        {
            yield break;
        }

        var scrollBarPosition = Singleton<UIManager>.Instance.GetPreviousScrollBarPosition(UIName.CardList);
        if (scrollBarPosition != 0)
        {
            Vector3 v = CardSelectorView.MaxPosition;
            if (v.y < scrollBarPosition)
                scrollBarPosition = v.y;

            CardSelectorView.MoveToPosition(new Vector3(0, scrollBarPosition), false);
        }
       
    }
  
    /// <summary>
    /// Reports creation as finished only when the base check passes and no clipping adjustment is
    /// pending.
    /// </summary>
    public override bool CheckCreated()
    {
        return base.CheckCreated() && this.isUpdateClipping == true;
    }

    /// <summary>
    /// Waits one frame, re-anchors the selector panel and resets its scroll position, then waits
    /// another frame before reading the clip region. The z and w of baseClipRegion (NGUI's width
    /// and height) are floored, so 640.7 by 480.2 becomes 640 by 480. isUpdateClipping is set true
    /// only after the new region is assigned.
    /// </summary>
    private IEnumerator modifyPanelClipping()
    {
        yield return new WaitForEndOfFrame();

        CardSelectorView.gameObject.GetComponent<UIPanel>().UpdateAnchors();
        var scrollView = CardSelectorView.gameObject.GetComponent<UIScrollView>();
        scrollView.ResetPosition();

        yield return new WaitForEndOfFrame();

        Vector4 clipping = scrollView.panel.baseClipRegion;

        clipping.w = Mathf.Floor(clipping.w);
        clipping.z = Mathf.Floor(clipping.z);
        scrollView.panel.baseClipRegion = clipping;

        isUpdateClipping = true;
    }

	#endregion 
	

    #region Dynamic Methods

    /// <summary>
    /// Maps the current purpose to a localized title. Any purpose with no case, such as
    /// EvolveMaterial, yields null.
    /// </summary>
    public override string Title
    {
        get
        {
            String title = null;
            switch (type)
            {
                case CardListType.Default:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_DEFAULT_TITLE);
                    break;

                case CardListType.Select:
					title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_SELECT_TITLE);
                    break;

                case CardListType.Sell:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_SELL_TITLE);
                    break;

                case CardListType.Fusion:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_FUSION_TITLE);
                    break;

				case CardListType.Strngthen:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_STRENGTHEN_TITLE);
                    break;

				case CardListType.Agent:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_AGENT_TITLE);
                    break;

                case CardListType.ChangeSkill:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_SELECT_TITLE);
                    break;

                case CardListType.AssignSkill:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_SELECT_TITLE);
                    break;
                case CardListType.FusionMaterial:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_SELECT_TITLE);
                    break;

                case CardListType.Evolve:
                    title = ConstDataUtil.GetUIText(TEXT_EVOLVE_TITLE);
                    break;

                case CardListType.SelectGuildWar:
                    title = ConstDataUtil.GetUIText(CardListPanelController.TEXT_SELECT_TITLE);
                    break;
            }

            return title;
        }
    }
	
    #endregion 
	

    /// <summary>
    /// Detaches from the CardModule singleton, which would otherwise keep calling into this
    /// destroyed panel.
    /// </summary>
    void OnDestroy()
    {
        ModuleBase<CardModule>.Instance.OnCardListUpdated -= CardListUpdatedHandler;
    }

    /// <summary>
    /// Any card list change from CardModule triggers a full reload of the selector data and the
    /// card count.
    /// </summary>
    private void CardListUpdatedHandler(List<CardItem> cardList)
    {
        UpdateCardList();
    }

    /// <summary>
    /// Sets type, hides all optional widgets with Clean, and then lets each purpose's state method
    /// re-enable what it needs. ChangeSkill, AssignSkill, FusionMaterial and EvolveMaterial reuse
    /// SelectState. The final SelectionChangeHandler call brings the Confirm button and totals in
    /// line with the current selection.
    /// </summary>
    private void UpdateState(CardListType type)
    {
        this.type = type;

        Clean();

        switch (type)
        {
            case CardListType.Default:
                DefaultState();
                break;

            case CardListType.Select:
                SelectState();
                break;

            case CardListType.Sell:
                SellState();
                break;

            case CardListType.Fusion:
                FusionState();
                break;

            case CardListType.Evolve:
                EvolveState();
                break;

            case CardListType.Agent:
                AgentState();
                break;

             case CardListType.Strngthen:
                StrengthenState();
                break;
            case CardListType.ChangeSkill:
                SelectState();
                break;
            case CardListType.AssignSkill:
                SelectState();
                break;
            case CardListType.FusionMaterial:
                SelectState();
                break;
            case CardListType.EvolveMaterial:
                SelectState();
                break;
            case CardListType.SelectGuildWar:
                SelectGuildWarState();
                break;
        }

        SelectionChangeHandler(CardSelectorView.SelectedList);
    }

    private void Clean()
    {
        NGUITools.SetActive(InfoField.transform.parent.gameObject, false);
        NGUITools.SetActive(ConfirmBtn.gameObject, false);
        NGUITools.SetActive(SellBtn.gameObject, false);
        NGUITools.SetActive(CleanSelectionBtn.gameObject, false);
        NGUITools.SetActive(objInfoChip, false);
    }

    /// <summary>
    /// Default, Fusion, Evolve and Strngthen act on a single tap: they save the scroll offset and
    /// open the matching page with the first selected card. The select-style purposes only toggle
    /// Confirm and refresh the labels. Sell shows the summed price and the summed chip value.
    /// </summary>
    private void SelectionChangeHandler(List<CardItem> selectedList)
    {
        switch (type)
        {
            case CardListType.Default:

                if (selectedList.Count > 0)
                {
                    Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.CardList, CardSelectorView.NowRelatePosition.y);
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.MyCardDetail, selectedList[0]);
                }

                break;

            case CardListType.Select:

                ConfirmBtn.isEnabled = (selectedList.Count > 0);

                // GetSelectInfo always returns an empty string, so both labels are blanked here.
                InfoField.text = GetSelectInfo(selectedList);
                labelChip.text = GetSelectInfo(selectedList);

                break;

            case CardListType.Sell:

                InfoField.text = GetSellInfo(selectedList);
                labelChip.text = GetSellChipInfo(selectedList);

                break;

            case CardListType.Fusion:


                if (selectedList.Count > 0)
                {
                    Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.CardList, CardSelectorView.NowRelatePosition.y);
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.CardFusion, selectedList[0]);
                }

                break;

            case CardListType.Evolve:

                if (selectedList.Count > 0)
                {
                    Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.CardList, CardSelectorView.NowRelatePosition.y);
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.CardEvolve, selectedList[0]);
                }

                break;

            case CardListType.Agent:
                // An empty selection disables Confirm; a card that is already the helper
                // cannot be confirmed.
                ConfirmBtn.isEnabled = selectedList.Count > 0 && !selectedList[0].IsPlayerAgent();
                break;

            case CardListType.ChangeSkill:

                ConfirmBtn.isEnabled = (selectedList.Count > 0);

                InfoField.text = GetSelectInfo(selectedList);
                labelChip.text = GetSellChipInfo(selectedList);
                break;

            case CardListType.AssignSkill:

                ConfirmBtn.isEnabled = (selectedList.Count > 0);

                InfoField.text = GetSelectInfo(selectedList);
                labelChip.text = GetSellChipInfo(selectedList);
                break;

            case CardListType.Strngthen:

                if (selectedList.Count > 0)
                {
                    Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.CardList, CardSelectorView.NowRelatePosition.y);
                    Singleton<UIManager>.Instance.OpenNextPage(UIName.CardStrengthen, selectedList[0]);
                }

                break;
            case CardListType.FusionMaterial:

                ConfirmBtn.isEnabled = (selectedList.Count > 0);

                InfoField.text = GetSelectInfo(selectedList);
                labelChip.text = GetSellChipInfo(selectedList);
                break;
            case CardListType.EvolveMaterial:
                ConfirmBtn.isEnabled = (selectedList.Count > 0);

                InfoField.text = GetSelectInfo(selectedList);
                labelChip.text = GetSellChipInfo(selectedList);
                break;
            case CardListType.SelectGuildWar:
                ConfirmBtn.isEnabled = (selectedList.Count > 0);
                break;
        }
    }

    /// <summary>
    /// Returns the summed price as text, or an empty string for a null list. For example, cards
    /// priced 100 and 250 give "350".
    /// </summary>
    private string GetSellInfo(List<CardItem> dataList)
    {
		return dataList == null ? string.Empty : GetSelectionPrice(dataList).ToString();
    }

    /// <summary>
    /// 取得選取卡片的價格
    /// </summary>
    private int GetSelectionPrice(List<CardItem> dataList)
    {
        // An empty list sums to 0.
        int tmpPrice = 0;
        for (int i = 0, count = dataList.Count; i < count; ++i)
        {
            tmpPrice += dataList[i].Price;
        }
        return tmpPrice;
    }

    /// <summary>
    /// Same as GetSellInfo, but sums SellOmniChip instead of Price.
    /// </summary>
    private string GetSellChipInfo(List<CardItem> dataList)
    {
        return dataList == null ? string.Empty : GetSelectionChip(dataList).ToString();
    }

    /// <summary>
    /// 取得選取要轉換晶片
    /// </summary>
    private int GetSelectionChip(List<CardItem> dataList)
    {
        int tmpChip = 0;
        for (int i = 0, count = dataList.Count; i < count; ++i)
        {
            tmpChip += dataList[i].SellOmniChip;
        }
        return tmpChip;
    }

    private string GetSelectInfo(List<CardItem> cardItems)
    {
        return string.Empty;
    }

	/// <summary>
	/// item.Data is unboxed straight to int, so it must hold a boxed int or the cast throws
	/// InvalidCastException.
	/// </summary>
	private void SortSelectionChangedHandler(MenuData item)
	{
	    CardSelectorView.SortType = (int)item.Data;
	}

	private void FilterSelectionChangedHandler(MenuData item)
	{
	    // The object is unboxed as byte before converting to RoleType, so Data must hold exactly a
	    // boxed byte; a boxed int or RoleType would throw.
	    CardSelectorView.RoleFilter = (RoleType)(byte)item.Data;
	}

	/// <summary>
	/// Returns to the previous page with an empty card array, whatever card was removed.
	/// </summary>
	private void SelectRemoveHandler(CardItem item)
	{
	    Singleton<UIManager>.Instance.OpenPrevPage(new CardItem[0]);
	}

    /// <summary>
    /// Chooses the guild-war or the normal card-state refresh by the current type. It then shows
    /// the current and maximum card counts and re-feeds CardModule's card list to the selector.
    /// </summary>
    private void UpdateCardList()
    {
        if (type == CardListType.SelectGuildWar)
        {
            ModuleBase<CardModule>.Instance.UpdateGVGCardState();
        }
        else
        {
            ModuleBase<CardModule>.Instance.UpdateAllCardState();
        }

        CardNumField.UpdateText(new object[] { ModuleBase<CardModule>.Instance.CardNum, ModuleBase<CardModule>.Instance.MaxCardNum });
	    CardSelectorView.DataProvider = ModuleBase<CardModule>.Instance.CardList;
    }

    /// <summary>
    /// Browse mode takes its limits from lastOption, with no buttons and the default switch text.
    /// </summary>
    private void DefaultState()
    {
        ResetToDefaultOption();

		NGUITools.SetActive(SellBtn.gameObject, false);
       
		NGUITools.SetActive(CleanSelectionBtn.gameObject, false);
		
        NGUITools.SetActive(ConfirmBtn.gameObject, false);
        SellSwitchField.text = ConstDataUtil.GetUIText(495); 
    }

    private void SelectState()
    {
        ResetToDefaultOption();

        CardSelectorView.UseSelectEffect = true;
        NGUITools.SetActive(ConfirmBtn.gameObject, true);
        NGUITools.SetActive(InfoField.transform.parent.gameObject, false);
        NGUITools.SetActive(objInfoChip, false);
    }

    /// <summary>
    /// Sale mode allows multi-select up to a configured limit. It uses a fresh option with the
    /// lock, party, helper and cheer checks turned on. It shows Sell, Clear and both total labels,
    /// and hides Confirm. GetSellInfo(null) returns an empty string, so both totals start blank
    /// until the selection changes.
    /// </summary>
    private void SellState()
    {
        CardSelectorOption option = new CardSelectorOption();

        option.CheckLock = true;
        option.CheckParty = true;
        option.CheckAgent = true;
        option.CheckCheer = true;
        option.CheckBeCheer = true;

        CardSelectorView.UseSelectEffect = true;
        CardSelectorView.AllowMultiSelect = true;
        CardSelectorView.MaxSelectedNum = ConstDataUtil.GetIVariable(112);
        CardSelectorView.Option = option;

        NGUITools.SetActive(SellBtn.gameObject, true);
        NGUITools.SetActive(CleanSelectionBtn.gameObject, true);
        NGUITools.SetActive(ConfirmBtn.gameObject, false);
        SellSwitchField.text = ConstDataUtil.GetUIText(497);
        
        NGUITools.SetActive(InfoField.transform.parent.gameObject, true);
        NGUITools.SetActive(objInfoChip, true);

        labelChip.text = GetSellInfo(null); 
        InfoField.text = GetSellInfo(null);
    }

    /// <summary>
    /// Single-select with no checks; max-level cards are excluded from the list.
    /// </summary>
    private void FusionState()
    {
        CardSelectorOption option = new CardSelectorOption();

        option.CheckLock = false;
        option.CheckParty = false;
        option.CheckAgent = false;
        option.CheckCost = false;
        option.CheckCheer = false;
        option.CheckBeCheer = false;
        option.isExcludeMaxLevel = true;
        option.isExcludeMaxRare = false;

        CardSelectorView.UseSelectEffect = false;
        CardSelectorView.AllowMultiSelect = false;
        CardSelectorView.MaxSelectedNum = 1;
        CardSelectorView.Option = option;


        NGUITools.SetActive(SellBtn.gameObject, false);
        NGUITools.SetActive(CleanSelectionBtn.gameObject, false);
        NGUITools.SetActive(ConfirmBtn.gameObject, false);
        NGUITools.SetActive(InfoField.transform.parent.gameObject, false);
        NGUITools.SetActive(objInfoChip, false);
    }

    /// <summary>
    /// Single-select with no checks; max-rarity cards are excluded.
    /// </summary>
    private void EvolveState()
    {
        CardSelectorOption option = new CardSelectorOption();

        option.CheckLock = false;
        option.CheckParty = false;
        option.CheckAgent = false;
        option.CheckCheer = false;
        option.CheckBeCheer = false;
        option.isExcludeMaxLevel = false;
        option.isExcludeMaxRare = true;

        CardSelectorView.UseSelectEffect = false;
        CardSelectorView.AllowMultiSelect = false;
        CardSelectorView.MaxSelectedNum = 1;
        CardSelectorView.Option = option;


        NGUITools.SetActive(SellBtn.gameObject, false);
        NGUITools.SetActive(CleanSelectionBtn.gameObject, false);
        NGUITools.SetActive(ConfirmBtn.gameObject, false);
        NGUITools.SetActive(InfoField.transform.parent.gameObject, false);
        NGUITools.SetActive(objInfoChip, false);
    }

    /// <summary>
    /// Single-select with no checks and no level or rarity exclusions.
    /// </summary>
    private void StrengthenState()
    {
        CardSelectorOption option = new CardSelectorOption();

        option.CheckLock = false;
        option.CheckParty = false;
        option.CheckAgent = false;
        option.CheckCheer = false;
        option.CheckBeCheer = false;
        option.isExcludeMaxLevel = false;
        option.isExcludeMaxRare = false;

        CardSelectorView.UseSelectEffect = false;
        CardSelectorView.AllowMultiSelect = false;
        CardSelectorView.MaxSelectedNum = 1;
        CardSelectorView.Option = option;


        NGUITools.SetActive(SellBtn.gameObject, false);
        NGUITools.SetActive(CleanSelectionBtn.gameObject, false);
        NGUITools.SetActive(ConfirmBtn.gameObject, false);
        NGUITools.SetActive(InfoField.transform.parent.gameObject, false);
        NGUITools.SetActive(objInfoChip, false);
    }

    /// <summary>
    /// Confirm starts visible but disabled; SelectionChangeHandler enables it once a non-helper
    /// card is selected.
    /// </summary>
    private void AgentState()
    {
        ResetToDefaultOption();

        CardSelectorView.UseSelectEffect = true;
        NGUITools.SetActive(ConfirmBtn.gameObject, true);
        ConfirmBtn.isEnabled = false;

        CardSelectorView.DataProvider = ModuleBase<CardModule>.Instance.CardList;
    }

    private void SelectGuildWarState()
    {
        ResetToDefaultOption();

        CardSelectorView.UseSelectEffect = true;
        NGUITools.SetActive(ConfirmBtn.gameObject, true);
        NGUITools.SetActive(InfoField.transform.parent.gameObject, false);
        NGUITools.SetActive(objInfoChip, false);
    }

    /// <summary>
    /// lastOption is itself a CardSelectorOption, so it is used directly as the selector filter.
    /// Multi-select is on only when MaxSelectedNum is above 1, so the default of 1 means
    /// single-select.
    /// </summary>
    private void ResetToDefaultOption()
    {
        CardSelectorView.Option = lastOption;
        CardSelectorView.AllowMultiSelect = lastOption.MaxSelectedNum > 1;
        CardSelectorView.MaxSelectedNum = lastOption.MaxSelectedNum;
        CardSelectorView.UseSelectEffect = false;
    }

    private void OnLongPressHandler(CardItem data)
    {
        Singleton<UIManager>.Instance.SetPreviousScrollBarPosition(UIName.CardList, CardSelectorView.NowRelatePosition.y);
    }
  
    /// <summary>
    /// Asks CardModule to flip the card's lock by sending the opposite of its current CardProtected
    /// value. A null card does nothing.
    /// </summary>
    private void OnLockClickHandler(CardItem data)
    {
        if (data == null)
        {
            return;
        }

        ModuleBase<CardModule>.Instance.CommandLockCard(data.UniqueID, !data.CardProtected);
    }
}


/// <summary>
/// Describes how to open the card list: the purpose, card IDs to remove, exclude or preselect, and
/// the selection limit, plus the inherited selector filter flags.
/// </summary>
public class CardPanelOption : CardSelectorOption
{
    public CardListType Type;

    public long RemoveTarget;
    public long ExcludeCostTarget;

    public List<long> SelectedList;
    public List<long> ExcludeList;

    public long moveToTarget;
    public float moveToTargetPosition;

    /// <summary>
    /// The default of 1 makes ResetToDefaultOption pick single-select.
    /// </summary>
    public int MaxSelectedNum = 1;
}
