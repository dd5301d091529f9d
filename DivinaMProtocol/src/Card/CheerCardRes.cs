/*
 * Response to CheerCardReq that adds no fields to GameServerRes.
 */
namespace DivinaMProtocol.Card
{
    public class CheerCardRes : GameServerRes
    {
    }
}
