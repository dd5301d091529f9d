/*
 * Manure request with no fields; its mask matches GrowUpReq's, except that CONSUMPTION (bit 5) is
 * left out.
 */
namespace DivinaMProtocol.WorldTree
{
    public class ManureReq : GameServerReq
    {
        public override long GetDBflag()
        {
            long col =
                (long)PLAYER_DB_COLUMN.EXP |
                (long)PLAYER_DB_COLUMN.DIAMOND_IOS |
                (long)PLAYER_DB_COLUMN.FREE_DIAMOND |
                (long)PLAYER_DB_COLUMN.DIAMOND_ANDROID |
                (long)PLAYER_DB_COLUMN.COUNTRYCODE;

            return col;
        }
    }
}
