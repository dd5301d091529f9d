/*
 * Answers GVGStartReq with a rival identifier, the rival's CardBag and a StageDisplayPack, under
 * keys a to c.
 */
using JsonFx.Json;
using DivinaMProtocol.Common;
using System.ComponentModel;

namespace DivinaMProtocol.GVG
{
    public class GVGStartRes : GameServerRes
    {
        [DefaultValue(0L)]
        [JsonName("a")]
        public long RivalIdentify;

        [JsonName("b")]
        [DefaultValue(null)]
        public CardBag RivalBag;

        [DefaultValue((string)null)]
        [JsonName("c")]
        public StageDisplayPack m_Pack;
    }
}
