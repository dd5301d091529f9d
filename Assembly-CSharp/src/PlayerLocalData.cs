using System;
using System.Collections.Generic;

/// <summary>
/// What the client keeps on the device for one player; PlayerDataModule loads and saves it.
/// </summary>
public class PlayerLocalData
{
    /// <summary>
    /// Key of the last player's invite code, kept apart from the player's data.
    /// </summary>
    public const string inviteCode = "inviteCode";

    public Dictionary<string, short> CardGetStatus;
    public Dictionary<string, bool> CardLockStatus;
    public List<long> newCardUIDList;
    public Dictionary<string, short> CardListPanelSortType;
    public int LastRecommendGuildTime;
    public int LastGuildPenaltyTime;
    public DateTime LastShowMainTime;
    public bool nowNewComerAttendBook;
    public bool GuildWarPartySkillStatus;
    public int LastChooseGuildPet;
    public List<int> AchievementList;
    public byte SelectedParty;
    public List<bool> PartySkillStatus;
    public List<int> SeenWorkShopItems = new List<int>();
}
