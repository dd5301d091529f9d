/*
 * Response to CancelGuildApplyReq that adds no fields.
 */
namespace DivinaMProtocol.Guild
{
    public class CancelGuildApplyRes : GameServerRes
    {
    }
}
