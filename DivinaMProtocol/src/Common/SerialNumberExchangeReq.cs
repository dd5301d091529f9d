/*
 * Sends a serial number under key a for exchange.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    public class SerialNumberExchangeReq : GameServerReq
    {
        [JsonName("a")]
        [DefaultValue("")]
        public string serialNumber;

        public override long GetDBflag()
        {
            // Mask of AP, AP_TIME, EXP, FP, DIAMOND_IOS, GOLD and FREE_DIAMOND: 222 from the low
            // bits plus 2^40, giving 1099511627998.
            long col =
                (long)PLAYER_DB_COLUMN.AP |
                (long)PLAYER_DB_COLUMN.AP_TIME |
                (long)PLAYER_DB_COLUMN.EXP |
                (long)PLAYER_DB_COLUMN.FP |
                (long)PLAYER_DB_COLUMN.DIAMOND_IOS |
                (long)PLAYER_DB_COLUMN.GOLD |
                (long)PLAYER_DB_COLUMN.FREE_DIAMOND;
            return col;
        }
    }
}
