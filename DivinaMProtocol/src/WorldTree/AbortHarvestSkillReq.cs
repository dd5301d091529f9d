/*
 * Abort request for a harvest skill; it adds no fields.
 */
namespace DivinaMProtocol.WorldTree
{
    public class AbortHarvestSkillReq : GameServerReq
    {
    }
}
