/*
 * Asks for tutorial state; it adds no fields to GameServerReq.
 */
namespace DivinaMProtocol.Tutorial
{
    public class GetTutorialInfoReq : GameServerReq
    {
    }
}
