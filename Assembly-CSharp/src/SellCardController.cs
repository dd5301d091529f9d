/*
 * Two controllers. The first lets the player pick a cheer card for a main card and sends the
 * change to the server. It lists eligible cards from CardModule, filtered by role and sorted by
 * the chosen key, with a remove option on top when one is equipped. Clicking toggles a pending
 * choice that updates the cost preview, and confirming may first warn when a common party would
 * exceed the player's max cost. The second takes a list of cards selected for sale and redraws
 * their count and total price. On confirm it passes that list to CardModule.CommandSell.
 */
using UnityEngine;
using System.Collections.Generic;
using DivinaMProtocol.Card;
using DivinaMProtocol.Common;
using System;
using DivinaMProtocol;


/// <summary>
/// MainCardItem comes from OnShow info, and NewChoosedItem holds the pending pick until it is
/// confirmed or Reset clears it.
/// </summary>
public class SelectCheerCardController : UIViewContainer
{
	public PartyMemberItemRenderer 	MainCardItemView;
	public UIItemList				CheerCardListView;
	
	public TypeSelector				SortSelector;
	public TypeSelector				FilterSelector;
	public DNMButton 				ConfirmButton;
	public UILabel CostLabel;
	private List<CheerCardItemOption>	CardItemOptionList;
	/// <summary>
	/// Built with the parameterless constructor and matched by reference in the click handler to
	/// mean removing the current cheer card.
	/// </summary>
	private CheerCardItemOption			RemoveCardItemOption;
	private CardItem					MainCardItem;
	private CardSortType 				sortType;
	/// <summary>
	/// Read from SUPPORT_LV_LIMIT in Awake; cards below this level are not listed.
	/// </summary>
	private int levelLimit;
	private CardItem NewChoosedItem;	//新选择CheerCard
	
	private CardSlot cardSlot;
	RoleType roleFilter = RoleType.ALL;
	
	protected override void Awake(){	
		
		CardItemOptionList = new List<CheerCardItemOption>();
		RemoveCardItemOption = new CheerCardItemOption();

		SortSelector.DataProvider = ModuleBase<CardModule>.Instance.ListSortItem();
		SortSelector.OnSelectionChanged += SortSelectionChangedHandler;
		
		FilterSelector.DataProvider = ModuleBase<SocialModule>.Instance.ListFilterItem();
		FilterSelector.OnSelectionChanged += FilterSelectionChangedHandler;
		
		UIEventListener.Get(ConfirmButton.gameObject).onClick += OnConfirmClick;
		
		levelLimit = ConstDataUtil.GetIVariable("SUPPORT_LV_LIMIT");
		
		MainCardItemView.IsInChooseCheerCard = true;
		
		base.Awake();
	}
	
	public override string Title {
		get {
			return ConstDataUtil.GetUIText(1240);
		}
	}
	
	/// <summary>
	/// Clears the pending choice in this screen, the list renderers and the main card view, and
	/// disables confirm, so each OnShow starts with nothing picked.
	/// </summary>
	protected void Reset(){
		ConfirmButton.isEnabled = false;
		NewChoosedItem = null;
		CheerCardItemRenderer.choosedItem = null;
		MainCardItemView.NewChooseCheerCardItem = null;
	}
	
	protected override void OnShow (object info)
	{
		Reset();
		// When info is null or not a CardItem, MainCardItem keeps the card from the previous
		// showing.
		if(info != null){
			MainCardItem = info as CardItem;
		}
		
		ShowMainCardItemView();
		
		ShowCardList();
	}
	
	protected void ShowMainCardItemView(){
		
		if(MainCardItem == null){
			return;
		}
		
		// A fresh slot is built on each call, so the main view is rebound with the current card.
		cardSlot = new CardSlot();
		cardSlot.Put(MainCardItem);
		
		MainCardItemView.Data = cardSlot;
		
		if(NewChoosedItem == null){
			CostLabel.text = MainCardItem.Cost + "(+" + ModuleBase<CardModule>.Instance.GetCheerCardCost(MainCardItem) + ")";
		}
		else {
			// For example, n_COST 10, extra rare cost 2 and support cost 3 show "15(+3)".
			CostLabel.text = (MainCardItem.Data.n_COST + ConstDataUtil.GetExtraRareCost(MainCardItem.Rare) + NewChoosedItem.Data.n_SUPPORT_COST) + "(+" + NewChoosedItem.Data.n_SUPPORT_COST +")";
        }
	}
	
	protected void ShowCardList(){
		
		if(MainCardItem == null){
			return;
		}
		
		// The view is unbound before the shared list is cleared and refilled, and rebound only at
		// the end.
		CheerCardListView.DataProvider = null;
		CardItemOptionList.Clear();
		
		foreach (CardItem card in ModuleBase<CardModule>.Instance.CardList)
		{
			// Skipped: the main card itself, cards that have their own cheer card, cards under
			// levelLimit, cards of another role when a filter is set, and cards cheering elsewhere
			// unless they are the main card's current cheer card.
			if(card.UniqueID == MainCardItem.UniqueID)
			{
				continue;
			}
			
			//Cheer支援卡
			if(card.CheerCardUid != 0){
				continue;
			}
			
			if(card.Level < levelLimit){
				continue;
			}
			
			//角色类型过滤
			if((roleFilter != RoleType.ALL) && (card.Role != roleFilter))
			{
				continue;
			}
			
			if(ModuleBase<CardModule>.Instance.IsCardCheered(card) && (MainCardItem.CheerCardUid != card.UniqueID))
			{
				continue;
			}
			
			CardItemOptionList.Add(new CheerCardItemOption(card, MainCardItem));
		}
		
		// Sorting comes before inserting the remove option, so that option always stays first.
		SortList();
		
		if(MainCardItem.CheerCardUid != 0){
			CardItemOptionList.Insert(0, RemoveCardItemOption);
		}
		
		CheerCardListView.DataProvider = CardItemOptionList;
		CheerCardListView.Invalidate(true);
	}
	
	private void SortSelectionChangedHandler(MenuData item)
	{
		// Unboxing needs an exact type match: item.Data must hold a boxed int here and a boxed
		// byte in the filter handler, or the cast throws InvalidCastException.
		sortType = (CardSortType) ((int) item.Data);
		
		ShowCardList();
	}
	
	private void FilterSelectionChangedHandler(MenuData item)
	{
		roleFilter = (RoleType)((byte) item.Data);

		ShowCardList();
	}

	protected void CheerCardItemClickHandler(object data){

		CheerCardItemOption item = data as CheerCardItemOption;
		if(item == null){
			return;
		}

		// The remove option sends a request with uid 0 at once, without the confirm button or the
		// cost check.
		if(item == RemoveCardItemOption){
			NewChoosedItem = null;
			
			ConfirmChangeCheerCardHandler(null);
			
			return;
		}
			
		long uid = item.cardItem.UniqueID;

		// 取消
		if(NewChoosedItem == item.cardItem){
			// Clicking the pending card again clears it, and picking the card already equipped
			// also clears it, so confirm is enabled only for a real change.
			NewChoosedItem = null;
		}
		else {
			NewChoosedItem = item.cardItem;
		}
		
		//已经装备的卡再次选择，取消选择
		if(item.cardItem.UniqueID == MainCardItem.CheerCardUid){
			NewChoosedItem = null;
		}
		
		//是否可以确定更换助演

		ConfirmButton.isEnabled = NewChoosedItem != null;
			
		// The pending pick is pushed into the main view, the cost preview and the list renderers,
		// and then the list is refreshed.
		MainCardItemView.NewChooseCheerCardItem = NewChoosedItem;
		ShowMainCardItemView();

		CheerCardItemRenderer.choosedItem = NewChoosedItem;
		CheerCardListView.Refresh(true);
	}
	
	/**
	 * 替换助演按钮
	 * 
	 */
	private void OnConfirmClick(GameObject go){
		
		if(MainCardItem == null || NewChoosedItem == null){
			return;
		}
		
		// The candidate uid is assigned while each common party's Cost is read, and the old uid is
		// put back before any request is sent.
		long oldCard = MainCardItem.CheerCardUid;
		long newCard = NewChoosedItem.UniqueID;
		int groupIndex = -1;
		
		//派对中曾经装备该主卡
		List<PartyItem> partys = ModuleBase<PartyModule>.Instance.ListCardPartys(MainCardItem.UniqueID, PartyType.Common);
		
		if(partys.Count > 0){
			MainCardItem.CheerCardUid = newCard;
			
			foreach(PartyItem party in partys){
				if(party.Cost > ModuleBase<PlayerDataModule>.Instance.MaxCost){
					// The first party over MaxCost decides which group the warning names.
					groupIndex = party.GroupIndex;
					break;
				}
			}
			
		}
		
		MainCardItem.CheerCardUid = oldCard;
		
		if(groupIndex >= 0){
			
			// GroupIndex is zero-based and is shown one-based, so group 0 appears as 1.
			string msg = ConstDataUtil.GetUIText(1248, (groupIndex + 1));
			
			// The dialog's confirm button calls ConfirmChangeCheerCardHandler; the other button
			// has no callback.
			DNMTools.ShowMessage(msg, ConstDataUtil.GetUIText(522)
            , ConfirmChangeCheerCardHandler, ConstDataUtil.GetUIText(523),
			null, false);
			
			return;
		}
		
		ConfirmChangeCheerCardHandler(null);
	}
	
	private void ConfirmChangeCheerCardHandler(GameObject go)
	{
		if (MainCardItem == null)
		{
		        return;
		}
		
		// A uid of 0 asks the server to remove the cheer card.
		long uid = (NewChoosedItem != null ? NewChoosedItem.UniqueID : 0);
		
		CheerCardReq req = new CheerCardReq();
		req.MainCardUid = MainCardItem.UniqueID;
		req.CheerCardUid = uid;
		
		Singleton<GameServerService>.Instance.SendCommand(req, ChangeCheerCardResultHandler);
	}
	
	private void ChangeCheerCardResultHandler(ServerServiceEvent evt){
		
		CheerCardRes res = evt.data as CheerCardRes;
		// On result 1500 the screen returns to the previous page, and it raises the guild war flag
		// when that page is GuildWar; any other result is shown as a message.
		if ((int)res.iResultValue == 1500)
		{
			if (Singleton<UIManager>.Instance.PrevPage == UIName.GuildWar)
				ModuleBase<GuildWarModule>.Instance.isOpenSelectCheer = true;
			Singleton<UIManager>.Instance.OpenPrevPage();
		}
		else
		{
			DNMTools.ShowMessage((int)res.iResultValue);
		}
	}
	
	/**
	 * 显示卡片详细信息
	 * 
	 */
	protected void ShowDetailCardInfo(object obj){
		
		if(obj == null){
			return;
		}
		
		CardItem item = obj as CardItem;
	
		// If obj is not a CardItem, the page opens with null.
		Singleton<UIManager>.Instance.OpenNextPage(UIName.MyCardDetail, item);
		
	}
	
	protected void SortList(){
		Comparison<CheerCardItemOption> comparison = null;
		// Every comparator negates CompareTo, so lists sort in descending order; attack 50 against
		// 30 gives -1, which puts 50 first. RARE maps to intensity, and a type with no case leaves
		// the list in filter order.
		switch(sortType) 
		{
			case CardSortType.ATTACK:
				comparison = SortByAttack;
				break;
			case CardSortType.COST:
				comparison = SortByCost;
				break;
			case CardSortType.DEFENCE:
				comparison = SortByDefence;
				break;
			case CardSortType.HP:
				comparison = SortByHP;
				break;
			case CardSortType.LEVEL:
				comparison = SortByLevel;
				break;
			case CardSortType.NO:
				comparison = SortByNo;
				break;
			case CardSortType.RARE:
				comparison = SortByIntensity;
				break;
			case CardSortType.TYPE:
				comparison = SortByType;
				break;
			case CardSortType.ATTRIBUTE:
				comparison = SortByAttribute;
				break;
		}
		if(comparison != null){
			CardItemOptionList.Sort(comparison);
		}
	}

	private int SortByAttack(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		return -itemA.Atk.CompareTo(itemB.Atk);
	}

	private int SortByCost(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		// An option without a cardItem counts as 0 in each comparator that reads it.
		int costA = itemA.cardItem == null ? 0 : itemA.cardItem.Data.n_SUPPORT_COST;
		int costB = itemB.cardItem == null ? 0 : itemB.cardItem.Data.n_SUPPORT_COST;
		return -costA.CompareTo(costB);
	}

	private int SortByDefence(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		return -itemA.Def.CompareTo(itemB.Def);
	}

	private int SortByHP(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		return -itemA.Hp.CompareTo(itemB.Hp);
	}

	private int SortByLevel(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		int levelA = itemA.cardItem == null ? 0 : itemA.cardItem.Level;
		int levelB = itemB.cardItem == null ? 0 : itemB.cardItem.Level;
		return -levelA.CompareTo(levelB);
	}

	private int SortByNo(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		long noA = itemA.cardItem == null ? 0 : itemA.cardItem.UniqueID;
		long noB = itemB.cardItem == null ? 0 : itemB.cardItem.UniqueID;
		return -noA.CompareTo(noB);
	}

	private int SortByIntensity(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		int rareA = itemA.cardItem == null ? 0 : itemA.cardItem.Data.n_INTENSITY;
		int rareB = itemB.cardItem == null ? 0 : itemB.cardItem.Data.n_INTENSITY;
		return -rareA.CompareTo(rareB);
	}

	private int SortByType(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		int typeA = itemA.cardItem == null ? 0 : (int)itemA.cardItem.Role;
		int typeB = itemB.cardItem == null ? 0 : (int)itemB.cardItem.Role;
		return -typeA.CompareTo(typeB);
	}

	private int SortByAttribute(CheerCardItemOption itemA, CheerCardItemOption itemB) {
		int attA = itemA.cardItem == null ? 0 : itemA.cardItem.MagicField;
		int attB = itemB.cardItem == null ? 0 : itemB.cardItem.MagicField;
		return -attA.CompareTo(attB);
	}

}


/// <summary>
/// Shows the count and summed price of the cards chosen for sale and sends that list to
/// CardModule.CommandSell on confirm.
/// </summary>
public class SellCardController : UIComponent
{
	public UILabel PriceField;
	public DNMText NumField;
	public UIButton ConfirmBtn;
	/// <summary>
	/// Shown as the denominator next to the selected count.
	/// </summary>
	public int MaxNum = DivinaMProtocol.Common.CardCommonData.SellLimit;
	List<CardItem> selectedList;

	void OnSelectionChanged(object data)
	{
		// Data that is not a List<CardItem> becomes null, which clears both fields and disables
		// confirm.
		selectedList = data as List<CardItem>;
		Invalidate(false);
	}
	
	override protected void Initialize()
	{
		// Assigning with = replaces any other onClick delegate on this listener.
		UIEventListener.Get(ConfirmBtn.gameObject).onClick = SellCardHandler;
		Invalidate(false);
	}
	
	override protected void Redraw()
	{
		if (selectedList != null)
		{
			NumField.UpdateText(selectedList.Count, MaxNum);
			int price = 0;
			foreach (CardItem item in selectedList)
			{
				// For example, prices 100 and 250 show 350.
				price += item.Price;
			}
			PriceField.text = price.ToString();
		}
		else
		{
			NumField.Clean();
			PriceField.text = string.Empty;
		}
		
		ConfirmBtn.isEnabled = selectedList != null && selectedList.Count > 0;
	}
	
	override protected void Destroy() 
	{
	}

	void SellCardHandler(GameObject go){
		
		ModuleBase<CardModule>.Instance.CommandSell(selectedList);
	}
}
