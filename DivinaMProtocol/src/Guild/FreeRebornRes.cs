/*
 * Returns the current free-reborn count as a short, like GuildMemberData.m_FreeRebornCount.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.Guild
{
    public class FreeRebornRes :GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(0)]
        public short nowFreeReborn;
    }
}
