/*
 * Sends a new name under key a; GetDBflag returns long.MaxValue, setting every PLAYER_DB_COLUMN
 * bit.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    public class ChangeNameReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue("")]
        public string Name;

        public override long GetDBflag()
        {
            return long.MaxValue;
        }
    }
}
