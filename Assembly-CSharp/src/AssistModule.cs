using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Assist;
using DivinaMProtocol.Common;
using DivinaMProtocol.Player;

/// <summary>
/// Assist (cooperative) battles: the battles open to the player and the running assist
/// activities, from the activity series reply; starts an assist battle.
/// </summary>
public class AssistModule : ModuleBase<AssistModule>
{
    public event Action OnListChanged;

    private List<AssistActivityData> activityList = new List<AssistActivityData>();
    private DateTime lastListTime;

    public List<AssistBattle> AssistBattleList { get; private set; }

    /// <summary>Whether the next assist battle spends spirit.</summary>
    public bool UseSpirit { get; set; }

    public int AssistSpirit { get { return ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.CoordinationSpirit; } }

    /// <summary>The passive skill an assist battle adds; none is known to the client.</summary>
    public int AssistBattleBuffID { get { return 0; } }

    public override void Initialize()
    {
        RegisterCommandHandler<ActivitySeriesReq>(data =>
        {
            ActivitySeriesRes res = (ActivitySeriesRes)data;
            AssistBattleList = res.m_listAssistBattle ?? new List<AssistBattle>();
            activityList = res.m_listAssistActivity ?? new List<AssistActivityData>();
            lastListTime = DateTime.Now;
            if (OnListChanged != null)
                OnListChanged();
        });
    }

    /// <summary>Asks for the list again once the request interval has passed.</summary>
    public void UpdateAssistBattleList()
    {
        if ((DateTime.Now - lastListTime).TotalSeconds >= AssistCommonData.ListRequestTimeInterval)
            SendCommand(new ActivitySeriesReq());
    }

    public AssistBattle FindAssistBattle(long ownerId)
    {
        return AssistBattleList == null ? null : AssistBattleList.Find(x => x.m_Owner == ownerId);
    }

    public AssistBattle FindMyAssistBattle()
    {
        return AssistBattleList == null ? null : AssistBattleList.Find(x => x.m_IamOwner);
    }

    /// <summary>The id of the running assist activity, 0 when none runs.</summary>
    public int GetActiveActivityID()
    {
        return activityList.Count > 0 ? activityList[0].m_iAssistID : 0;
    }

    public void SendAssistBattleStartToServer(long ownerId, long teammateId, bool useSpirit, int expireTime)
    {
        AssistBattleStartReq req = new AssistBattleStartReq { m_AssistOwner = ownerId, m_iComradeIdentify = teammateId, m_bUseSpirit = useSpirit, m_ExpireTime = expireTime };
        SendCommand(req, DNMTools.Reply<AssistBattleStartRes>(Response_Result.success_AssistBattleStart, res =>
        {
            ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.CoordinationSpirit = (sbyte)res.m_iSpiritAmount;
            ModuleBase<SocialModule>.Instance.MarkComradeBeUsed(res.m_iComradeIdentify);
            BattleModule.ClearStaticData();
            Singleton<UIManager>.Instance.LoadScene("6Battle3DScene", true);
        }));
    }
}
