/*
 * Grow request with no fields; its GetDBflag mask covers EXP, CONSUMPTION and DIAMOND_IOS (bits 3,
 * 5, 6), FREE_DIAMOND (40), DIAMOND_ANDROID (42) and COUNTRYCODE (48).
 */
namespace DivinaMProtocol.WorldTree
{
    public class GrowUpReq : GameServerReq
    {
        public override long GetDBflag()
        {
            long col =
                (long)PLAYER_DB_COLUMN.EXP |
                (long)PLAYER_DB_COLUMN.CONSUMPTION |
                (long)PLAYER_DB_COLUMN.DIAMOND_IOS |
                (long)PLAYER_DB_COLUMN.FREE_DIAMOND |
                (long)PLAYER_DB_COLUMN.DIAMOND_ANDROID |
                (long)PLAYER_DB_COLUMN.COUNTRYCODE;

            return col;
        }
    }
}
