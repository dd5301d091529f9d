using System;
using System.Collections.Generic;
using DivinaMProtocol.Battle;

/// <summary>
/// The stages of the world map and where the player last went: stage items made from the STAGE
/// table on demand, the daily stage records, and the last stage fought.
/// </summary>
public class WorldModule : ModuleBase<WorldModule>
{
    private readonly Dictionary<int, StageItem> stages = new Dictionary<int, StageItem>();
    private Dictionary<string, short> dailyRecord = new Dictionary<string, short>();
    private StageItem lastStage;

    public LocationType LastPlayerLocation { get; private set; }

    /// <summary>The stages of the kind of the last stage fought (normal stages before any battle).</summary>
    public SceneItem LastScene
    {
        get
        {
            StageType type = lastStage == null ? StageType.Normal : lastStage.Type;
            List<StageItem> list = new List<StageItem>();
            foreach (STAGE row in ConstDataUtil.DataReader.GetRows<STAGE>((int)ConstDataTables.STAGE, "n_TYPE", (int)type) ?? new STAGE[0])
                list.Add(FindStageByID(row.n_ID));
            SceneItem scene = new SceneItem(type, list);
            var player = ModuleBase<PlayerDataModule>.Instance;
            scene.UpdateState(player.Level, player.PlayerInfoData.Progress, player.PlayerInfoData.ProgressElite);
            return scene;
        }
    }

    public ILocationData LastWorld { get { return LastScene; } }

    public override void Initialize()
    {
        RegisterCommandHandler<DailyStageRecordReq>(data => dailyRecord = ((DailyStageRecordRes)data).dicStageRecord ?? new Dictionary<string, short>());
    }

    public StageItem FindStageByID(int stageId)
    {
        int id = ConstDataUtil.FullToHalf(stageId);
        StageItem item;
        if (!stages.TryGetValue(id, out item))
        {
            STAGE row = ConstDataUtil.GetRowData<STAGE>(ConstDataTables.STAGE, id);
            if (row == null)
                return null;
            stages[id] = item = new StageItem(row);
        }
        var player = ModuleBase<PlayerDataModule>.Instance;
        item.UpdateState(player.Level, player.PlayerInfoData.Progress, player.PlayerInfoData.ProgressElite);
        return item;
    }

    /// <summary>Records the stage as the place the player is fighting.</summary>
    public void DoBattle(STAGE stage)
    {
        if (stage == null)
            return;
        lastStage = FindStageByID(stage.n_ID);
        LastPlayerLocation = LocationType.Scene;
    }

    /// <summary>True when today's battles of the stage reached its daily limit (n_DAILY_LIMIT, 0 = none).</summary>
    public bool IsOverBattleTimes(STAGE stage)
    {
        int limit = stage.Field<int>("n_DAILY_LIMIT");
        short times;
        return limit > 0 && dailyRecord.TryGetValue(ConstDataUtil.FullToHalf(stage.n_ID).ToString(), out times) && times >= limit;
    }

    /// <summary>Reads a YYMMDDHH number, e.g. 24031509 is 2024-03-15 09:00.</summary>
    public static DateTime ConvertActivityDate(int date)
    {
        return new DateTime(2000 + date / 1000000, date / 10000 % 100, date / 100 % 100, date % 100, 0, 0);
    }
}
