/*
 * Holds one team: a fixed number of member card slots plus a separate friend slot, all created
 * empty by the constructor and filled later by card UID or CardItem. Member edits go through
 * ChangeMember or CleanMember, which raise OnMemberChanged unless the caller passes isInternal.
 * ChangeMember also clears any other slot already holding the same card. The second-leader-skill
 * flag is not kept on the object: it lives in a list passed in by the caller and indexed by the
 * group index, so every PartyItem built from the same list reads and writes the same flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DivinaMProtocol.Common;


public class PartyItem
{
    private byte groupIndex;
    private List<CardSlot> memberList;
	/// <summary>
	/// Shared with the caller and with every team built from the same list; it is indexed by
	/// groupIndex, so it needs more entries than the largest group index.
	/// </summary>
	private List<bool> skillStatus;
    private CardSlot friendSlot;

    public event Action<CardSlot> OnLeaderChanged;
    public event Action<CardSlot> OnMemberChanged;

    public CardItem Friend
    {
        get
        {
            return friendSlot.CurrentItem;
        }
    }

    public CardItem Leader
    {
        get
        {
            return memberList[PartyModule.LEADER_INDEX].CurrentItem;
        }
    }

	public CardItem Supporter
	{
		get
		{
			return memberList[PartyModule.SUPPORTER_INDEX].CurrentItem ;
		}
	}
    
	public byte GroupIndex
	{
		get
		{
			return groupIndex;
		}
	}
	
	public List<CardSlot> MemberList
	{
		get
		{
			return memberList;
		}
	}

    public List<CardSlot> MemberListWithFriend
    {
        get
        {
            // A new list is built on each call, with the friend slot appended after the members,
            // so a four-member team puts the friend at index 4; adding to the returned list does
            // not change the team.
            return new List<CardSlot>(memberList){ friendSlot };
        }
    }
	
	public int Cost
	{
		get
		{
			// Only member slots are summed; the friend slot's cost is never counted.
			int iCost = 0;
			foreach(CardSlot slot in memberList)
			{
				iCost += slot.Cost;
			}
			return iCost;
		}
	}

    public bool UseSecondLeaderSkill
    {
        get
        {
            // Because the list is shared, a clone with the same group index sees and changes the
            // same flag.
            return skillStatus[groupIndex];
        }

        set
        {
            skillStatus[groupIndex] = value;
        }
    }

	public PartyItem(byte groupIndex, List<bool> skillStatus ,PartyType myPartyType = PartyType.Common)
	{
		this.groupIndex = groupIndex;
		// GuildWar teams take their size from the guild-war module, and every other type uses
		// MAX_MEMBER_NUM.
		int memberNum = 0;
        if (myPartyType == PartyType.GuildWar)
        {
            memberNum = ModuleBase<GuildWarModule>.Instance.MAX_GUILDWAR_MEMBER_NUM;
        }
        else
        {
            memberNum = PartyModule.MAX_MEMBER_NUM;
        }
		
		
		memberList = new List<CardSlot>(memberNum);
        for (int i = 0; i < memberNum; i++)
        {
            memberList.Add(new CardSlot());
        }

        friendSlot = new CardSlot();
        // The friend slot is kept apart from memberList, so member lookups, Cost and ListMemberUID
        // never see it.
        friendSlot.IsFriend = true;
		this.skillStatus = skillStatus;
	}
	
	public bool Contains(long cardUID)
	{
		return (FindMemberByUID(cardUID) != null);
	}
	
	public CardSlot FindMemberByUID(long uniqueID)
	{
		// Only member slots are scanned, in order, and the first slot with a matching UniqueID
		// wins.
		if (memberList == null)
		{
			return null;
		}
		foreach(CardSlot slot in memberList)
		{
			if(slot.UniqueID == uniqueID)
			{
				return slot;
			}
		}
		return null;
	}

    public void UpdateMembers(List<long> cardInfoIDs, bool isInternal = false)
	{
		// A list longer than the team is rejected with a warning and nothing changes. A shorter
		// list rewrites only the leading slots: two UIDs on a four-slot team change slots 0 and 1
		// and leave slots 2 and 3 as they were.
		if(cardInfoIDs.Count > memberList.Count)
		{
			Debug.LogWarning(string.Format("隊伍數量不符, 預期數量={0}, 傳入數量={1}", 
			                               memberList.Count, cardInfoIDs.Count));
			return;
		}
        int numCards = cardInfoIDs.Count;
        for (int i = 0; i < numCards; ++i)
		{
            ChangeMember(i, cardInfoIDs[i], isInternal);
		}
	}

    public void UpdateFriend(CardItem cardItem, bool isEnable)
    {
        friendSlot.Put(cardItem);
        friendSlot.IsEnable = isEnable;
    }

    public void ChangeMember(int position, CardItem cardItem, bool isInternal = false)
	{
		// An out-of-range position is ignored without raising the event.
		if(position < 0 || position >= memberList.Count)
		{
			return;
		}
        
		CardSlot slot = memberList[position];
        if (cardItem != null)
        {
            // If the card already sits in another slot, that slot is cleared first, so moving a
            // card from slot 0 to slot 2 leaves slot 0 empty instead of holding a duplicate. The
            // event below fires only for the target slot, not for the slot that was cleared.
            CardSlot slotByCardID = FindMemberByUID(cardItem.UniqueID);
            if (slotByCardID != null && slotByCardID != slot)
            {
                slotByCardID.Clean();
            }

            slot.Put(cardItem);
        }
        else
        {
            slot.Clean();
        }

        if (!isInternal && OnMemberChanged != null)
        {
            OnMemberChanged(memberList[position]);
        }
	}
	
	public void ChangeMember(int position, long cardUID, bool isInternal = false)
	{
		// If the lookup yields null, the overload below empties the slot.
		CardItem cardItem = ModuleBase<CardModule>.Instance.FindCardByUID(cardUID);
		ChangeMember(position, cardItem, isInternal);
	}

    public bool CleanMember(CardSlot slot, bool isInternal = false)
    {
        // A slot that is not in this team gives IndexOf -1, which the overload rejects by
        // returning false.
        return CleanMember(memberList.IndexOf(slot), isInternal);
    }
    
	public bool CleanMember(int position, bool isInternal = false)
	{
		if(position < 0 || position >= memberList.Count)
		{
			return false;
		}
		
		CardSlot slot = memberList[position];
		slot.Clean();
		
        if (!isInternal && OnMemberChanged != null)
        {
            OnMemberChanged(memberList[position]);
        }
		
		return true;
	}

	public List<long> ListMemberUID()
	{
		List<long> result = new List<long>();
		// Empty slots are included, so each position is kept and the list can be passed back to
		// UpdateMembers to rebuild the same layout.
		foreach(CardSlot slot in memberList)
		{
			result.Add(slot.UniqueID);
		}
		return result;
	}

    public List<CardItem> ListCardItem(bool includeEmpty = false)
    {
        List<CardItem> result = new List<CardItem>();
        foreach (CardSlot slot in memberList)
        {
            if (includeEmpty || slot.CurrentItem != null)
            {
                result.Add(slot.CurrentItem);
            }
        }
        return result;
    }

	public PartyItem Clone(PartyType partyType = PartyType.Common)
	{
		// Members are copied by UID with isInternal set, so the copy raises no events. The friend
		// slot is not copied, and the skill flag list is shared rather than duplicated.
		PartyItem result = new PartyItem(groupIndex, skillStatus, partyType);
		result.UpdateMembers(ListMemberUID(), true);
		return result;
	}

    public void Exchange(int idx1, int idx2)
    {
        if (idx1 < 0 || idx2 < 0 || idx1 >= memberList.Count || idx2 >= memberList.Count)
        {
            return;
        }

        CardSlot slot1 = memberList[idx1];
        CardSlot slot2 = memberList[idx2];
        // The first card is held aside before slot1 is overwritten. The swap calls Put directly,
        // so OnMemberChanged is not raised.
        CardItem firstItem = slot1.CurrentItem;

        slot1.Put(slot2.CurrentItem);
        slot2.Put(firstItem);
    }
    
    public void ChangeToGuildWarParty()
    {
        // Only member slots are flagged; the friend slot is left unchanged.
        foreach(CardSlot slot in memberList)
        {
            slot.IsGuildWar = true;
        }
    }
}
