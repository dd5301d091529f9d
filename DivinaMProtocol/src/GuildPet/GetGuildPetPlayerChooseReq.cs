/*
 * Asks for the pet a guild member has chosen, sending the guild ID and a pet ID under keys a and
 * b.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 公会成员获取自己选择的神兽数据
    /// </summary>
    public class GetGuildPetPlayerChooseReq : GameServerReq
    {
        [DefaultValue(0)]
        [JsonName("a")]
        public long GuildID;

        [DefaultValue(0)]
        [JsonName("b")]
        public int PetID;
    }
}
