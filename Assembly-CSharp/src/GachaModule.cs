using System;
using System.Collections.Generic;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Gacha;

/// <summary>
/// The gachas on offer, from the gacha info reply (kept with its version), their draw records, and
/// the coins the player holds for them.
/// </summary>
public class GachaModule : ModuleBase<GachaModule>
{
    private readonly List<GachaActivityItem> gachaList = new List<GachaActivityItem>();

    public int NowVersion { get; private set; }

    /// <summary>The gachas open now.</summary>
    public List<GachaActivityItem> AvaiableGachaList
    {
        get { return gachaList.FindAll(x => x.IsOpen(ServerTime.UnixTimeStamp)); }
    }

    public override void Initialize()
    {
        RegisterCommandHandler<GetGachaInfoReq>(data =>
        {
            GetGachaInfoRes res = (GetGachaInfoRes)data;
            if (res.activities == null)
                return;
            NowVersion = res.version;
            gachaList.Clear();
            foreach (GachaActivityInfo info in res.activities)
            {
                GACHA row = ConstDataUtil.GetRowData<GACHA>(ConstDataTables.GACHA, info.id);
                if (row != null)
                    gachaList.Add(new GachaActivityItem(info, row));
            }
        });
    }

    /// <summary>
    /// The list is asked for at login: the gacha screen reads it as it opens, before its own
    /// info request comes back.
    /// </summary>
    public override void Startup()
    {
        SendCommand(new GetGachaInfoReq { version = NowVersion });
    }

    public void CommandGetGachaRecords(int groupId, Action<GachaActivityRecord> callback)
    {
        SendCommand(new GetGachaRecordsReq { group = groupId }, DNMTools.Reply<GetGachaRecordsRes>(res => callback(new GachaActivityRecord(res.records))));
    }

    public int GetPlayerCoin(GachaCoinType type)
    {
        PlayerDataModule player = ModuleBase<PlayerDataModule>.Instance;
        switch (type)
        {
            case GachaCoinType.Diamond: return player.TotalDiamond;
            case GachaCoinType.FriendPoint: return player.PlayerInfoData.FriendPoint;
            case GachaCoinType.CoordinationPoint: return player.PlayerInfoData.CoordinationPoint;
            case GachaCoinType.GachaCoupon: return ModuleBase<ItemModule>.Instance.GetItemNumByType(ItemType.GachaCoupon);
        }
        return 0;
    }
}
