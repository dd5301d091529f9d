/*
 * Draws one party slot as a card icon and marks the first slot as leader. Clicks are passed upward
 * as CardMemberClickHandler with the slot. The renderer redraws whenever the bound slot raises
 * OnVariablesChanged.
 */
using UnityEngine;

public class PartyCardItemRenderer : AbstractItemRenderer {
	public CardIcon Icon;
	public GameObject LeaderMark;
	
	private CardSlot item;
	override public object Data {
		set {
			base.Data = value;
			// The previous slot is unhooked first, so a slot that has been replaced in this
			// renderer can no longer trigger Invalidate here.
			if (item != null) {
				item.OnVariablesChanged -= Invalidate;
			}
			item = data as CardSlot;
			if (item != null) {
				item.OnVariablesChanged += Invalidate;
			}
		}
	}	

	protected override void Initialize() {
		Icon.SortType = CardSortType.LEVEL;
	}	

	void ItemClickHandler() {
		ItemClickHandler(null);
	}
	
	void ItemClickHandler(object data) {
		if(item != null) {			
			SendMessageUpwards("CardMemberClickHandler", item);
		}	
	}	
	
	/// <summary>
	/// Unhooking on destroy stops the slot from calling Invalidate on a dead renderer.
	/// </summary>
	protected override void Destroy() {
		if (item != null) {
			item.OnVariablesChanged -= Invalidate;
			item = null;
		}
	}
	
	protected override void Redraw() {
		if(item != null) {
			NGUITools.SetActive(LeaderMark, DataIndex == 0);
			Icon.CardItem = item.CurrentItem;
			Icon.Invalidate(true);
		} else {
			Icon.CardItem = null;
			NGUITools.SetActive(LeaderMark, false);
		}
	}
}
