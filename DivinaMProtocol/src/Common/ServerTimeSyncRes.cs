/*
 * Returns the server time as an int under key a, default 0.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    public class ServerTimeSyncRes : GameServerRes
    {
        [JsonName("a")]
        [DefaultValue(0)]
        public int serverTime;
    }
}
