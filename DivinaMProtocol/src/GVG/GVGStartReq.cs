/*
 * Starts a guild-versus-guild fight, sending both guild IDs, the rival member's identifier, a
 * fight count and whether the opponent is an NPC.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGStartReq : GameServerReq
    {
        /// <summary>
        /// A single bit, 2^14, unlike GVGEndReq's full mask.
        /// </summary>
        public override long GetDBflag()
        {
            return 16384L;
        }
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [JsonName("b")]
        [DefaultValue(0L)]
        public long RivalGuildID;

        [JsonName("c")]
        [DefaultValue(0L)]
        public long RivalIdentify;

        [DefaultValue(0)]
        [JsonName("d")]
        public short m_FightTime;

        [DefaultValue(false)]
        [JsonName("e")]
        public bool m_NPC;
    }
}
