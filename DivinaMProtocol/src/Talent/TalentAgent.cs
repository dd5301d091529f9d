/*
 * Talent messages: listing owned talent ids, activating one talent by id, and resetting talents.
 * GetTalentListReq and ActiveTalentReq return 8 from GetDBflag, while ResetTalentReq returns a
 * different value. ActiveTalentRes carries a talent id, and ResetTalentRes carries nothing.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Talent
{
    /// <summary>
    /// 要求天賦資料(GameServer)
    /// </summary>
    public class GetTalentListReq : GameServerReq
    {
        public override long GetDBflag()
        {
            return 8;
        }

    }

    /// <summary>
    /// 要求天賦資料回傳(GameServer)
    /// </summary>
    public class GetTalentListRes : GameServerRes
    {
        /// <summary>
        /// Has no initializer, so it is null until filled.
        /// </summary>
        [JsonName("a")]
        public List<int> talentList;

    }

    /// <summary>
    /// 要求玩家啟動天賦(GameServer)
    /// </summary>
    public class ActiveTalentReq : GameServerReq
    {
        [JsonName("a")]
        public int talentID;

        public override long GetDBflag()
        {
            return 8;
        }

    }

    /// <summary>
    /// 要求玩家啟動天賦回傳(GameServer)
    /// </summary>
    public class ActiveTalentRes : GameServerRes
    {
        [JsonName("a")]
        public int talentID;
    }

    /// <summary>
    /// 要求玩家重置天賦(GameServer)
    /// </summary>
    public class ResetTalentReq : GameServerReq
    {
        public override long GetDBflag()
        {
            return 5497558138944;
        }


    }

    /// <summary>
    /// 要求玩家重置天賦回傳(GameServer)
    /// </summary>
    public class ResetTalentRes : GameServerRes
    {

    }
}
