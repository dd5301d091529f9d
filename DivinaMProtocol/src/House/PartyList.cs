/*
 * Groups the party messages. UpdatePartyReq uploads cached parties, and its reply lists the failed
 * group numbers as bytes. PartyListReq fetches the party list, and its reply also gives the PVP
 * party index. ChangePVPPartyReq sets the PVP defence party by group index, and its reply returns
 * that index.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;


namespace DivinaMProtocol.House
{
    /// <summary>
    /// 请求上传缓存队伍数据
    /// </summary>
    public class UpdatePartyReq : GameServerReq
    {
        /// <summary>
        /// 40 is 2^5 + 2^3.
        /// </summary>
        public override long GetDBflag()
        {
            return 40L;
        }

        [JsonName("a")]
        [DefaultValue(null)]
        public List<PartyInfo> PartyList;
    }

    /// <summary>
    /// 上传缓存队伍数据返回
    /// </summary>
    public class UpdatePartyRes : GameServerRes
    {
        /// <value>
        /// The fail groups.
        /// </value>
        [JsonName("a")]
        [DefaultValue(null)]
        public List<byte> FailGroups;
    }

    /// <summary>
    /// 玩家队伍列表请求
    /// </summary>
    public class PartyListReq : GameServerReq
    {
        /// <summary>
        /// 65536 is the single bit 2^16.
        /// </summary>
        public override long GetDBflag()
        {
            return 65536L;
        }
    }

    /// <summary>
    /// 玩家队伍列表返回(切换场景调用)
    /// </summary>
    public class PartyListRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public List<PartyInfo> PartyList;
        /// <summary>
        /// A byte, like the GroupIndex sent in ChangePVPPartyReq.
        /// </summary>
        [JsonName("b")]
        [DefaultValue(0)]
        public byte PVPPartyIndex;
    }

    /// <summary>
    /// PVP防守队伍
    /// </summary>
    public class ChangePVPPartyReq : GameServerReq
    {
        /// <summary>
        /// 队伍号
        /// </summary>
        [DefaultValue(0)]
        [JsonName("a")]
        public byte GroupIndex;
    }

    public class ChangePVPPartyRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(0)]
        public byte GroupIndex;
    }
}
