/*
 * Response to ForceMemberToLeaveReq, adding nothing to GameServerRes.
 */
namespace DivinaMProtocol.Guild
{
    public class ForceMemberToLeaveRes : GameServerRes
    {
    }
}
