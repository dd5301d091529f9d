/*
 * Carries no fields; every member comes from GameServerReq.
 */
namespace DivinaMProtocol.Guild
{
    public class GetGuildDataByIDReq : GameServerReq
    {
    }
}
