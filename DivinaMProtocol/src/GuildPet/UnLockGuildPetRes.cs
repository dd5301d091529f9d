using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 解锁公会神兽返回
    /// </summary>
    public class UnLockGuildPetRes : GameServerRes
    {
        /// <summary>
        /// 解锁成功的神兽ID
        /// </summary>
        [DefaultValue(0)]
        [JsonName("a")]
        public int GuildPetID;
    }
}
