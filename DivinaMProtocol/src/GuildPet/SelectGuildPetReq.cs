/*
 * Selects a pet for the member, sending the guild ID and the chosen pet ID; SelectGuildPetRes
 * returns that pet.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 选择神兽请求
    /// </summary>
    public class SelectGuildPetReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public long GuildID;

        [JsonName("b")]
        [DefaultValue(0)]
        public int PetID;
    }
}
