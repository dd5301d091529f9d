/*
 * Mirrors a slot into the PartyPortraitController singleton, keyed by DataIndex. A filled slot
 * adds its card's actor; an empty slot or non-slot data removes it.
 */
using UnityEngine;

public class PortraitItemRenderer : AbstractItemRenderer
{
	public CardTypeController TypeController;
	
	protected override void Redraw()
	{
		CardSlot item = data as CardSlot;
		if(item != null)
		{
			if(item.CurrentItem != null)		
				Singleton<PartyPortraitController>.Instance.AddActor(DataIndex, item.CurrentItem.CardID);
			else
				Singleton<PartyPortraitController>.Instance.RemoveActor(DataIndex);
		}
		else
		{
			Singleton<PartyPortraitController>.Instance.RemoveActor(DataIndex);
		}
	}
}
