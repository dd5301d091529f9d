/*
 * Asks for the pets of the guild whose 64-bit ID is sent under key a.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 获取公会神兽请求
    /// </summary>
    public class GetGuildPetReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public long GuildID;
    }
}
