/*
 * Refresh request with no fields; its mask is DIAMOND_IOS alone, value 64.
 */
using JsonFx.Json;

namespace DivinaMProtocol.WorldTree
{
    public class RefreshTransferRateReq : GameServerReq
    {
        public override long GetDBflag()
        {
            long col =
                (long)PLAYER_DB_COLUMN.DIAMOND_IOS;

            return col;
        }
    }
}
