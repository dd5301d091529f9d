/*
 * Response to SetPlayerAgentReq that carries no fields.
 */
namespace DivinaMProtocol.Friend
{
    public class SetPlayerAgentRes : GameServerRes
    {
        // 不需要返回内容
    }
}
