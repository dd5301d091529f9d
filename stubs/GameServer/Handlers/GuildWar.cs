// Stand-in for the game server's guild war (GVG) area: sign-up with three battle times, the war
// party, the rounds against the rival guilds, fights (start and end with points) and the ranking.
// The season and the daily battle times are the client's const data (PVP_SCHEDULE type 2,
// variable 340 sign-up days, GUILD_BATTLIE_TIME), read in the server's time zone.
using System;
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.GVG;
using Galnevia.Common;

namespace GameServer
{
    public partial class State
    {
        /// <summary>Guild war points of a won and of a lost fight.</summary>
        public int GVGWinPoints = 30;
        public int GVGLosePoints = 5;
    }

    public partial class Guild
    {
        /// <summary>The three battle times (GUILD_BATTLIE_TIME n_ID) signed up for; null before sign-up.</summary>
        public List<short> GVGFights;
        /// <summary>
        /// The rounds, one per battle time: the rival guild and its members (m_RivalResult as the
        /// client's RIVAL_STATE: 1 to choose, 2 in a fight, 3 beaten, 4 won). Made at sign-up from
        /// the other guilds unless the seed gives them.
        /// </summary>
        public List<GVGRivalGuildData> GVGRounds = new List<GVGRivalGuildData>();
    }

    class GuildWarArea : IArea
    {
        const int Schedule = 84, Times = 98;

        public void Register(Dispatcher d)
        {
            d.On<GVGGetSignUpInfoReq>((c, req) =>
            {
                Guild g = GuildArea.GuildOf(c);
                return g == null || g.GVGFights == null
                    ? new GVGGetSignUpInfoRes { iResultValue = Response_Result.err_GVG_SignUpYet }
                    : new GVGGetSignUpInfoRes { iResultValue = Response_Result.GVGSignUpData, DailyMatchInfo = new GVGDailyMatchInfo { GuildID = g.Info.ID, RivalGuildData = g.GVGRounds } };
            });
            d.On<GVGSignUpReq>(SignUp);
            d.On<GVGGetPartyReq>((c, req) => new GVGGetPartyRes { iResultValue = Response_Result.GVGGetPartyData, PartyData = c.Player.GVGParty });
            d.On<GVGChoosePartyReq>((c, req) =>
            {
                c.Player.GVGParty = req.PartyData;
                return Server.Reply(req, Response_Result.GVGSetPartyData);
            });
            d.On<GVGRivalListReq>((c, req) =>
            {
                GVGRivalGuildData round = Round(c, GuildArea.GuildOf(c), req.RivalGuildID);
                return new GVGRivalListRes { iResultValue = Response_Result.success_GVG_GetRivalGuildMember, RivalGuildMemberList = round == null ? null : round.RivalMemberData };
            });
            d.On<GVGStartReq>(Start);
            d.On<GVGEndReq>(End);
            d.On<GVGRankListReq>((c, req) => new GVGRankListRes { listGVGRank = Ranking(c).Select(g => new GVGRankInfo { name = g.Info.m_GuildName, score = g.Info.m_GVGPoint }).ToList() });
            d.On<MyGVGRankReq>((c, req) =>
            {
                Guild g = GuildArea.GuildOf(c);
                int rank = g == null || g.Info.m_GVGPoint <= 0 ? 0 : Ranking(c).Count(o => o.Info.m_GVGPoint > g.Info.m_GVGPoint) + 1;
                if (g != null)
                {
                    g.Info.m_GVGRank = rank;
                }
                return new MyGVGRankRes { mMyRank = rank };
            });
        }

        static List<Guild> Ranking(Context c)
        {
            return c.State.Guilds.Where(g => g.Info.m_GVGPoint > 0).OrderByDescending(g => g.Info.m_GVGPoint).ToList();
        }

        /// <summary>The round against the rival guild, the one running now first.</summary>
        static GVGRivalGuildData Round(Context c, Guild g, long rivalGuildId)
        {
            return g == null ? null : g.GVGRounds.Where(r => r.GuildID == rivalGuildId).OrderByDescending(r => InWindow(c, r.FightTime)).FirstOrDefault();
        }

        /// <summary>The server's local time, the client's ServerTime.Date.</summary>
        static DateTime Local(Context c)
        {
            return new DateTime(1970, 1, 1).AddSeconds(c.Now + c.State.TimeZone * 3600);
        }

        /// <summary>WorldModule.ConvertActivityDate: YYMMDDHH.</summary>
        static DateTime Date(string text)
        {
            int date = Convert.ToInt32(text);
            return new DateTime(2000 + date / 1000000, date / 10000 % 100, date / 100 % 100, date % 100, 0, 0);
        }

        /// <summary>The season running now, as the client finds it; null outside one.</summary>
        static DataRow Season(Context c)
        {
            DateTime now = Local(c);
            DataRow[] rows = ConstTables.Reader.GetRows<DataRow>(Schedule, "n_TYPE", 2);
            return rows == null ? null : rows.FirstOrDefault(r => Date(r.Field<string>("s_START_TIME")) < now && now < Date(r.Field<string>("s_END_TIME")));
        }

        static bool InSignUp(Context c)
        {
            DataRow season = Season(c);
            return season != null && Local(c) < Date(season.Field<string>("s_START_TIME")).AddDays(ConstTables.Var(340));
        }

        /// <summary>True when now is inside the daily window of the battle time.</summary>
        static bool InWindow(Context c, short fightTime)
        {
            DataRow row = ConstTables.Reader.GetRow(Times, fightTime);
            if (row == null)
            {
                return false;
            }
            int now = Local(c).Hour * 100 + Local(c).Minute;
            return Convert.ToInt32(row.Field<string>("s_DAILY_START")) <= now && now <= Convert.ToInt32(row.Field<string>("s_DAILY_END"));
        }

        /// <summary>A signed-up guild in the battle part of the season, inside one of its rounds.</summary>
        public static bool InRound(Context c, Guild g)
        {
            return g != null && g.GVGFights != null && Season(c) != null && !InSignUp(c) && g.GVGRounds.Exists(r => InWindow(c, r.FightTime));
        }

        /// <summary>
        /// The leader signs up once, in the sign-up days; each battle time gets a round against
        /// another guild (in turn), unless the seed already holds the rounds.
        /// </summary>
        static Response SignUp(Context c, GVGSignUpReq req)
        {
            Guild g = GuildArea.GuildOf(c);
            if (GuildArea.ClassOf(c, g) != GuildArea.Leader)
            {
                return Server.Reply(req, Response_Result.err_GVG_ChooseStartTime_NotLeader);
            }
            if (g.GVGFights != null)
            {
                return Server.Reply(req, Response_Result.err_GVG_SignUpRepeat);
            }
            if (!InSignUp(c))
            {
                return Server.Reply(req, Response_Result.err_GVG_SeasonStartYet);
            }
            g.GVGFights = new List<short> { req.FightFirst, req.FightSecond, req.FightThird };
            List<Guild> others = c.State.Guilds.Where(o => o != g).ToList();
            if (g.GVGRounds.Count == 0 && others.Count > 0)
            {
                for (int i = 0; i < g.GVGFights.Count; i++)
                {
                    Guild rival = others[i % others.Count];
                    g.GVGRounds.Add(new GVGRivalGuildData
                    {
                        GuildID = rival.Info.ID,
                        Name = rival.Info.m_GuildName,
                        FightTime = g.GVGFights[i],
                        RivalMemberData = GuildArea.Members(c, rival).Select(m => new GVGRivalMemberData { PlayerInfo = m.PlayerInfo, m_Identify = m.PlayerInfo.m_nPlayerID, m_RivalResult = 1 }).ToList(),
                    });
                }
            }
            return Server.Reply(req, Response_Result.success_GVG_SignUp);
        }

        /// <summary>
        /// A fight takes variable 342 of the member's play time, in the round's battle time,
        /// against a rival not yet fought (identify 0: the NPC).
        /// </summary>
        static Response Start(Context c, GVGStartReq req)
        {
            Guild g = GuildArea.GuildOf(c);
            GuildMemberData me = GuildArea.MemberOf(c, g);
            GVGRivalGuildData round = Round(c, g, req.RivalGuildID);
            GVGRivalMemberData rival = round == null ? null : round.RivalMemberData.Find(r => r.m_Identify == req.RivalIdentify);
            var res = new GVGStartRes { iResultValue = Response_Result.GVGSaveBattleData, RivalIdentify = req.RivalIdentify };
            if (me == null || round == null || !InRound(c, g) || !InWindow(c, round.FightTime))
            {
                res.iResultValue = Response_Result.GVGTimeMiss;
            }
            else if (me.m_GVGTime < ConstTables.Var(342))
            {
                res.iResultValue = Response_Result.GVGWrongState;
            }
            else if (!req.m_NPC && rival == null)
            {
                res.iResultValue = Response_Result.GVGMatchNotFound;
            }
            else if (rival != null && rival.m_RivalResult != 1)
            {
                res.iResultValue = Response_Result.GVGMatchChallenged;
            }
            if (res.iResultValue != Response_Result.GVGSaveBattleData)
            {
                return res;
            }
            me.m_GVGTime -= ConstTables.Var(342);
            if (rival != null)
            {
                rival.m_RivalResult = 2;
            }
            if (rival != null && rival.PlayerInfo.m_leaderCardInfo != null && rival.PlayerInfo.m_leaderCardInfo.m_iCardID != 0)
            {
                res.RivalBag = new CardBag { Cards = new List<CardInfo> { rival.PlayerInfo.m_leaderCardInfo } };
            }
            res.m_Pack = new StageDisplayPack { m_iStageID = ConstTables.Var(350), m_SelectGroupIndex = c.Player.GVGParty == null ? (byte)0 : c.Player.GVGParty.PartyGroup };
            return res;
        }

        static Response End(Context c, GVGEndReq req)
        {
            Guild g = GuildArea.GuildOf(c);
            GuildMemberData me = GuildArea.MemberOf(c, g);
            GVGRivalGuildData round = Round(c, g, req.RivalGuildID);
            if (me == null || round == null)
            {
                return Server.Reply(req, Response_Result.GVGTimeMiss);
            }
            int points = req.bWinTheMatch ? c.State.GVGWinPoints : c.State.GVGLosePoints;
            GVGRivalMemberData rival = round.RivalMemberData.Find(r => r.m_Identify == req.RivalIdentify);
            if (rival != null)
            {
                rival.m_RivalResult = (byte)(req.bWinTheMatch ? 3 : 4);
            }
            me.m_GVGPoint += points;
            me.m_RivalIdentify = req.RivalIdentify;
            me.m_Result = (byte)(req.bWinTheMatch ? 4 : 1);
            me.m_TotalFight++;
            me.m_DailyFight++;
            if (req.bWinTheMatch)
            {
                me.m_TotalWin++;
                me.m_DailyWin++;
            }
            round.Point += points;
            g.Info.m_GVGPoint += points;
            return new GVGEndRes { iResultValue = Response_Result.Multiple, Point = points };
        }
    }
}
