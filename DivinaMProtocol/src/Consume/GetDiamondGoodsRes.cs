/*
 * Reply carrying the DiamondGoodsData list under key "a"; it is null by default rather than empty.
 */
using System.Collections.Generic;
using Galnevia.Common;
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Consume
{
    public class GetDiamondGoodsRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public List<DiamondGoodsData> goodsList;
    }
}
