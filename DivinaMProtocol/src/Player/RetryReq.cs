/*
 * Declares a retry request that adds no fields or overrides to GameServerReq.
 */
namespace DivinaMProtocol.Player
{
    public class RetryReq : GameServerReq
    {
       
    }
}
