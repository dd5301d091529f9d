using System;

/// <summary>
/// One place of a party: holds a card or nothing, and relays the card's changes to the renderers.
/// </summary>
public class CardSlot
{
	private CardItem currentItem;

	public bool IsFriend { get; set; }

	public bool IsGuildWar { get; set; }

	public bool IsEnable { get; set; }

	public event Action OnVariablesChanged;

	public CardSlot()
	{
		IsEnable = true;
	}

	public CardItem CurrentItem { get { return currentItem; } }

	public bool IsEmpty { get { return currentItem == null; } }

	/// <summary>
	/// 0 for an empty slot.
	/// </summary>
	public long UniqueID { get { return currentItem != null ? currentItem.UniqueID : 0; } }

	public int Level { get { return currentItem != null ? currentItem.Level : 0; } }

	/// <summary>
	/// The card's cost with its support card's cost; 0 for an empty slot.
	/// </summary>
	public int Cost { get { return currentItem != null ? currentItem.Cost : 0; } }

	public void Put(CardItem card)
	{
		if (currentItem != null)
			currentItem.OnVariablesChanged -= Changed;
		currentItem = card;
		if (currentItem != null)
			currentItem.OnVariablesChanged += Changed;
		Changed();
	}

	public void Clean()
	{
		Put(null);
	}

	private void Changed()
	{
		if (OnVariablesChanged != null)
			OnVariablesChanged();
	}
}
