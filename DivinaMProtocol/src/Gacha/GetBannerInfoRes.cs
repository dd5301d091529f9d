/*
 * Reply listing BannerInfo entries under key "a", with no DefaultValue.
 */
using System.Collections.Generic;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Gacha
{
    public class GetBannerInfoRes : GameServerRes
    {
        [JsonName("a")]
        public List<BannerInfo> bannerInfoList;
    }
}
