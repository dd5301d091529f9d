/*
 * Requests the data series strictly one at a time, because the next request is sent only from the
 * previous request's response handler. Start resets the index and sends the first request. Each
 * response is applied, then counted, then reported through onNext. Once every request is answered,
 * onComplete runs instead of a further send. Calling Start again sends the whole series from the
 * beginning.
 */
using System;
using DivinaMProtocol;
using DivinaMProtocol.Player;

/// <summary>
/// After entering the game server: asks for the player's data series one after another. Each
/// module's own handler takes its part; the parts of the modules that have no handler (server
/// time and versions, cards, parties, achievements) are handed to them here.
/// </summary>
public class LoadFirstDataStep
{
    private readonly Action onNext;
    private readonly Action onComplete;
    /// <summary>
    /// The requests are sent in this order, and totalRequest is this array's length.
    /// </summary>
    private readonly Request[] requests =
    {
        new SystemSeriesReq(),
        new InventorySeriesReq(),
        new PlayerExtendInfoSeriesReq(),
        new SocietySeriesReq(),
        new ActivitySeriesReq(),
        new DivinaMProtocol.Guild.GetGuildDataByIDReq(),
    };

    /// <summary>
    /// Counts the responses handled so far, so a progress display can read it against totalRequest,
    /// for example 2 of 6.
    /// </summary>
    public int nowRequestIndex;
    public int totalRequest;

    public LoadFirstDataStep(Action onNext, Action onComplete)
    {
        this.onNext = onNext;
        this.onComplete = onComplete;
        totalRequest = requests.Length;
    }

    public void Start()
    {
        nowRequestIndex = 0;
        SendRequest();
    }

    private void SendRequest()
    {
        // With six requests the index reaches 6 after the sixth response, so onComplete runs and
        // no seventh send is attempted.
        if (nowRequestIndex < totalRequest)
        {
            Singleton<GameServerService>.Instance.SendCommand(requests[nowRequestIndex], ResponseHandler);
        }
        else
        {
            onComplete();
        }
    }

    private void ResponseHandler(ServerServiceEvent evt)
    {
        Apply(evt.data);
        nowRequestIndex++;
        // Runs after the increment, so onNext sees the number of requests already answered.
        onNext();
        SendRequest();
    }

    /// <summary>
    /// Each check is an "as" cast, so null data or a reply of any other type, such as the guild
    /// reply, matches no branch and is left to its module's handler.
    /// </summary>
    private static void Apply(object data)
    {
        var system = data as SystemSeriesRes;
        if (system != null)
        {
            ServerTime.Startup(system.serverTime, system.serverTimeZone);
            Singleton<GameServerService>.Instance.VersionControl = system.m_dicVersionControl;
        }
        var inventory = data as InventorySeriesRes;
        if (inventory != null)
        {
            ModuleBase<CardModule>.Instance.UpdateCardBagFromIntegrateReq(inventory.m_CardBag);
        }
        var extend = data as PlayerExtendInfoSeriesRes;
        if (extend != null)
        {
            ModuleBase<PartyModule>.Instance.UpdatePartyFromIntegratePlayerExtendInfo(extend.m_PartyList, extend.m_PVPPartyIndex);
            ModuleBase<AchievementModule>.Instance.UpdateAchievementFromIntegratePlayerExtendInfo(extend.m_dicAchievement);
            ModuleBase<AchievementModule>.Instance.UpdateAchievementCounterFromIntegratePlayerExtendInfo(extend.m_dicAchievementCounter);
        }
    }
}
