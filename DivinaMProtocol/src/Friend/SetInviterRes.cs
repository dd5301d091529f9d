/*
 * Response to SetInviterReq that carries no fields.
 */
namespace DivinaMProtocol.Friend
{
    public class SetInviterRes : GameServerRes
    {
        // 不需要返回内容
    }
}
