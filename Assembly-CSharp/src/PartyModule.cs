/*
 * Keeps the player's list of teams, the selected team index and the selected PVP team index, and
 * works out which chemistry combinations a team's cards activate. Team lists are rebuilt from
 * server responses or integrated player info through CreatePartyList, always as MAX_PARTY_NUM
 * teams sharing one skill-flag list kept in local player data. Editing follows a call order. First
 * BackupParty snapshots the teams. Then SendUpdateAllPartyCommand sends only the teams that differ
 * from the snapshot, or every team if there is none. Finally UpdatePartyHandler restores any
 * groups the server reports as failed and drops the snapshot. Chemistry checks build a static
 * card-to-chemistry map once from a data table, then test each chemistry's required cards against
 * a team or a card list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.House;
using Galnevia.Common;

public class PartyModule : ModuleBase<PartyModule>
{
    /// <summary>
    /// This is the number of role fields read from each chemistry row, n_ROLE1 through n_ROLE4.
    /// </summary>
    public const int MAX_CHEMISTRY_COMRADE = 4;

    public const byte MAX_MEMBER_NUM = 4;
    public const byte MAX_PARTY_NUM = 5;
    public const int LEADER_INDEX = 0;
    public const int SUPPORTER_INDEX= 3;
    /// <summary>
    /// This matches the friend's position in MemberListWithFriend when a team has four members.
    /// </summary>
    public const int FRIEND_INDEX = 4;

    public event Action<PartyItem> SelectedPartyUpdateEvent;
    public event Action<PartyItem> PVPPartyChangedEvent;

    /// <summary>
    /// This map is static, so all instances share it. GetChemistries builds it on first use, and it
    /// maps a card key to the chemistry IDs that list that card.
    /// </summary>
    private static Dictionary<int, List<int>> mmapChemistries = null;

    private List<PartyItem> partyList;
    /// <summary>
    /// Holds the snapshot taken by BackupParty. It is null when no edit is pending and is set back
    /// to null after every update response.
    /// </summary>
    private List<PartyItem> tempPartyList;
    private PlayerLocalData localData;
    /// <summary>
    /// Set only from server data; there is no public setter.
    /// </summary>
    private byte selectedPVPIndex;

    public List<PartyItem> PartyList
    {
        get
        {
            return partyList;
        }
    }

    public byte SelectedPartyIndex
    {
        get
        {
            // Returns 0 until Startup has supplied the local data.
            return localData != null ? localData.SelectedParty : (byte)0;
        }

        set
        {
            // The index is stored before the event fires, so handlers receive the newly selected
            // team.
            if (value < 0 || value >= partyList.Count)
            {
                return;
            }

            localData.SelectedParty = value;

            if (SelectedPartyUpdateEvent != null)
            {
                SelectedPartyUpdateEvent(SelectedParty);
            }
        }
    }

    public byte SelectedPVPIndex
    {
        get
        {
            return selectedPVPIndex;
        }
    }

    public PartyItem SelectedParty
    {
        get
        {
            if (partyList == null)
            {
                return null;
            }
            // Returns null when the team list is not loaded yet or the stored index falls outside
            // it.
            if (SelectedPartyIndex < 0 || SelectedPartyIndex >= partyList.Count)
            {
                return null;
            }
            return partyList[SelectedPartyIndex];
        }
    }

    public PartyItem SelectedPVPParty
    {
        get
        {
            if (partyList == null)
            {
                return null;
            }
            if (selectedPVPIndex < 0 || selectedPVPIndex >= partyList.Count)
            {
                return null;
            }
            return partyList[selectedPVPIndex];
        }
    }

    public override void Dispose()
    {
        SelectedPartyUpdateEvent = null;
        PVPPartyChangedEvent = null;
        base.Dispose();
    }

    public override void Startup()
    {
        // CreatePartyList and the SelectedPartyIndex setter use localData without a null check, so
        // this must run before either of them.
        localData = ModuleBase<PlayerDataModule>.Instance.LocalData;
    }

    public override void Initialize()
    {
        RegisterCommandHandler<PartyListReq>(PartyListHandler);
        RegisterCommandHandler<ChangePVPPartyReq>(ChangePVPPartyHandler);
        RegisterCommandHandler<UpdatePartyReq>(UpdatePartyHandler);
    }

    void PartyListHandler(object data)
    {
        PartyListRes response = (PartyListRes)data;
        // Only a result value of 1000 applies the data; any other value goes to PopupError.
        if ((int)response.iResultValue == 1000)
        {
            // The whole list is replaced with new PartyItem objects, so teams held from before are
            // no longer part of PartyList.
            partyList = CreatePartyList(response.PartyList);
            selectedPVPIndex = response.PVPPartyIndex;
        }
        else
        {
            PopupError(response.iResultValue);
        }
    }

    public void UpdatePartyFromIntegratePlayerExtendInfo(List<PartyInfo> list, byte pvpIndex)
    {
        // Same rebuild as PartyListHandler, but without a result check.
        partyList = CreatePartyList(list);
        selectedPVPIndex = pvpIndex;
    }

    void UpdatePartyHandler(object data)
    {
        UpdatePartyRes response = (UpdatePartyRes)data;
        if ((int)response.iResultValue == 1000)
        {
            List<byte> failGroups = response.FailGroups;
            // Each failed group is rolled back to its copy in the BackupParty snapshot. For
            // example, FailGroups [2] restores group 2 to its backed-up members while the other
            // groups keep their edits.
            if (failGroups != null && tempPartyList != null)
            {
                int failNum = failGroups.Count;
                for (int i = 0; i < failNum; ++i)
                {
                    // 找到失敗隊伍
                    PartyItem successParty = null;
                    int listNum = tempPartyList.Count;
                    for (int j = 0; j < listNum; ++j)
                    {
                        if (tempPartyList[j].GroupIndex == failGroups[i])
                        {
                            successParty = tempPartyList[j];
                            // Removing the match means a group listed twice in FailGroups is
                            // restored only once.
                            tempPartyList.RemoveAt(j);
                            break;
                        }
                    }

                    // 復原隊伍成員
                    if (successParty != null)
                    {
                        PartyItem modified = FindPartyByGroup(successParty.GroupIndex);
                        // This call does not pass isInternal, so each restored slot raises
                        // OnMemberChanged on the live team.
                        modified.UpdateMembers(successParty.ListMemberUID());
                    }
                }
            }
        }
        else
        {
            PopupError(response.iResultValue);
        }

        // The snapshot is dropped on success and on error alike, so a later send compares against
        // nothing unless BackupParty is called again.
        tempPartyList = null;
    }

    List<PartyItem> CreatePartyList(List<PartyInfo> infos)
    {
        List<bool> skillStatus = localData.PartySkillStatus;

		// When local data has no flags yet, a list of MAX_PARTY_NUM false values is created and
		// stored back, so later rebuilds reuse the same list.
		if (skillStatus == null) 
		{
			skillStatus = localData.PartySkillStatus =new List<bool>(MAX_PARTY_NUM);
			for(byte i =0; i < MAX_PARTY_NUM; ++i)
			{
				skillStatus.Add(false);
			}
		}


        List<PartyItem> result = new List<PartyItem>();
        // All five teams are created empty with group indices 0 to 4, so a group missing from
        // infos stays empty.
        for (byte i = 0; i < MAX_PARTY_NUM; ++i)
        {
            result.Add(new PartyItem(i, skillStatus));
        }

        if (infos != null)
        {
            foreach (PartyInfo partyInfo in infos)
            {
                // PartyGroup is used directly as the list index, so it must be 0 to 4. Members are
                // applied with isInternal set, so no events fire during the build.
                PartyItem partyItem = result[Convert.ToInt32(partyInfo.PartyGroup)];
                partyItem.UpdateMembers(partyInfo.Members, true);
            }
        }
        return result;
    }

    public PartyItem FindFirstPartyByCardUID(long cardUID, PartyType partyType = PartyType.Common)
    {
        if (partyList == null)
        {
            return null;
        }
        List<PartyItem> parties = new List<PartyItem>(partyList);
        // The guild-war team is checked only for the GuildWar type, and after the normal teams, so
        // a normal team that holds the card is returned first.
        if (partyType == PartyType.GuildWar && ModuleBase<GuildWarModule>.Instance.GuildWarParty != null)
        {
            parties.Add(ModuleBase<GuildWarModule>.Instance.GuildWarParty);
        }

        foreach (PartyItem party in parties)
        {
            if (party.Contains(cardUID))
            {
                return party;
            }
        }

        return null;
    }

    public List<PartyItem> ListCardPartys(long cardUID, PartyType partyType = PartyType.Common)
    {
        // Returns every team holding the card. One card can sit in several teams, because
        // ChangeMember removes duplicates only within a single team.
        List<PartyItem> result = new List<PartyItem>();
        List<PartyItem> parties = new List<PartyItem>(partyList);
        if (partyType == PartyType.GuildWar && ModuleBase<GuildWarModule>.Instance.GuildWarParty != null)
        {
            parties.Add(ModuleBase<GuildWarModule>.Instance.GuildWarParty);
        }

        if (parties != null)
        {
            foreach (PartyItem party in parties)
            {
                if (party.Contains(cardUID))
                {
                    result.Add(party);
                }
            }
        }

        return result;
    }

    public bool CheckInParty(long cardUID, PartyType partyType = PartyType.Common)
    {
        return (FindFirstPartyByCardUID(cardUID, partyType) != null);
    }

    public PartyItem FindPartyByGroup(int groupID)
    {
        if (partyList == null)
        {
            return null;
        }
        foreach (PartyItem party in partyList)
        {
            // This matches on GroupIndex, not on list position. The two coincide for lists built
            // by CreatePartyList.
            if (party.GroupIndex == groupID)
            {
                return party;
            }
        }
        return null;
    }

    void ChangePVPPartyHandler(object data)
    {
        ChangePVPPartyRes response = (ChangePVPPartyRes)data;
        if ((int)response.iResultValue == 1000)
        {
            // The PVP index changes only on success, and the event then passes the newly selected
            // team.
            selectedPVPIndex = response.GroupIndex;
            if (PVPPartyChangedEvent != null)
            {
                PVPPartyChangedEvent(SelectedPVPParty);
            }
        }
        else
        {
            PopupError(response.iResultValue);
        }
    }

    public List<PartyItem> ClonePartyList()
    {
        List<PartyItem> result = new List<PartyItem>();
        foreach (PartyItem Party in partyList)
        {
            // Each clone uses the Common type, so it has MAX_MEMBER_NUM slots and no friend card.
            result.Add(Party.Clone());
        }

        return result;
    }

    public void SendUpdateAllPartyCommand()
    {
        List<PartyInfo> infos = new List<PartyInfo>();
        int partyNum = partyList.Count;
        for (int i = 0; i < partyNum; ++i)
        {
            PartyItem party = partyList[i];
            // With a snapshot, team i is compared with snapshot entry i by position, so both lists
            // must have the same order and length. For example, editing only team 1 after
            // BackupParty sends a single PartyInfo for group 1.
            if (tempPartyList != null)
            {
                PartyItem oriParty = tempPartyList[i];
                if (!CheckPartyHasChanged(party, oriParty))
                {
                    continue;
                }
            }
            PartyInfo info = new PartyInfo();
            info.PartyGroup = party.GroupIndex;
            info.Members = party.ListMemberUID();
            infos.Add(info);
        }

        // No request is sent when nothing changed.
        if (infos.Count > 0)
        {
            UpdatePartyReq request = new UpdatePartyReq();
            request.PartyList = infos;
            SendCommand(request);
        }
    }

    private bool CheckPartyHasChanged(PartyItem party1, PartyItem party2)
    {
        // UIDs are compared slot by slot, so swapping two members counts as a change even when the
        // set of cards is the same.
        for (int i = 0; i < MAX_MEMBER_NUM; ++i)
        {
            if (party1.MemberList[i].UniqueID != party2.MemberList[i].UniqueID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 記錄當前隊伍
    /// 相關使用時機：編輯隊伍, 從戰鬥返回編輯隊伍。
    /// </summary>
    public void BackupParty()
    {
        // The clones hold their own slots filled by UID, so later edits to the live teams leave
        // the snapshot as it was.
        tempPartyList = ClonePartyList();
    }

    public Dictionary<int, List<int>> GetCurrentPartyActiveChemistries()
    {
        // The selected index is used as the group ID here.
        return GetActiveChemistries(SelectedPartyIndex);
    }

    /// <summary>
    /// 取得對應隊伍產生的有效化學條件。
    /// </summary>
    /// <param name="partyIdx">索引值。</param>
    public Dictionary<int, List<int>> GetActiveChemistries(int partyIdx)
    {
        Dictionary<int, List<int>> result = new Dictionary<int, List<int>>();
        PartyItem party = FindPartyByGroup(partyIdx);
        if (party != null && party.MemberList != null)
        {
            foreach (CardSlot cardSlot in party.MemberList)
            {
                if (cardSlot.CurrentItem == null)
                {
                    continue;
                }

                // Results are keyed by CardID, so a card ID that appears in two slots is evaluated
                // only once. Cards with no active chemistry are left out of the dictionary.
                if (result.ContainsKey(cardSlot.CurrentItem.CardID))
                {
                    continue;
                }

                List<int> actCheimistries = GetActiveChemistriesByCard(cardSlot.CurrentItem, partyIdx);
                if (actCheimistries != null)
                {
                    result.Add(cardSlot.CurrentItem.CardID, actCheimistries);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// 取得單張卡牌所引發的有效化學條件。
    /// </summary>
    public List<int> GetActiveChemistriesByCard(CardItem card, int partyIdx)
    {
        List<int> cheimistries = GetChemistries(card.CardID);
        if (cheimistries == null)
        {
            return null;
        }

        // This stays null when no chemistry has all of its required cards in the team.
        List<int> result = null;
        foreach (int chemistry in cheimistries)
        {
            List<int> requiredComrades = GetChemistryRequiredComrade(chemistry);
            bool isComradeListMatch = true;
            foreach (int requiredCardID in requiredComrades)
            {
                // A chemistry counts only when every required card ID is found in the team; the
                // first missing one stops the check.
                if (!FindComradeInParty(partyIdx, requiredCardID))
                {
                    isComradeListMatch = false;
                    break;
                }
            }

            if (isComradeListMatch)
            {
                if (result == null)
                {
                    result = new List<int>();
                }
                // The row's n_RESULT is stored, not the chemistry ID, unlike
                // GetActiveChemistiresByCards, which returns chemistry IDs.
                ASSEMBLE row = ConstDataUtil.GetRowData<ASSEMBLE>(ConstDataTables.ASSEMBLE,chemistry);
                if(row != null)
                {
                    result.Add(row.n_RESULT);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Matches by CardID rather than UniqueID, so any copy of that card in the team counts.
    /// </summary>
    public bool FindComradeInParty(int partyIdx, int comradeID)
    {
        PartyItem party = FindPartyByGroup(partyIdx);
        if (party == null)
        {
            return false;
        }

        foreach (CardSlot cardSlot in party.MemberList)
        {
            if (cardSlot.CurrentItem == null)
            {
                continue;
            }

            if (cardSlot.CurrentItem.CardID == comradeID)
            {
                return true;
            }
        }

        return false;
    }

    public List<int> GetChemistries(int srcCardID)
    {
        // If the table is missing or unreadable, the map stays null and the next call tries again.
        if (mmapChemistries == null)
        {
            DataTable table = ConstDataReader.Instance.GetTable(58);
            if (table != null && table.IsReadable)
            {
                mmapChemistries = new Dictionary<int, List<int>>();

				foreach(ASSEMBLE row in table)
				{
					int[] roles = new int[]{
					row.n_ROLE1,
					row.n_ROLE2,
					row.n_ROLE3,
					row.n_ROLE4
					};

					foreach(int roleID in roles)
					{
						// Each role value is reduced modulo 100000 before it becomes a key. For
						// example, roles 1200345 and 200345 both give key 200345, and the
						// chemistry is listed under it only once.
						int key = roleID % 100000;
								
						if (mmapChemistries.ContainsKey(key))
						{
							if (!mmapChemistries[key].Contains(row.n_ID))
							{
								mmapChemistries[key].Add(row.n_ID);
							}
						}
						else
						{
							List<int> value = new List<int>();
							value.Add(row.n_ID);
							mmapChemistries.Add(key, value);
						}
					}
				}
            }
        }

        if (mmapChemistries != null && mmapChemistries.ContainsKey(srcCardID))
        {
            // Returns the cached list itself, so a caller that changes it also changes the shared
            // map. A card with no entry gets a new empty list.
            return mmapChemistries[srcCardID];
        }

        return new List<int>();
    }

    public List<int> GetChemistryRequiredComrade(int chemistry)
    {
        ASSEMBLE cheimistryRow = ConstDataUtil.GetRowData<ASSEMBLE>(ConstDataTables.ASSEMBLE,chemistry);
        if (cheimistryRow == null)
        {
            return null;
        }
        List<int> requiredComrades = new List<int>();
        // Roles are read by field name, converted with FullToHalf, and zero values are dropped. A
        // missing row returns null.
        for (int i = 1;  i <= MAX_CHEMISTRY_COMRADE; ++i)
        {
            string fieldName = string.Format("n_ROLE{0}", i);
            int roleId =  cheimistryRow.Field<int>(fieldName);
            roleId = ConstDataUtil.FullToHalf(roleId);
            if (roleId != 0)
            {
                requiredComrades.Add(roleId);
            }
        }
        return requiredComrades;
    }



    public List<int> GetActiveChemistiresByCards(List<int> cards)
    {
        // 取得會活化的化學ID
        List<int> chemistryIDs = new List<int>();
        // First pass: collect the union of chemistries linked to any of the given cards, without
        // duplicates.
        foreach (int cardID in cards)
        {
            List<int> chemistries = GetChemistries(cardID);
            if (chemistries != null)
            {
                foreach (int chemistry in chemistries)
                {
                    if (!chemistryIDs.Contains(chemistry))
                    {
                        chemistryIDs.Add(chemistry);
                    }
                }
            }
        }

        // 選出成功啟動化學的化學
        List<int> result = new List<int>();
        // Second pass: keep a chemistry only if every required card is in the list. With cards [A,
        // B], a chemistry needing A and B is kept, while one needing A and C is dropped.
        foreach (int chemistry in chemistryIDs)
        {
            List<int> requiredComrades = GetChemistryRequiredComrade(chemistry);
            // A chemistry whose row cannot be found is skipped.
            if (requiredComrades != null)
            {
                bool isMiss = false;
                foreach (int cardID in requiredComrades)
                {
                    if (!cards.Contains(cardID))
                    {
                        isMiss = true;
                        break;
                    }
                }

                if (isMiss)
                {
                    continue;
                }

                result.Add(chemistry);
            }
        }

        return result;
    }

    /// <summary>
    /// 檢查隊伍是否合格。
    /// </summary>
    public bool CheckPartyOverCost()
    {
        int maxCost = ModuleBase<PlayerDataModule>.Instance.MaxCost;

        // Returns true as soon as any single team's member cost goes over the player's MaxCost;
        // friend cards are not counted.
        foreach (PartyItem party in partyList)
        {
            if (party.Cost > maxCost)
            {
                return true;
            }
        }

        return false;
    }
}
