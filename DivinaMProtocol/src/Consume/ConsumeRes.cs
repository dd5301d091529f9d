/*
 * Reply returning only the one-byte consumption type under key "a", defaulting to 0.
 */
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Consume
{
    public class ConsumeRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(0)]
        public byte type; //消费类型，取值为ConsumptionType枚举中的消费类型. 详见ConsumeReq
    }
}
