/*
 * Response to EvolveCardReq with no fields beyond GameServerRes.
 */
namespace DivinaMProtocol.Card
{
    public class EvolveCardRes : GameServerRes
    {
    }
}
