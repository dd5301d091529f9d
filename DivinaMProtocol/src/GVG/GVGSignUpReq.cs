/*
 * Signs a guild up, sending its ID and three short values named FightFirst, FightSecond and
 * FightThird under keys b to d.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGSignUpReq : GameServerReq
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [JsonName("b")]
        [DefaultValue(0)]
        public short FightFirst;

        [DefaultValue(0)]
        [JsonName("c")]
        public short FightSecond;

        [JsonName("d")]
        [DefaultValue(0)]
        public short FightThird;
    }
}
