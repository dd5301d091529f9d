/*
 * Tutorial end request; it adds no fields to GameServerReq.
 */
namespace DivinaMProtocol.Tutorial
{
    public class EndTutorialReq : GameServerReq
    {
    }
}
