// Stand-in for the game server's answers to the lobby: banners, the achievement list, the
// transactions open now and the player's guild.
using System.Linq;
using DivinaMProtocol.Achievement;
using DivinaMProtocol.Common;
using DivinaMProtocol.Gacha;
using DivinaMProtocol.Guild;
using DivinaMProtocol.Territory;

namespace GameServer
{
    class LobbyArea : IArea
    {
        public void Register(Dispatcher d)
        {
            d.On<GetBannerInfoReq>((c, req) => new GetBannerInfoRes
            {
                bannerInfoList = c.State.Banners.Select(b => new BannerInfo
                {
                    ImageURL = b.ImageURL.Replace("{base}", c.Server.BaseUrl),
                    Type = b.Type,
                    Val = b.Val.Replace("{base}", c.Server.BaseUrl),
                }).ToList(),
            });
            d.On<AchievementListReq>((c, req) => new AchievementListRes { dicAchievement = c.Player.Achievements.ToDictionary(a => a.m_iAchievementID.ToString()) });
            d.On<GetTransactableListReq>((c, req) => new GetTransactableListRes { listTransactable = c.Player.Transactions.Where(t => t.m_iEndTime > c.Now).ToList() });
            d.On<GetGuildIDReq>((c, req) => new GetGuildIDRes { GuildID = c.Player.GuildID });
        }
    }
}
