/*
 * Returns effects as a dictionary from GuildSkillFunction to an int value, the same pairing that
 * GuildSkillData holds.
 */
using System.Collections.Generic;
using DivinaMProtocol.Common;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildSkill
{
    public class GetGuildSkillFuncListRes : GameServerRes
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public Dictionary<GuildSkillFunction, int> GuildSkillFuncList;
    }
}
