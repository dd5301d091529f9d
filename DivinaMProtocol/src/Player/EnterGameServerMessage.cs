/*
 * Requests entry to the game server and returns the player's PlayerInfo and PlayerPVPInfo, under
 * the same keys that CreatePlayerRes uses.
 */
using DivinaMProtocol;
using DivinaMProtocol.Common;
using JsonFx;
using JsonFx.Json;


namespace DivinaMProtocol.Player
{
    /* for entering GameServer */
    public class EnterGameServerReq : GameServerReq
    {
        /// <summary>
        /// Returns long.MaxValue, with every bit set except the sign bit.
        /// </summary>
        public override long GetDBflag()
        {
            return 0x7FFFFFFFFFFFFFFF;
        }
    }
    public class EnterGameServerRes : GameServerRes
    {
        [JsonName("a")]
        public PlayerInfo Info = new PlayerInfo();
        [JsonName("b")]
        public PlayerPVPInfo mPVPInfo = new PlayerPVPInfo();
    }
}
