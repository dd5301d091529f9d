/*
 * Field-less request relying entirely on GameServerReq members.
 */
namespace DivinaMProtocol.Friend
{
    public class GetMyFriendNotifyReq : GameServerReq
    {
    }
}
