/*
 * Reply listing GachaResult entries under "a", with no DefaultValue attribute.
 */
using System.Collections.Generic;
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Gacha
{
    public class GachaRes : GameServerRes
    {
        [JsonName("a")]
        public List<GachaResult> gachaResultList;
    }
}
