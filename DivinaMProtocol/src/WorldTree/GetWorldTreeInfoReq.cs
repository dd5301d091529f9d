/*
 * Asks for world tree state; it adds no fields to GameServerReq.
 */
namespace DivinaMProtocol.WorldTree
{
    public class GetWorldTreeInfoReq : GameServerReq
    {
    }
}
