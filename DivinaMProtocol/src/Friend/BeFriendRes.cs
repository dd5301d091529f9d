/*
 * Response to BeFriendReq, adding no fields to GameServerRes.
 */
namespace DivinaMProtocol.Friend
{
    public class BeFriendRes : GameServerRes
    {
    }
}
