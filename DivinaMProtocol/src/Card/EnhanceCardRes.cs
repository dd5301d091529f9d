/*
 * Response to EnhanceCardReq that adds nothing to GameServerRes.
 */
namespace DivinaMProtocol.Card
{
    public class EnhanceCardRes : GameServerRes
    {
    }
}
