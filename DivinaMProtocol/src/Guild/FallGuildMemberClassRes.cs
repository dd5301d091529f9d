/*
 * Response to FallGuildMemberClassReq with no fields of its own.
 */
namespace DivinaMProtocol.Guild
{
    public class FallGuildMemberClassRes : GameServerRes
    {
    }
}
