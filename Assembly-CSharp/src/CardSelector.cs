/*
 * Turns the source cards into the shown list through three overrides. UpdateListView filters the
 * cards, SortList orders them, and Redraw sets each renderer's disable reason. The remove target
 * passes every filter and always sorts first. ExcludeCostTarget feeds PartyCost, so the cost check
 * treats the chosen card as replacing that card in the selected party.
 */
using System;
using System.Collections.Generic;
using DivinaMProtocol;

/// <summary>
/// The card list: filters by role and the option's exclude flags, sorts high to low by SortType
/// (a CardSortType) with the remove target first, and disables cards by the option's Check flags.
/// A click on the remove target raises OnRemoveClick instead of selecting it.
/// </summary>
public class CardSelector : SelectorBase<CardItem, CardSelectorOption>
{
	private RoleType roleFilter = RoleType.ALL;
	private CardItem excludeCostTarget;

	public event Action<CardItem> OnRemoveClick;
	public event Action<CardItem> OnLockClick;

	public RoleType RoleFilter
	{
		get { return roleFilter; }
		set { roleFilter = value; Changed(true); }
	}

	/// <summary>
	/// The card whose cost leaves the party when the chosen card joins it.
	/// </summary>
	public CardItem ExcludeCostTarget
	{
		get { return excludeCostTarget; }
		set { excludeCostTarget = value; Changed(false); }
	}

	public CardItem FindCardItemByUID(long uid)
	{
		// Searches sourceDataProvider, not the filtered list. Gives null while sourceDataProvider
		// is unset.
		return sourceDataProvider != null ? sourceDataProvider.Find(card => card.UniqueID == uid) : null;
	}

	public override void DispatchItemClick(object data)
	{
		// This is a reference comparison: only the remove target object itself raises
		// OnRemoveClick, and that click never reaches the base selection.
		if (data != null && data == removeTarget)
		{
			if (OnRemoveClick != null)
				OnRemoveClick(removeTarget);
			return;
		}
		base.DispatchItemClick(data);
	}

	private void LockClickHandler(object data)
	{
		if (OnLockClick != null)
			OnLockClick(data as CardItem);
	}

	protected override List<CardItem> UpdateListView(List<CardItem> source)
	{
		List<CardItem> list = new List<CardItem>();
		if (source == null)
			return list;
		CardSelectorOption option = Option;
		foreach (CardItem card in source)
		{
			// The remove target skips every filter, so it stays listed even when a filter would
			// drop it.
			if (card != removeTarget)
			{
				// A role filter of 0 lets every card through. Otherwise a card needs a role bit in
				// common with the filter.
				if (roleFilter != 0 && (roleFilter & card.Role) == 0)
					continue;
				if (ExcludeList != null && ExcludeList.Contains(card))
					continue;
				// The option's flags drop cards that can't upgrade, cards whose Rare has reached
				// MaxRare, and cards in the main party.
				if (option != null && ((option.isExcludeMaxLevel && !card.CanUpgrade) || (option.isExcludeMaxRare && card.Rare >= card.MaxRare)
					|| (option.IsExcludeMainParty && card.State == CardState.MAIN_PARTY)))
					continue;
			}
			list.Add(card);
		}
		return list;
	}

	protected override void SortList()
	{
		(dataProvider as List<CardItem>).Sort(delegate(CardItem a, CardItem b)
		{
			// The same reference must compare as 0 for List.Sort.
			if (a == b)
				return 0;
			if (a == removeTarget || b == removeTarget)
				return a == removeTarget ? -1 : 1;
			// Comparing b with a gives high to low. Ties go to the higher UniqueID, e.g. two cards
			// of equal value with ids 7 and 12 order as 12, then 7.
			int result = SortValue(b).CompareTo(SortValue(a));
			return result != 0 ? result : b.UniqueID.CompareTo(a.UniqueID);
		});
	}

	private long SortValue(CardItem card)
	{
		// Any sort type not listed below sorts by Level.
		switch ((CardSortType)sortType)
		{
			case CardSortType.TYPE:
				return (long)card.Role;
			case CardSortType.HP:
				return card.HealthPoint;
			case CardSortType.ATTACK:
				return card.Attack;
			case CardSortType.DEFENCE:
				return card.Defence;
			case CardSortType.COST:
				return card.Cost;
			case CardSortType.RARE:
				// RARE sorts by the table's n_INTENSITY, not by card.Rare.
				return card.Data.n_INTENSITY;
			case CardSortType.NO:
				return card.UniqueID;
			case CardSortType.ATTRIBUTE:
				return card.MagicField;
			default:
				return card.Level;
		}
	}

	protected override void Redraw()
	{
		base.Redraw();
		foreach (AbstractItemRenderer item in itemRendererList)
		{
			CardItemRenderer renderer = item as CardItemRenderer;
			CardItem card = item.Data as CardItem;
			// Renderers that aren't CardItemRenderer, or that hold no card, keep their reason
			// unchanged.
			if (renderer != null && card != null)
				renderer.DisableReason = GetDisableReason(card);
		}
	}

	private CardItemRenderer.Disable_Reason GetDisableReason(CardItem card)
	{
		CardSelectorOption option = Option;
		// With no option set, or for the remove target, no card is disabled.
		if (option == null || card == removeTarget)
			return CardItemRenderer.Disable_Reason.None;
		// The checks run in order and the first hit wins, so a card over cost that is also in a
		// party shows Cost. Example: party cost 40 with a replaced card of 10 gives 30; a card
		// costing 16 makes 46, which is over a MaxCost of 45.
		if (option.CheckCost && PartyCost() + card.Cost > ModuleBase<PlayerDataModule>.Instance.MaxCost)
			return CardItemRenderer.Disable_Reason.Cost;
		if (option.CheckParty && card.State != CardState.IDLE)
			return CardItemRenderer.Disable_Reason.Party;
		if (option.CheckAgent && card.IsPlayerAgent())
			return CardItemRenderer.Disable_Reason.Agent;
		if (option.CheckLock && card.CardProtected)
			return CardItemRenderer.Disable_Reason.Lock;
		if (option.CheckCheer && ModuleBase<CardModule>.Instance.IsCardCheered(card))
			return CardItemRenderer.Disable_Reason.Cheer;
		if (option.CheckBeCheer && card.CheerCardUid != 0)
			return CardItemRenderer.Disable_Reason.BeCheer;
		return CardItemRenderer.Disable_Reason.None;
	}

	/// <summary>
	/// The selected party's cost without the card being replaced.
	/// </summary>
	private int PartyCost()
	{
		PartyItem party = ModuleBase<PartyModule>.Instance.SelectedParty;
		// With no selected party the base is 0, so the result is negative when a replaced card is
		// set.
		return (party != null ? party.Cost : 0) - (excludeCostTarget != null ? excludeCostTarget.Cost : 0);
	}
}
