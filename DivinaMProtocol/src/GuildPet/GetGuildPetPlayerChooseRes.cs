/*
 * Returns a single GuildPetData, the member's chosen pet, under key a, answering
 * GetGuildPetPlayerChooseReq.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;


namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 公会成员获取自己选择的神兽数据返回
    /// </summary>
    public class GetGuildPetPlayerChooseRes : GameServerRes
    {
        [DefaultValue(null)]
        [JsonName("a")]
        public GuildPetData PetData;
    }
}
