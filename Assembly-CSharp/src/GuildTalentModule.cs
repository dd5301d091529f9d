/*
 * Keeps the guild talent trees and the guild's enabled talents in step with the game server.
 * Startup fills three grid lists (player, character, PvP) from the GUILD_TALENT table, leaving
 * null slots where no talent sits. LoadTalentEnabled then fetches the enabled ids, and
 * ProgressTalentEnabled flags those items and derives remaining points and per-effect totals. The
 * selection, the chosen list type and these totals are shared state: UI getters read them, and the
 * enable and reset requests update them through EnableCurrent and CleanEnabled once the server
 * confirms. GuildTalentItem reads its prerequisite and limit checks back through this module's
 * Instance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.GuildSkill;

public partial class GuildTalentModule : ModuleBase<GuildTalentModule>
{
    #region Event
    /// <summary>
    /// These events are raised from the server reply callbacks: on success after local state has
    /// been updated, on failure with nothing changed.
    /// </summary>
    public event Action OnEnableTalentSuccessful;

    public event Action OnEnableTalentFail;

    public event Action OnResetTalentSuccessful;

    public event Action OnResetTalentFail;
    #endregion

    #region Member
    private const int ROWCOUNT = 3;

    private const int TABLE_GUILD_TALENT = 94;

    /// <summary>
    /// GetGuildSkillListByType compares this table id against ConstDataUtil.GetTableID of an effect
    /// value.
    /// </summary>
    private const int TABLE_SKILL_DATA = 3;

    private const int TEXT_GUILD_TALENT_POINT_PLAYER = 1350;

    private const int TEXT_GUILD_TALENT_POINT_CHARACTER = 1351;

    private const int TEXT_GUILD_TALENT_POINT_PVP = 1352;

    private const int TEXT_GUILD_TALENT_USED_POINT = 1354;

    private const int TEXT_GUILD_TALENT_REMAIN_POINT = 1355;

    /// <summary>
    /// Id of a variable whose value SendResetGuildTalent reads as minutes for the reset cooldown.
    /// </summary>
    private const int VARIABLE_GUILDSKILL_RESET_TIME = 336;

    /// <summary>
    /// Server result codes treated as success; any other result value fires the matching Fail
    /// event.
    /// </summary>
    private const int RESULT_ENABLE_TALENT_OK = 4319;

    private const int RESULT_RESET_TALENT_OK = 4320;

    /// <summary>
    /// Selected list type. GetList and FindGuildTalent with TYPE_CURRENT, CleanEnabled and
    /// currentDetailTextTypeName all follow it.
    /// </summary>
    private GuildTalentListType m_listType;

    private GuildTalentItem m_currentSelection;

    /// <summary>
    /// References one of the three lists below, not a copy, so flag changes and reloads in those
    /// lists show through it.
    /// </summary>
    private List<GuildTalentItem> m_currentList;

    /// <summary>
    /// Each list is a row-major grid with 3 columns, indexed as (x - 1) + (y - 1) * 3, with null
    /// where no talent sits.
    /// </summary>
    private List<GuildTalentItem> m_listPlayer/*玩具系統*/;

    private List<GuildTalentItem> m_listCharacter/*角色系統*/;

    private List<GuildTalentItem> m_listPvp/*戰鬥系統*/;

    /// <summary>
    /// Guards ProgressTalentEnabled so the enabled list is applied only once; LoadTalentEnabled
    /// clears it before applying again.
    /// </summary>
    private bool m_isProgressed = false;

    /// <summary>
    /// Guild points minus the costs of enabled talents. CleanEnabled resets it to the full guild
    /// points; ProgressTalentEnabled and EnableCurrent reduce it.
    /// </summary>
    private int m_remainPoint;

    /// <summary>
    /// Running totals of effect values for the three effect types broken out in
    /// ProgressTalentEnabled and EnableCurrent; CleanEnabled resets them.
    /// </summary>
    private int m_petIncreasePoint;

    private int m_guildMemberIncreaseNum;

    private int m_CPIncreasePoint;

    public int petIncreasePoint
    {
        get
        {
            return m_petIncreasePoint;
        }
    }

    public int guildMemberIncreaseNum
    {
        get
        {
            return m_guildMemberIncreaseNum;
        }
    }

    public int CPIncreasePoint
    {
        get
        {
            return m_CPIncreasePoint;
        }
    }

    /// <summary>
    /// Ids of enabled talents. LoadTalentEnabled replaces this with the server's list, and
    /// EnableCurrent appends to it.
    /// </summary>
    private List<int> m_listGuildSkill = new List<int>();

    /// <summary>
    /// Sum of effect values per effect type over all enabled talents, read through
    /// GetGuildSkillValue.
    /// </summary>
    private Dictionary<GuildSkillFunction, int> m_dicSkillFuncList = new Dictionary<GuildSkillFunction, int>();
    #endregion

    #region Public
    public GuildTalentListType currentGuildTalentListType
    {
        set
        {
            // The selection is dropped only when the type actually changes, so setting the same
            // type again keeps it.
            if (m_listType != value)
            {
                Unmark();
            }

            m_listType = value;
            // TYPE_ALL, TYPE_CURRENT or any other value sets m_listType but leaves m_currentList
            // pointing at the previous list.
            switch (m_listType)
            {
                case GuildTalentListType.TYPE_PLAYER:
                    this.m_currentList = m_listPlayer;
                    break;
                case GuildTalentListType.TYPE_CHARACTER:
                    this.m_currentList = m_listCharacter;
                    break;
                case GuildTalentListType.TYPE_PVP:
                    this.m_currentList = m_listPvp;
                    break;
            }
        }
    }

    public List<GuildTalentItem> currentList
    {
        get
        {
            return m_currentList;
        }
    }

    public GuildTalentItem currentGuildTalentItem
    {
        get
        {
            // Lazily selects the first non-null slot of the current list, so reading this getter
            // can change the selection. It stays null when the list has no items.
            if (m_currentSelection == null)
            {
                Mark(GetCurrentListFirstItem());
            }
            return m_currentSelection;
        }
    }

    public string currentDetailTextPointUsed
    {
        get
        {
            // Shows the points spent in the current list, which is the sum of the costs of its
            // enabled items, not a count of talents.
            return ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_USED_POINT, currentDetailTextTypeName, GetGuildTalentTypeAmount());
        }
    }

    public string currentDetailTextTypeName
    {
        get
        {
            switch (m_listType)
            {
                case GuildTalentListType.TYPE_PLAYER:
                    return ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_POINT_PLAYER);
                case GuildTalentListType.TYPE_CHARACTER:
                    return ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_POINT_CHARACTER);
                case GuildTalentListType.TYPE_PVP:
                    return ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_POINT_PVP);
                default:
                    return string.Empty;
            }
        }
    }

    public string currentDetailTextPointRemain
    {
        get
        {
            return ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_REMAIN_POINT, m_remainPoint);
        }
    }

    public string currentDetailTextName
    {
        get
        {
            if (m_currentSelection != null)
            {
                return m_currentSelection.name;
            }
            return string.Empty;
        }
    }

    public string currentDetailTextDescription
    {
        get
        {
            if (m_currentSelection != null)
            {
                return m_currentSelection.description;
            }
            return string.Empty;
        }
    }

    public string currentDetailTextLimit
    {
        get
        {
            if (m_currentSelection != null)
            {
                return m_currentSelection.limit;
            }
            return "##";
        }
    }

    public bool currentGuildTalentItemEnabled
    {
        get
        {
            if (m_currentSelection != null)
            {
                return m_currentSelection.isEnabled;
            }
            return false;
        }
    }

    public bool currentGuildTalentItemPrerequisiteEnabled
    {
        get
        {
            return CheckPrerequisiteEnabled(m_currentSelection);
        }
    }

    public bool currentGuildTalentItemTypeAmountEnough
    {
        get
        {
            return CheckTypeAmountEnough(m_currentSelection);
        }
    }

    public bool currentGuildTalentItemCostEnough
    {
        get
        {
            return CheckCostEnough(m_currentSelection);
        }
    }

    public TimeSpan resetTime
    {
        get
        {
            Debug.Log("" + ServerTime.UnixTimeStamp + " " + GuildModule.Instance.MyGuild.m_SkillResetTime + " " + (GuildModule.Instance.MyGuild.m_SkillResetTime - ServerTime.UnixTimeStamp));
            // Seconds until the stored reset time; a negative span means the cooldown has passed.
            // For example, a reset time of 1000 and a server time of 940 give 60 seconds.
            return new TimeSpan(0, 0, 0, (GuildModule.Instance.MyGuild.m_SkillResetTime - ServerTime.UnixTimeStamp));
        }
    }

    public bool resetable
    {
        get
        {
            // True once the stored reset time is not after server time, including when the
            // difference is exactly zero.
            return resetTime.TotalSeconds <= 0;
        }
    }
    #endregion

    #region Module Life Cycle
    public override void Initialize()
    {
        m_listPlayer = new List<GuildTalentItem>();
        m_listCharacter = new List<GuildTalentItem>();
        m_listPvp = new List<GuildTalentItem>();
        m_isProgressed = false;

        // The lists are still empty here. m_currentList keeps the same list object that LoadList
        // later fills in place during Startup.
        currentGuildTalentListType = GuildTalentListType.TYPE_PLAYER;
    }

    public override void Startup()
    {
        LoadConstData();
    }
    #endregion

    #region Local
    private void LoadConstData()
    {
        LoadList(GuildTalentListType.TYPE_PLAYER/*玩具系統*/, m_listPlayer);
        LoadList(GuildTalentListType.TYPE_CHARACTER/*角色系統*/, m_listCharacter);
        LoadList(GuildTalentListType.TYPE_PVP/*戰鬥系統*/, m_listPvp);
    }

    private void LoadList(GuildTalentListType a_listType, List<GuildTalentItem> a_list)
    {
        // Cleared in place rather than replaced, so m_currentList, which may reference this list,
        // stays valid.
        a_list.Clear();

        if (a_listType != GuildTalentListType.TYPE_PLAYER && a_listType != GuildTalentListType.TYPE_CHARACTER && a_listType != GuildTalentListType.TYPE_PVP)
        {
            return;
        }

        GUILD_TALENT[] guildTalentList = ConstDataUtil.DataReader.GetRows<GUILD_TALENT>(TABLE_GUILD_TALENT, "n_TYPE", (int)a_listType);
        if (guildTalentList == null)
        {
            return;
        }

        // Grid size is 3 columns times the largest y; a maximum y of 4 adds 12 null slots before
        // any rows are placed.
        for (int counter = 0; counter < (FindMax(guildTalentList, "n_COORDINATE_X") * FindMax(guildTalentList, "n_COORDINATE_Y")); counter++)
        {
            a_list.Add(null);
        }

        foreach (GUILD_TALENT rowData in guildTalentList)
        {
            // Coordinates are 1-based, so a row at x=2, y=3 lands at index 1 + 2 * 3 = 7. A row
            // sharing a coordinate with an earlier row replaces it.
            a_list[rowData.n_COORDINATE_X - 1 + (rowData.n_COORDINATE_Y - 1) * 3] = new GuildTalentItem(rowData);
        }
    }

    private int FindMax(GUILD_TALENT[] a_guildTalentList, string a_attribName)
    {
        if (a_attribName == "n_COORDINATE_X")
        {
            // Width is fixed at 3 columns, matching the multiplier used when placing rows,
            // whatever the data holds.
            return 3;
        }

        // Starting at -1 means an empty array yields a negative grid size, so LoadList adds no
        // slots.
        int max = -1;
        foreach (GUILD_TALENT rowData in a_guildTalentList)
        {
            if (max < rowData.Field<int>(a_attribName))
            {
                max = rowData.Field<int>(a_attribName);
            }
        }
        return max;
    }

    public void LoadTalentEnabled()
    {
        GetGuildSkillListReq dataReq = new GetGuildSkillListReq();
        dataReq.GuildID = GuildModule.Instance.MyGuild.ID;
        // The callback runs when the server replies; it does nothing when the reply is missing or
        // of another type.
        Singleton<GameServerService>.Instance.SendCommand(dataReq, delegate(ServerServiceEvent evt)
		{
			if(evt.data != null && evt.data is GetGuildSkillListRes)
			{
				// Clears every flag, the id list and the effect totals first, so talents no longer
				// enabled on the server are switched off before the new list is applied.
				CleanEnabled();

				GetGuildSkillListRes dataRes = evt.data as GetGuildSkillListRes;
				if (dataRes != null && dataRes.GuildSkillList != null)
				{
					// When the reply has no list, the id list stays as just cleared and only the
					// remaining points are recalculated.
					m_listGuildSkill = dataRes.GuildSkillList;
				}
                // Reset right before the call so that ProgressTalentEnabled, which this flag
                // guards, runs again on the fresh data.
                m_isProgressed = false;
                ProgressTalentEnabled();
			}
		});
    }

    private void ProgressTalentEnabled()
    {
		if(m_listGuildSkill == null || m_isProgressed)
		    return;

        // Remaining points restart from the guild's total, and each enabled talent's cost is
        // subtracted. For example, 20 guild points and enabled talents costing 5 and 8 leave 7. An
        // id listed twice is charged twice.
        m_remainPoint = GuildModule.Instance.MyGuild.m_GuildPoint;
        m_petIncreasePoint = 0;
        m_guildMemberIncreaseNum = 0;
        m_CPIncreasePoint = 0;

        GuildTalentItem guildTalentItem;

        foreach(int gid in m_listGuildSkill)
        {
            // Ids are searched across all three lists; an id with no matching item is skipped and
            // costs nothing.
            guildTalentItem = FindGuildTalent(gid, GuildTalentListType.TYPE_ALL);
            if(guildTalentItem != null)
            {
                guildTalentItem.isEnabled = true;
                m_remainPoint -= guildTalentItem.cost;

                switch (guildTalentItem.effectType)
                {
                    case GuildSkillFunction.GUILD_OTHER_PET_INCREASE:
                        m_petIncreasePoint += guildTalentItem.effectValue;
                        break;

                    case GuildSkillFunction.GUILD_MEMBER_INCREASE:
                        m_guildMemberIncreaseNum += guildTalentItem.effectValue;
                        break;

                    case GuildSkillFunction.GUILD_PVP_SCORE:
                        m_CPIncreasePoint += guildTalentItem.effectValue;
                        break;

                    default:
                        break;
                }
                
                // The dictionary is not cleared here, so this step relies on CleanEnabled having
                // run first, as it does in LoadTalentEnabled.
                if (!m_dicSkillFuncList.ContainsKey(guildTalentItem.effectType))
                {
                    m_dicSkillFuncList.Add(guildTalentItem.effectType, guildTalentItem.effectValue);
                }
                else
                {
                    m_dicSkillFuncList[guildTalentItem.effectType] += guildTalentItem.effectValue;
                }
            }
        }

        m_isProgressed = true;
    }
    
    public void SendTalentEnable()
    {
        // Reading currentGuildTalentItem selects the first item of the current list when nothing
        // is selected, so that item is the one sent.
        if (currentGuildTalentItem == null || currentGuildTalentItem.id <= 0)
            return;

        ClickGuildSkillReq dataReq = new ClickGuildSkillReq();
        dataReq.GuildID = GuildModule.Instance.MyGuild.ID;
        dataReq.GuildSkill = currentGuildTalentItem.id;
        Singleton<GameServerService>.Instance.SendCommand(dataReq, delegate(ServerServiceEvent evt)
		{
			if(evt.data != null && evt.data is ClickGuildSkillRes)
			{
				ClickGuildSkillRes dataRes = evt.data as ClickGuildSkillRes;

                // Only this result code counts as success; EnableCurrent then applies the change
                // locally instead of reloading the whole list.
                if ((int)dataRes.iResultValue == RESULT_ENABLE_TALENT_OK)
                {
                    Debug.Log(" Enable Talent Successful >>>>>>>>>>>>>>>>>>>>> ");

					EnableCurrent();

                    if (OnEnableTalentSuccessful != null)
                    {
                        OnEnableTalentSuccessful();
                    }
                }
                else
                {
                    Debug.Log(" Enable Talent Failed >>>>>>>>>>>>>>>>>>>>> ");

                    if (OnEnableTalentFail != null)
                    {
                        OnEnableTalentFail();
                    }
                }
			}
		});
    }

    public void SendResetGuildTalent()
    {
        ResetGuildSkillReq dataReq = new ResetGuildSkillReq();
        dataReq.GuildID = GuildModule.Instance.MyGuild.ID;
        Singleton<GameServerService>.Instance.SendCommand(dataReq, delegate(ServerServiceEvent evt)
		{
			if(evt.data != null && evt.data is ResetGuildSkillRes)
			{
				ResetGuildSkillRes dataRes = evt.data as ResetGuildSkillRes;

                if ((int)dataRes.iResultValue == RESULT_RESET_TALENT_OK)
                {
                    // Clears all enabled flags, ids and totals locally, and restores the remaining
                    // points to the guild's total.
                    CleanEnabled();
                    // Starts the cooldown from server time. The variable is passed as the minutes
                    // argument of TimeSpan(hours, minutes, seconds), so a value of 30 puts the
                    // reset time 1800 seconds ahead.
                    GuildModule.Instance.MyGuild.m_SkillResetTime = ServerTime.UnixTimeStamp + (int)(new TimeSpan(0, ConstDataUtil.GetIVariable(VARIABLE_GUILDSKILL_RESET_TIME), 0).TotalSeconds);

                    if (OnResetTalentSuccessful != null)
                    {
                        OnResetTalentSuccessful();
                    }
                }
                else
                {
                    if (OnResetTalentFail != null)
                    {
                        OnResetTalentFail();
                    }
                }
			}
		});
    }
    #endregion

    #region Basic Utility
    /// <summary>
    /// Clears the old item's flag before setting the new one, so at most one item carries the mark;
    /// passing null behaves like Unmark.
    /// </summary>
    public void Mark(GuildTalentItem a_guildTalentItem)
    {
        if (m_currentSelection != null)
        {
            m_currentSelection.SetMark(false);
        }

        if (a_guildTalentItem != null)
        {
            a_guildTalentItem.SetMark(true);
        }
        
        this.m_currentSelection = a_guildTalentItem;
    }

    public void Unmark()
    {
        if (m_currentSelection != null)
        {
            m_currentSelection.SetMark(false);
        }

        m_currentSelection = null;
    }

    /// <summary>
    /// Reads the table directly by id, so it also works for ids not loaded into any list; it
    /// returns empty when no row exists.
    /// </summary>
    public string GetGuildTalentIconName(int a_talentID)
    {
        GUILD_TALENT rowData = ConstDataUtil.DataReader.GetRow<GUILD_TALENT>(TABLE_GUILD_TALENT, a_talentID);
        return (rowData != null) ? rowData.s_EFFECT_ICON : string.Empty;
    }

    /// <summary>
    /// Sums the costs of enabled items in one list, skipping empty slots. TYPE_ALL has no list and
    /// returns 0. For example, enabled items costing 2 and 3 give 5.
    /// </summary>
    public int GetGuildTalentTypeAmount(GuildTalentListType a_listType = GuildTalentListType.TYPE_CURRENT)
    {
        if (GetList(a_listType) == null)
        {
            return 0;
        }
        int counter = 0;
        foreach (GuildTalentItem guildTalentItem in GetList(a_listType))
        {
            counter += (guildTalentItem != null && guildTalentItem.isEnabled) ? guildTalentItem.cost : 0;
        }
        return counter;
    }

    public List<GuildTalentItem> GetList(GuildTalentListType a_listType)
    {
        switch (a_listType)
        {
            // There is no combined list, so TYPE_ALL returns null just as unknown values do.
            case GuildTalentListType.TYPE_ALL: 
                return null;

            case GuildTalentListType.TYPE_CURRENT:
                return m_currentList;

            case GuildTalentListType.TYPE_PLAYER:
                return m_listPlayer;

            case GuildTalentListType.TYPE_CHARACTER:
                return m_listCharacter;

            case GuildTalentListType.TYPE_PVP:
                return m_listPvp;

            default:
                return null;
        }
    }

    public GuildTalentItem GetCurrentListFirstItem()
    {
        if (currentList != null)
        {
            foreach (GuildTalentItem guildTalentItem in currentList)
            {
                if (guildTalentItem != null)
                {
                    return guildTalentItem;
                }
            }
        }
        return null;
    }

    public bool CheckPrerequisiteEnabled(GuildTalentItem a_guildTalentItem)
    {
        if (a_guildTalentItem == null)
        {
            return false;
        }
        // A null item fails. An item whose prerequisite is not found in the current list passes.
        return a_guildTalentItem.prerequisiteTalent == null ? true : a_guildTalentItem.prerequisiteTalent.isEnabled;
    }

    public bool CheckTypeAmountEnough(GuildTalentItem a_guildTalentItem)
    {
        if (a_guildTalentItem == null)
        {
            return false;
        }
        // Compares the points spent in the item's own list, not the current one, against its
        // threshold. For example, a threshold of 5 with 2 + 3 spent passes.
        return GetGuildTalentTypeAmount(a_guildTalentItem.type) >= a_guildTalentItem.typeAmount;
    }

    public bool CheckCostEnough(GuildTalentItem a_guildTalentItem)
    {
        if (a_guildTalentItem == null)
        {
            return false;
        }
        // Compares against the remaining points as last recalculated; an equal amount counts as
        // enough.
        return m_remainPoint >= a_guildTalentItem.cost;
    }

    /// <summary>
    /// Scans the list linearly, skipping null slots. TYPE_ALL tries the player, character and PvP
    /// lists in that order and returns the first match.
    /// </summary>
    public GuildTalentItem FindGuildTalent(int a_id, GuildTalentListType a_listType = GuildTalentListType.TYPE_CURRENT)
    {
        List<GuildTalentItem> list = null;
        switch (a_listType)
        {
            case GuildTalentListType.TYPE_CURRENT:
                if (m_currentList == null)
                {
                    return null;
                }
                list = m_currentList;
                break;

            case GuildTalentListType.TYPE_ALL:
                GuildTalentItem item = null;
                item = FindGuildTalent(a_id, GuildTalentListType.TYPE_PLAYER);
                if (item != null)
                {
                    return item;
                }
                item = FindGuildTalent(a_id, GuildTalentListType.TYPE_CHARACTER);
                if (item != null)
                {
                    return item;
                }
                item = FindGuildTalent(a_id, GuildTalentListType.TYPE_PVP);
                if (item != null)
                {
                    return item;
                }
                return null;

            case GuildTalentListType.TYPE_PLAYER:
                list = m_listPlayer;
                break;

            case GuildTalentListType.TYPE_CHARACTER:
                list = m_listCharacter;
                break;

            case GuildTalentListType.TYPE_PVP:
                list = m_listPvp;
                break;

            default:
                return null;
        }

        foreach (GuildTalentItem guildTalentItem in list)
        {
            if (guildTalentItem != null && guildTalentItem.id == a_id)
            {
                return guildTalentItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Applies one newly enabled talent the same way ProgressTalentEnabled applies each loaded id,
    /// and also sets activeNextGrow. A null selection changes nothing.
    /// </summary>
    public void EnableCurrent()
    {
        if (m_currentSelection != null)
        {
            m_remainPoint -= m_currentSelection.cost;
            m_currentSelection.isEnabled = true;
            m_currentSelection.activeNextGrow = true;
            // Appending the id keeps m_listGuildSkill in step with the flags, so
            // GetGuildSkillListByType sees the talent without a reload.
            m_listGuildSkill.Add(m_currentSelection.id);

            if (!m_dicSkillFuncList.ContainsKey(m_currentSelection.effectType))
            {
                m_dicSkillFuncList.Add(m_currentSelection.effectType, m_currentSelection.effectValue);
            }
            else
            {
                m_dicSkillFuncList[m_currentSelection.effectType] += m_currentSelection.effectValue;
            }

            switch (m_currentSelection.effectType)
            {
                case GuildSkillFunction.GUILD_OTHER_PET_INCREASE:
                    m_petIncreasePoint += m_currentSelection.effectValue;
                    break;

                case GuildSkillFunction.GUILD_MEMBER_INCREASE:
                    m_guildMemberIncreaseNum += m_currentSelection.effectValue;
                    break;

                case GuildSkillFunction.GUILD_PVP_SCORE:
                    m_CPIncreasePoint += m_currentSelection.effectValue;
                    break;

                default:
                    break;
            }
        }
    }

    public void CleanEnabled(GuildTalentListType a_listType = GuildTalentListType.TYPE_ALL)
    {
        // Every call, including each recursive one, resets the remaining points and the three
        // effect totals, even when only one list's flags are cleared.
        m_remainPoint = GuildModule.Instance.MyGuild.m_GuildPoint;
        m_petIncreasePoint = 0;
        m_guildMemberIncreaseNum = 0;
        m_CPIncreasePoint = 0;

        switch (a_listType)
        {
            case GuildTalentListType.TYPE_CURRENT:
                // Resolves TYPE_CURRENT to the selected list type and clears that list's flags.
                CleanEnabled(m_listType);
                break;

            case GuildTalentListType.TYPE_ALL:
                // Only TYPE_ALL clears the per-effect dictionary and the enabled id list;
                // single-list calls leave them unchanged.
                if (m_dicSkillFuncList != null)
                {
                    m_dicSkillFuncList.Clear();
                }

                if (m_listGuildSkill != null)
                {
                    m_listGuildSkill.Clear();
                }

                CleanEnabled(GuildTalentListType.TYPE_PLAYER);
                CleanEnabled(GuildTalentListType.TYPE_CHARACTER);
                CleanEnabled(GuildTalentListType.TYPE_PVP);
                break;

            case GuildTalentListType.TYPE_PLAYER:
                foreach (GuildTalentItem guildTalentItem in m_listPlayer)
                {
                    if (guildTalentItem != null)
                    {
                        guildTalentItem.isEnabled = false;
                    }
                }
                break;

            case GuildTalentListType.TYPE_CHARACTER:
                foreach (GuildTalentItem guildTalentItem in m_listCharacter)
                {
                    if (guildTalentItem != null)
                    {
                        guildTalentItem.isEnabled = false;
                    }
                }
                break;

            case GuildTalentListType.TYPE_PVP:
                foreach (GuildTalentItem guildTalentItem in m_listPvp)
                {
                    if (guildTalentItem != null)
                    {
                        guildTalentItem.isEnabled = false;
                    }
                }
                break;

            default:
                break;
        }
    }

    public int GetGuildSkillValue(GuildSkillFunction a_funcType)
    {
        int value = 0;
        // TryGetValue sets value to 0 when the effect type has no entry, so absent effects read as
        // 0.
        m_dicSkillFuncList.TryGetValue(a_funcType, out value);
        return value;
    }

    /// <summary>
    /// Collects the effect values of enabled talents that have this effect type and whose value is
    /// an id in the skill data table. Ids missing from the table are skipped.
    /// </summary>
    public List<int> GetGuildSkillListByType(GuildSkillFunction a_funcType)
    {
        if (m_listGuildSkill == null)
        {
            return null;
        }

        List<int> skillValueList = new List<int>();

        foreach (int gid in m_listGuildSkill)
        {
            GUILD_TALENT rowData = ConstDataUtil.DataReader.GetRow<GUILD_TALENT>(TABLE_GUILD_TALENT, gid);
            if (rowData == null)
            {
                continue;
            }

            if (rowData.n_EFFECT_TYPE != (int)a_funcType)
            {
                continue;
            }

            int tableID = ConstDataUtil.GetTableID(rowData.n_EFFECT_VALUE);
            if (tableID != TABLE_SKILL_DATA)
            {
                continue;
            }

            skillValueList.Add(rowData.n_EFFECT_VALUE);
        }

        // Returns null instead of an empty list, so callers get null both when no ids are enabled
        // and when none match.
        if (skillValueList.Count > 0)
        {
            return skillValueList;
        }
        return null;
    }
    #endregion
}
