/*
 * Sends the id of the tutorial to start under key a.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Tutorial
{
    public class StartTutorialReq : GameServerReq
    {
        [JsonName("a")]
        public int id;
        public override long GetDBflag()
        {
            // Mask of EXP, DIAMOND_IOS, GOLD and PROGRESS (bits 3, 6, 7, 8), plus FREE_DIAMOND
            // (bit 40) and DIAMOND_ANDROID (bit 42).
            long col =
                (long)PLAYER_DB_COLUMN.EXP |
                (long)PLAYER_DB_COLUMN.DIAMOND_IOS |
                (long)PLAYER_DB_COLUMN.GOLD |
                (long)PLAYER_DB_COLUMN.PROGRESS |
                (long)PLAYER_DB_COLUMN.FREE_DIAMOND |
                (long)PLAYER_DB_COLUMN.DIAMOND_ANDROID;

            return col;
        }
    }
}
