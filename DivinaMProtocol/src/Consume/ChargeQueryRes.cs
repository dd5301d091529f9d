/*
 * Reply holding only a trade number string under key "t".
 */
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Consume
{
    public class ChargeQueryRes : GameServerRes
    {
        [JsonName("t")]
        public string trade_no;
    }
}
