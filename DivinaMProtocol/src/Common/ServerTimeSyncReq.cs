/*
 * Asks for the server time; it adds nothing to GameServerReq.
 */
namespace DivinaMProtocol.Common
{
    public class ServerTimeSyncReq : GameServerReq
    {

    }
}
