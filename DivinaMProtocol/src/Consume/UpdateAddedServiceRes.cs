/*
 * Reply with one AddedServiceData under "a", the same key ConsumeFromReceiptRes uses for it.
 */
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Consume
{
    public class UpdateAddedServiceRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public AddedServiceData servicesData;
    }
}
