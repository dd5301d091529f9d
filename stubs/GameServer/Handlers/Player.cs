// Stand-in for the game server's player area: entering the game, creating the character, the
// first-data series and lists, time sync and the daily login count.
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Item;
using DivinaMProtocol.Player;
using DivinaMProtocol.Tutorial;

namespace GameServer
{
    class PlayerArea : IArea
    {
        public void Register(Dispatcher d)
        {
            d.On<EnterGameServerReq>((c, req) => c.Player.Info == null
                ? Server.Reply(req, Response_Result.CREATE_PLAYER)
                : new EnterGameServerRes { iResultValue = Response_Result.GAME_SERVER_CHECK_SUCCESS, Info = c.Player.Info, mPVPInfo = c.Player.PVP }, false);
            d.On<CreatePlayerReq>(CreatePlayer, false);
            d.On<SystemSeriesReq>((c, req) =>
            {
                var versions = new Dictionary<string, int>(c.State.Versions);
                foreach (VersionType type in new[] { VersionType.Version_ResourceIOS, VersionType.Version_ResourceAndroid, VersionType.Version_ResourceDevelop })
                {
                    versions[((short)type).ToString()] = c.State.AssetVersion;
                }
                return new SystemSeriesRes { iResultValue = Response_Result.success_GetPlayerInfo, serverTime = c.Now, serverTimeZone = c.State.TimeZone, m_dicVersionControl = versions };
            });
            d.On<InventorySeriesReq>((c, req) => new InventorySeriesRes { iResultValue = Response_Result.success_GetPlayerInfo, m_ItemBag = ItemBag(c.Player), m_CardBag = new CardBag { Cards = c.Player.Cards } });
            d.On<PlayerExtendInfoSeriesReq>(ExtendInfo);
            d.On<SocietySeriesReq>((c, req) => new SocietySeriesRes
            {
                iResultValue = Response_Result.success_GetPlayerInfo,
                m_FriendList = c.Player.Friends,
                m_FriendApplyList = c.Player.FriendApplies,
                m_MailList = c.Player.Mails,
            });
            d.On<ActivitySeriesReq>((c, req) => new ActivitySeriesRes
            {
                iResultValue = Response_Result.success_GetPlayerInfo,
                m_listActiveActivity = c.State.Activities,
                m_listAssistBattle = c.Player.AssistBattles.Where(b => b.m_ExpireTime > c.Now).ToList(),
                m_listAssistActivity = c.State.AssistActivities,
            });
            d.On<ItemListReq>((c, req) => new ItemListRes { iResultValue = Response_Result.success_ItemList, m_ItemBag = ItemBag(c.Player) });
            d.On<ServerTimeSyncReq>((c, req) => new ServerTimeSyncRes { serverTime = c.Now });
            d.On<UpdateMyLastLoginTimeReq>(UpdateLastLogin);
        }

        static ItemBag ItemBag(Player player)
        {
            return new ItemBag { Items = player.Items };
        }

        static Response CreatePlayer(Context c, CreatePlayerReq req)
        {
            if (c.Player.Info != null)
            {
                return Server.Reply(req, Response_Result.err_PlayerAlreadyExist);
            }
            if (string.IsNullOrWhiteSpace(req.Name))
            {
                return Server.Reply(req, Response_Result.err_PlayerCreated_InvalidName);
            }
            int inviteCode = c.State.Players.Where(p => p.Info != null).Select(p => p.Info.InviteCode).DefaultIfEmpty(10000).Max() + 1;
            c.Player.Info = new PlayerInfo { Name = req.Name, InviteCode = inviteCode, LastLoginTime = c.Now };
            return new CreatePlayerRes { iResultValue = Response_Result.success_PlayerCreated, Info = c.Player.Info, mPVPInfo = c.Player.PVP };
        }

        static Response ExtendInfo(Context c, PlayerExtendInfoSeriesReq req)
        {
            Player p = c.Player;
            var flags = new int[(p.TutorialsDone.DefaultIfEmpty(-1).Max() + 32) / 32];
            foreach (int id in p.TutorialsDone)
            {
                flags[id / 32] |= 1 << (id % 32);
            }
            var facilities = new NotifyFacilityInfo();
            foreach (var pair in p.Facilities)
            {
                facilities.Add(pair.Key, pair.Value);
            }
            return new PlayerExtendInfoSeriesRes
            {
                iResultValue = Response_Result.success_GetPlayerInfo,
                m_Tutorialinfo = new TutorialInfo { flags = flags, executingID = p.TutorialExecuting },
                m_PartyList = p.Parties,
                m_PVPPartyIndex = p.PVPPartyIndex,
                m_Facility = facilities,
                m_dicAchievement = p.Achievements.ToDictionary(a => a.m_iAchievementID.ToString()),
                m_dicAchievementCounter = p.AchievementCounters,
                m_ConsumedProductSeq = p.ConsumedProductSeq,
            };
        }

        /// <summary>
        /// The first call of a server day counts the login: one more day in all, and one more in a
        /// row when the last login was the day before (else the row starts again at 1).
        /// </summary>
        static Response UpdateLastLogin(Context c, UpdateMyLastLoginTimeReq req)
        {
            var res = new UpdateMyLastLoginTimeRes();
            PlayerInfo info = c.Player.Info;
            int today = c.Day(c.Now), last = c.Day(info.LastLoginTime);
            if (info.LastLoginTime == 0 || today > last)
            {
                c.SetInfo(res, NotifyPlayInfo.NotifyType.ContinuousLogin, today == last + 1 ? info.ContinuousLogin + 1 : 1);
                c.SetInfo(res, NotifyPlayInfo.NotifyType.AccumulateLogin, info.AccumulateLogin + 1);
            }
            info.LastLoginTime = c.Now;
            return res;
        }
    }
}
