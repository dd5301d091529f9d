/*
 * Field-less request that keeps everything from GameServerReq.
 */
namespace DivinaMProtocol.Friend
{
    public class FriendListReq : GameServerReq
    {
    }
}
