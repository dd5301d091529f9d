/*
 * Field-less request for the diamond goods list, keeping the inherited GetDBflag.
 */
namespace DivinaMProtocol.Consume
{
    public class GetDiamondGoodsReq : GameServerReq
    {
    }
}
