using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 进化公会神兽成功返回
    /// </summary>
    public class FeedGuildPetRes : GameServerRes
    {
        /// <summary>
        /// 公会神兽数据
        /// </summary>
        [DefaultValue(null)]
        [JsonName("a")]
        public List<GuildPetData> PetData;

        /// <summary>
        /// 返回的物品信息
        /// </summary>
        [JsonName("b")]
        [DefaultValue(null)]
        public List<SimpleItemInfo> RewardData;
    }
}
