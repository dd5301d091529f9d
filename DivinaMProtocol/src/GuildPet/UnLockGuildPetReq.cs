/*
 * Asks to unlock a guild pet by guild and pet ID; UnLockGuildPetRes answers with the unlocked
 * pet's ID as GuildPetID.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 解锁公会神兽请求
    /// </summary>
    public class UnLockGuildPetReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue(0L)]
        public long GuildID;

        /// <summary>
        /// 神兽ID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("b")]
        public int PetID;
    }
}
