using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Player;

/// <summary>
/// The logged-in player: info, PVP and GVG data from entering the game server and from the
/// notices of every reply, and the player's local data. Entering the game starts every module.
/// </summary>
public class PlayerDataModule : ModuleBase<PlayerDataModule>
{
    /// <summary>
    /// VIP perks; the VIP table is not read, so every perk adds nothing.
    /// </summary>
    public class VIPInfo
    {
        public int Level;

        public int GetFunctionValue(VIPFunction function)
        {
            return 0;
        }
    }

    // Notice names that differ from the PlayerInfo property they change.
    private static readonly Dictionary<string, string> noticeMembers = new Dictionary<string, string>
    {
        { "AgentIdentify", "AgentUID" },
        { "TreasurePointUpdateTime", "TreasureUpdateTime" }
    };

    public event Action OnPlayerDataChanged;
    public event Action OnPVPDataChanged;
    public event Action OnGVGDataChanged;
    public event Action<int, int> PlayerLevelChangedEvent;

    public PlayerInfo PlayerInfoData { get; private set; }
    public PlayerPVPInfo PlayerPVPInfoData { get; private set; }
    public GuildMemberData PlayerGVGInfoData { get; private set; }
    public VIPInfo CurrentVIPInfo { get; private set; }
    public PlayerLocalData LocalData { get; private set; }

    public int Level
    {
        get { return ConstDataUtil.GetPlayerLevel(PlayerInfoData.Exp); }
    }

    public int VIPLevel
    {
        get { return CurrentVIPInfo.Level; }
    }

    public int MaxCost
    {
        get
        {
            LEVEL_DATA row = ConstDataUtil.GetRowData<LEVEL_DATA>(ConstDataTables.LEVEL_DATA, Level);
            return (row != null ? row.n_MAX_COST : 0) + CurrentVIPInfo.GetFunctionValue(VIPFunction.ADD_MAX_COST);
        }
    }

    public int TotalDiamond
    {
        get { return PlayerInfoData.DiamondIOS + PlayerInfoData.DiamondAndroid + PlayerInfoData.FreeDiamond; }
    }

    private string LocalDataKey
    {
        get { return "PlayerLocalData" + PlayerInfoData.InviteCode; }
    }

    public override void Initialize()
    {
        PlayerInfoData = new PlayerInfo();
        PlayerPVPInfoData = new PlayerPVPInfo();
        PlayerGVGInfoData = new GuildMemberData();
        CurrentVIPInfo = new VIPInfo();
        RegisterCommandHandler<EnterGameServerReq>(EnterGameServerHandler);
        RegisterCommandHandler<CreatePlayerReq>(CreatePlayerHandler);
        RegisterCommandHandler<ServerTimeSyncReq>(ServerTimeSyncHandler);
    }

    public override void UpdateSyncData(GameServerRes res)
    {
        int lastLevel = Level;
        if (ApplyNotice(PlayerInfoData, res.PlayerNotifyInfo, typeof(NotifyPlayInfo.NotifyType)))
        {
            Raise(OnPlayerDataChanged);
            if (Level != lastLevel && PlayerLevelChangedEvent != null)
            {
                PlayerLevelChangedEvent(lastLevel, Level);
            }
        }
        if (ApplyNotice(PlayerPVPInfoData, res.PVPNotifyInfo, typeof(NotifyPlayPVPInfo.NotifyType)))
        {
            Raise(OnPVPDataChanged);
        }
        if (ApplyNotice(PlayerGVGInfoData, res.GVGNotifyInfo, typeof(NotifyPlayGVGInfo.NotifyType)))
        {
            Raise(OnGVGDataChanged);
        }
        // The modules change the local data around their requests, so it is kept at each reply
        // once the player's own is loaded.
        if (LocalData != null)
        {
            SaveLocalData();
        }
    }

    public void SaveLocalData()
    {
        LocalDataUtil.Save(LocalDataKey, LocalData);
    }

    /// <summary>
    /// True the first time a workshop item is checked; it is no longer new after that.
    /// </summary>
    public bool CheckWorkShopItemIsNew(int itemId)
    {
        if (LocalData.SeenWorkShopItems.Contains(itemId))
        {
            return false;
        }
        LocalData.SeenWorkShopItems.Add(itemId);
        SaveLocalData();
        return true;
    }

    private void EnterGameServerHandler(object data)
    {
        var res = (EnterGameServerRes)data;
        if (res.iResultValue == Response_Result.GAME_SERVER_CHECK_SUCCESS)
        {
            EnterGame(res.Info, res.mPVPInfo);
        }
    }

    private void CreatePlayerHandler(object data)
    {
        var res = (CreatePlayerRes)data;
        if (res.iResultValue == Response_Result.success_PlayerCreated)
        {
            EnterGame(res.Info, res.mPVPInfo);
        }
    }

    private void ServerTimeSyncHandler(object data)
    {
        ServerTime.SyncServerTime(((ServerTimeSyncRes)data).serverTime);
    }

    private void EnterGame(PlayerInfo info, PlayerPVPInfo pvpInfo)
    {
        PlayerInfoData = info;
        PlayerPVPInfoData = pvpInfo;
        LocalDataUtil.Save(PlayerLocalData.inviteCode, info.InviteCode);
        LocalData = LocalDataUtil.Load<PlayerLocalData>(LocalDataKey) ?? new PlayerLocalData();
        ModuleManager.StartupAll();
        Raise(OnPlayerDataChanged);
    }

    private static void Raise(Action handler)
    {
        if (handler != null)
        {
            handler();
        }
    }

    /// <summary>
    /// Sets each noticed value on the member named after the notice type (name or number), with
    /// or without the "m_" prefix; true when there was a notice.
    /// </summary>
    private static bool ApplyNotice<T>(object target, NotifyInfo<T> notice, Type noticeType)
    {
        if (notice == null || notice.dicNotifyInfo == null)
        {
            return false;
        }
        const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
        foreach (var pair in notice.dicNotifyInfo)
        {
            string name = Enum.Parse(noticeType, pair.Key).ToString();
            if (noticeMembers.ContainsKey(name))
            {
                name = noticeMembers[name];
            }
            foreach (string member in new[] { name, "m_" + name })
            {
                PropertyInfo property = target.GetType().GetProperty(member, flags);
                FieldInfo field = target.GetType().GetField(member, flags);
                if (property != null)
                {
                    property.SetValue(target, Convert.ChangeType(pair.Value, property.PropertyType, CultureInfo.InvariantCulture), null);
                }
                else if (field != null)
                {
                    field.SetValue(target, Convert.ChangeType(pair.Value, field.FieldType, CultureInfo.InvariantCulture));
                }
            }
        }
        return true;
    }
}
