using Galnevia.Common;
namespace DivinaMProtocol.Gacha
{
    //result为GetBannerInfoRes
    public class GetBannerInfoReq : GameServerReq
    {
    }
}
