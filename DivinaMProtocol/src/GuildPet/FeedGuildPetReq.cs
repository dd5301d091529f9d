/*
 * Feeds a list of TradeItemInfo items to one pet of a guild, named by guild ID and pet ID;
 * FeedGuildPetRes returns pet data and items.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GuildPet
{
    /// <summary>
    /// 进化公会神兽
    /// </summary>
    public class FeedGuildPetReq : GameServerReq
    {
        /// <summary>
        /// 281474976759936 is 2^48 + 2^15 + 2^14 + 2^7.
        /// </summary>
        public override long GetDBflag()
        {
            return 281474976759936L;
        }

        [DefaultValue(0L)]
        [JsonName("a")]
        public long GuildID;

        [JsonName("b")]
        [DefaultValue(0)]
        public int PetID;

        [JsonName("c")]
        [DefaultValue(null)]
        public List<TradeItemInfo> listItemFeed;
    }
}
