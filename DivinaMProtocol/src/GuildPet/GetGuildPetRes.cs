/*
 * Returns the guild's pets as a list of GuildPetData under key a, plus the ID of the pet the
 * member has currently selected under key b.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 获取公会神兽返回
    /// </summary>
    public class GetGuildPetRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(null)]
        public List<GuildPetData> listPetDate;

        /// <summary>
        /// 公会成员当前选择的神兽ID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("b")]
        public int PetID;
    }
}
