/*
 * Reports a finished guild-versus-guild fight with the guild, rival guild and rival member IDs,
 * the win flag and two short counters; GVGEndRes returns points.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGEndReq : GameServerReq
    {
        /// <summary>
        /// long.MaxValue sets all 63 non-sign bits, the widest flag among these requests.
        /// </summary>
        public override long GetDBflag()
        {
            return long.MaxValue;
        }

        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [DefaultValue(0L)]
        [JsonName("b")]
        public long RivalGuildID;

        [JsonName("c")]
        [DefaultValue(0L)]
        public long RivalIdentify;

        [DefaultValue(false)]
        [JsonName("d")]
        public bool bWinTheMatch;

        [JsonName("e")]
        [DefaultValue(0)]
        public short FightTime;

        [DefaultValue(0)]
        [JsonName("f")]
        public short SurplusTime;
    }
}
