/*
 * One opposing guild member inside GVGRivalGuildData: the player's AdventurerInfo, a 64-bit
 * identifier and a one-byte result, under JSON keys a to c.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class GVGRivalMemberData
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public AdventurerInfo PlayerInfo { get; set; }

        [JsonName("b")]
        [DefaultValue(0L)]
        public long m_Identify { get; set; }

        [DefaultValue(0)]
        [JsonName("c")]
        public byte m_RivalResult { get; set; }
    }
}
