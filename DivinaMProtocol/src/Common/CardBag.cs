/*
 * Keeps a list of CardInfo. AddCard appends without duplicate checks, and GetCardAmountFromBag
 * scans the whole list and counts entries that share a card id, returning 0 when none match.
 */
using System.Collections.Generic;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [System.Serializable]
    public class CardBag
	{
	    [JsonName("a")]
		public List<CardInfo> Cards = new List<CardInfo>();
	
		public void AddCard(CardInfo item)
		{
			Cards.Add(item);
		}
		
		public int GetCardAmountFromBag(int cardID)
		{
			int amount = 0;
			foreach (var cardItem in Cards)
			{
				if (cardItem.m_iCardID == cardID)	++amount;
			}
			return amount;
		}

	}
}
