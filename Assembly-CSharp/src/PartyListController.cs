using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The parties, one page each: PartySelector lists the members of the shown party, the page buttons
/// move to the next or previous party. A page move ends at the next redraw, which raises
/// PartyChangedEvent.
/// </summary>
public class PartyListController : UIComponent
{
	public UIItemList PartySelector;
	public UIButton NextBtn;
	public UIButton PrevBtn;

	private List<PartyItem> dataProvider;
	private int index;

	public event Action<PartyItem> PartyChangedEvent;

	public bool IsMovingPage { get; private set; }

	public List<PartyItem> DataProvider
	{
		get { return dataProvider; }
		set
		{
			dataProvider = value;
			Invalidate(false);
		}
	}

	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(NextBtn.gameObject).onClick += go => MoveToParty(index + 1);
		UIEventListener.Get(PrevBtn.gameObject).onClick += go => MoveToParty(index - 1);
	}

	public void MoveToParty(int partyIndex)
	{
		if (dataProvider == null || partyIndex < 0 || partyIndex >= dataProvider.Count)
			return;
		index = partyIndex;
		IsMovingPage = true;
		Invalidate(false);
	}

	/// <summary>
	/// Where the renderer of the member is, in world space.
	/// </summary>
	public Vector3 FindMemberPosition(CardSlot member)
	{
		foreach (Transform child in PartySelector.transform)
		{
			AbstractItemRenderer item = child.GetComponent<AbstractItemRenderer>();
			if (item != null && item.Data == member)
				return child.position;
		}
		return PartySelector.transform.position;
	}

	protected override void Redraw()
	{
		PartySelector.DataProvider = dataProvider != null && index < dataProvider.Count ? dataProvider[index].MemberList : null;
		PartySelector.Invalidate(true);
		NextBtn.isEnabled = dataProvider != null && index < dataProvider.Count - 1;
		PrevBtn.isEnabled = index > 0;
		if (IsMovingPage && dataProvider != null)
		{
			IsMovingPage = false;
			if (PartyChangedEvent != null)
				PartyChangedEvent(dataProvider[index]);
		}
	}
}
