// Stand-in for the game server's guild area: the guilds kept in the state (members, applicants),
// finding, creating, applying, the notice and policy, ranks, kicking, approving and leaving. The
// rules read the client's const data (variables, LEVEL_DATA) as the client does.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Guild;
using Galnevia.Common;

namespace GameServer
{
    public partial class State
    {
        public List<Guild> Guilds = new List<Guild>();
    }

    public partial class Player
    {
        /// <summary>Ids of the guilds the player has applied to.</summary>
        public List<long> GuildApplies = new List<long>();
        /// <summary>The guild pet the player has chosen (GUILD_PET n_ID), 0 for none.</summary>
        public int GuildPet;
        /// <summary>The guild war party (card unique ids).</summary>
        public PartyInfo GVGParty;
    }

    /// <summary>
    /// A guild: its summary, members (an account's entry is matched by invite code and refreshed
    /// from the account), applicants, pets, unlocked talents and guild war state.
    /// </summary>
    public partial class Guild
    {
        public GuildDataInfo Info;
        public List<GuildMemberData> Members = new List<GuildMemberData>();
        public List<AdventurerInfo> Applies = new List<AdventurerInfo>();
    }

    /// <summary>
    /// The client's const data, read as the client reads it (in a test's process, the client's own
    /// loaded tables).
    /// </summary>
    static class ConstTables
    {
        static ConstDataReader reader;

        public static ConstDataReader Reader
        {
            get
            {
                if (ConstDataReader.Instance.GetTable(12) != null)
                {
                    return ConstDataReader.Instance;
                }
                if (reader == null)
                {
                    reader = new ConstDataReader();
                    reader.ReadData(ConstDataBuilder.Build(Path.Combine(Server.DataFolder, "ConstData")));
                }
                return reader;
            }
        }

        /// <summary>A row by id, full ids (FULL_ID_BASE) included.</summary>
        public static DataRow Row(int table, int id)
        {
            return Reader.GetRow(table, id % ConstDataReader.FULL_ID_BASE);
        }

        public static int Var(int id)
        {
            DataRow row = Reader.GetRow(12, id);
            return row == null ? 0 : row.Field<int>("n_VALUE");
        }

        public static int Var(string name)
        {
            DataRow row = Reader.GetRow<DataRow>(12, new[] { "s_NAME" }, new object[] { name });
            return row == null ? 0 : row.Field<int>("n_VALUE");
        }

        /// <summary>The highest LEVEL_DATA level whose total in column is at most exp.</summary>
        public static int Level(string column, long exp)
        {
            return Reader.GetTable(4).Rows.Where(r => r.Field<int>("n_ID") > 0 && r.Field<int>(column) <= exp).Select(r => r.Field<int>("n_ID")).DefaultIfEmpty(1).Max();
        }

        public static int LevelValue(int level, string column)
        {
            DataRow row = Reader.GetRow(4, level);
            return row == null ? 0 : row.Field<int>(column);
        }
    }

    class GuildArea : IArea
    {
        public const byte Member = 1, Officer = 2, Leader = 3;

        public void Register(Dispatcher d)
        {
            d.On<GetGuildDataByIDReq>((c, req) => new GetGuildDataByIDRes { GuildData = Data(c, GuildOf(c)) });
            d.On<RecommendGuildListReq>((c, req) => new RecommendGuildListRes
            {
                iResultValue = Response_Result.success_RecommendGuildList,
                SearchTime = 1,
                listGuildList = c.State.Guilds.Where(g => g.Info.ID != c.Player.GuildID
                    && (req.Search || string.IsNullOrEmpty(req.Name) || g.Info.m_GuildName.Contains(req.Name))
                    && (req.Search || req.Type == 0 || g.Info.m_GuildType == req.Type)).Select(g => Data(c, g)).ToList(),
            });
            d.On<CreateGuildReq>(Create);
            d.On<GuildApplyReq>(Apply);
            d.On<CancelGuildApplyReq>((c, req) =>
            {
                Guild g = Find(c, req.GuildID);
                if (g == null || !c.Player.GuildApplies.Remove(req.GuildID))
                {
                    return Server.Reply(req, Response_Result.err_CancelGuildApply);
                }
                g.Applies.RemoveAll(a => a.m_nInviteCode == c.Player.Info.InviteCode);
                return Server.Reply(req, Response_Result.success_CancelGuildApply);
            });
            d.On<PlayerApplyReq>((c, req) => new PlayerApplyRes
            {
                iResultValue = Response_Result.success_PlayerApply,
                listGuildList = c.Player.GuildApplies.Select(id => Data(c, Find(c, id))).Where(g => g != null).ToList(),
            });
            d.On<GetMyGuildMemberReq>((c, req) => new GetMyGuildMemberRes { iResultValue = Response_Result.success_GuildMember, m_GuildMemberList = Members(c, GuildOf(c)) });
            d.On<GetGuildApplyListReq>((c, req) => new GetGuildApplyListRes { listGuildApplyList = GuildOf(c) == null ? null : GuildOf(c).Applies });
            d.On<ConfirmGuildApplyReq>(Confirm);
            d.On<RejectGuildApplyReq>((c, req) =>
            {
                Guild g = GuildOf(c);
                return Server.Reply(req, g != null && ClassOf(c, g) > Member && g.Applies.RemoveAll(a => a.m_nPlayerID == req.PlayerID) > 0
                    ? Response_Result.success_RejectApply : Response_Result.err_RejectApply);
            });
            d.On<UpdateGuildBoardByIDReq>((c, req) =>
            {
                Guild g = GuildOf(c);
                if (g == null || ClassOf(c, g) != Leader || (req.GuildBoard ?? "").Length > ConstTables.Var(322))
                {
                    return new UpdateGuildBoardByIDRes { iResultValue = Response_Result.err_Guild_NoAuthority };
                }
                g.Info.m_GuildBoard = req.GuildBoard;
                return new UpdateGuildBoardByIDRes { GuildData = Data(c, g) };
            });
            d.On<UpdateGuildTypeByIDReq>((c, req) =>
            {
                Guild g = GuildOf(c);
                if (g == null || ClassOf(c, g) != Leader)
                {
                    return new UpdateGuildTypeByIDRes { iResultValue = Response_Result.err_Guild_NoAuthority };
                }
                g.Info.m_GuildType = req.GuildType;
                return new UpdateGuildTypeByIDRes { GuildData = Data(c, g) };
            });
            d.On<RiseGuildMemberClassReq>((c, req) => ChangeClass(c, req, req.PlayerID, 1));
            d.On<FallGuildMemberClassReq>((c, req) => ChangeClass(c, req, req.PlayerID, -1));
            d.On<ForceMemberToLeaveReq>(Kick);
            d.On<DropOutGuildReq>(Leave);
        }

        public static Guild Find(Context c, long id)
        {
            return c.State.Guilds.Find(g => g.Info.ID == id);
        }

        public static Guild GuildOf(Context c)
        {
            return Find(c, c.Player.GuildID);
        }

        /// <summary>An account's card of a list entry, as others see it.</summary>
        public static AdventurerInfo Adventurer(Player p)
        {
            long leader = p.Parties.Count > 0 && p.Parties[0].Members.Count > 0 ? p.Parties[0].Members[0] : 0;
            return new AdventurerInfo
            {
                m_nPlayerID = p.Info.InviteCode,
                m_nInviteCode = p.Info.InviteCode,
                m_sPlayerName = p.Info.Name,
                m_nPlayerLevel = Goods.Level(p.Info),
                m_nLastLoginTime = p.Info.LastLoginTime,
                m_leaderCardInfo = p.Cards.Find(card => card.m_iUniqueID == leader) ?? new CardInfo(),
            };
        }

        /// <summary>The guild's members, an account's entry refreshed from the account.</summary>
        public static List<GuildMemberData> Members(Context c, Guild g)
        {
            if (g == null)
            {
                return null;
            }
            foreach (GuildMemberData m in g.Members)
            {
                Player p = c.State.PlayerOf(m.PlayerInfo.m_nInviteCode);
                if (p != null)
                {
                    m.PlayerInfo = Adventurer(p);
                }
            }
            return g.Members;
        }

        public static GuildMemberData MemberOf(Context c, Guild g)
        {
            return g == null ? null : g.Members.Find(m => m.PlayerInfo.m_nInviteCode == c.Player.Info.InviteCode);
        }

        public static byte ClassOf(Context c, Guild g)
        {
            GuildMemberData m = MemberOf(c, g);
            return m == null ? (byte)0 : m.m_Class;
        }

        /// <summary>The summary as sent: level from experience, member count, capacity and leader.</summary>
        public static GuildDataInfo Data(Context c, Guild g)
        {
            if (g == null)
            {
                return null;
            }
            GuildDataInfo info = g.Info;
            info.m_GuildLv = (short)System.Math.Min(ConstTables.Level("n_GUILD_TOTALEXP", info.m_GuildExp), ConstTables.Var(325));
            info.m_MemberNum = (short)g.Members.Count;
            info.m_MemberMaxNum = (short)ConstTables.LevelValue(info.m_GuildLv, "n_GUILD_MEMBER");
            GuildMemberData leader = Members(c, g).Find(m => m.m_Class == Leader);
            info.m_LeaderName = leader == null ? "" : leader.PlayerInfo.m_sPlayerName;
            return info;
        }

        static Response Create(Context c, CreateGuildReq req)
        {
            PlayerInfo info = c.Player.Info;
            string name = req.Name ?? "";
            Response_Result error = GuildOf(c) != null ? Response_Result.err_GuildAlreadyExist
                : c.Player.GuildApplies.Count > 0 ? Response_Result.err_CreateGuild_HasApply_
                : Goods.Level(info) < ConstTables.Var(268) ? Response_Result.err_CreateGuild_LevelNotNnough
                : info.Gold < ConstTables.Var(269) ? Response_Result.err_CreateGuild_GoldNotNnough
                : name.Length < ConstTables.Var(320) || name.Length > ConstTables.Var(321) || c.State.Guilds.Exists(g => g.Info.m_GuildName == name) ? Response_Result.err_CreateGuild_Name
                : Response_Result.success_CreateGuild;
            var res = new CreateGuildRes { iResultValue = error };
            if (error != Response_Result.success_CreateGuild)
            {
                return res;
            }
            var guild = new Guild { Info = new GuildDataInfo { ID = c.State.Guilds.Select(g => g.Info.ID).DefaultIfEmpty(0).Max() + 1, m_GuildName = name, m_GuildType = req.Type, m_GuildBoard = "" } };
            guild.Members.Add(new GuildMemberData { PlayerInfo = Adventurer(c.Player), m_GuildID = guild.Info.ID, m_Class = Leader, m_GVGTime = ConstTables.Var(341) });
            c.State.Guilds.Add(guild);
            c.Player.GuildID = guild.Info.ID;
            c.SetInfo(res, NotifyPlayInfo.NotifyType.Gold, info.Gold - ConstTables.Var(269));
            res.myGuild = Data(c, guild);
            return res;
        }

        static Response Apply(Context c, GuildApplyReq req)
        {
            Guild g = Find(c, req.GuildID);
            if (g == null || GuildOf(c) != null || c.Player.GuildApplies.Contains(req.GuildID) || c.Player.GuildApplies.Count >= ConstTables.Var(354))
            {
                return Server.Reply(req, Response_Result.err_GuildApplyAgain);
            }
            c.Player.GuildApplies.Add(req.GuildID);
            g.Applies.Add(Adventurer(c.Player));
            return Server.Reply(req, Response_Result.success_GuildApply);
        }

        static Response Confirm(Context c, ConfirmGuildApplyReq req)
        {
            Guild g = GuildOf(c);
            AdventurerInfo applicant = g == null ? null : g.Applies.Find(a => a.m_nPlayerID == req.PlayerID);
            if (applicant == null || ClassOf(c, g) == Member)
            {
                return Server.Reply(req, Response_Result.err_ConfirmApply_OutLimit);
            }
            Player account = c.State.PlayerOf(applicant.m_nInviteCode);
            if (account != null && account.GuildID != 0)
            {
                g.Applies.Remove(applicant);
                return Server.Reply(req, Response_Result.err_ConfirmApply_HasGuild);
            }
            if (GuildWarArea.InRound(c, g))
            {
                return Server.Reply(req, Response_Result.err_GVG_Cant_Leave_Guild);
            }
            g.Applies.Remove(applicant);
            g.Members.Add(new GuildMemberData { PlayerInfo = applicant, m_GuildID = g.Info.ID, m_Class = Member, m_GVGTime = ConstTables.Var(341) });
            if (account != null)
            {
                account.GuildID = g.Info.ID;
                account.GuildApplies.Clear();
                c.State.Guilds.ForEach(other => other.Applies.RemoveAll(a => a.m_nInviteCode == applicant.m_nInviteCode));
            }
            return new ConfirmGuildApplyRes { iResultValue = Response_Result.success_ConfirmApply, GuildMemberNum = g.Members.Count };
        }

        /// <summary>
        /// Only the leader changes ranks. Raising an officer hands over the lead: the leader
        /// becomes an officer.
        /// </summary>
        static Response ChangeClass(Context c, Request req, long playerId, int step)
        {
            Guild g = GuildOf(c);
            GuildMemberData target = g == null ? null : g.Members.Find(m => m.PlayerInfo.m_nPlayerID == playerId);
            if (target == null)
            {
                return Server.Reply(req, Response_Result.err_Guild_CanNotGetGuildMemberData);
            }
            if (ClassOf(c, g) != Leader)
            {
                return Server.Reply(req, Response_Result.err_AdjustGuildMemberClass_NotLeader);
            }
            if (target == MemberOf(c, g))
            {
                return Server.Reply(req, Response_Result.err_AdjustGuildMemberClass_CantOneself);
            }
            if (step < 0 && target.m_Class == Member)
            {
                return Server.Reply(req, Response_Result.err_AdjustGuildMemberClass_CommonCantFall);
            }
            if (step > 0 && target.m_Class == Officer)
            {
                MemberOf(c, g).m_Class = Officer;
            }
            target.m_Class = (byte)(target.m_Class + step);
            return Server.Reply(req, step > 0 ? Response_Result.success_RiseGuildMemberClass : Response_Result.success_FallGuildMemberClass);
        }

        static Response Kick(Context c, ForceMemberToLeaveReq req)
        {
            Guild g = GuildOf(c);
            GuildMemberData target = g == null ? null : g.Members.Find(m => m.PlayerInfo.m_nPlayerID == req.PlayerID);
            if (target == null)
            {
                return Server.Reply(req, Response_Result.err_Guild_MemberIsAlreadyDrop);
            }
            byte mine = ClassOf(c, g);
            if (mine == Member || target.m_Class >= mine)
            {
                return Server.Reply(req, Response_Result.err_Guild_CanNotGetGuildMemberData);
            }
            if (GuildWarArea.InRound(c, g))
            {
                return Server.Reply(req, Response_Result.err_GVG_Cant_Leave_Guild);
            }
            g.Members.Remove(target);
            Player account = c.State.PlayerOf(target.PlayerInfo.m_nInviteCode);
            if (account != null)
            {
                account.GuildID = 0;
            }
            return Server.Reply(req, Response_Result.success_DropOutGuild);
        }

        /// <summary>
        /// A lone member's leaving dissolves the guild; a leaving leader hands the lead to the
        /// highest-ranked member left.
        /// </summary>
        static Response Leave(Context c, DropOutGuildReq req)
        {
            Guild g = GuildOf(c);
            GuildMemberData me = MemberOf(c, g);
            if (me == null)
            {
                return Server.Reply(req, Response_Result.err_DropOutGuildRes);
            }
            if (GuildWarArea.InRound(c, g))
            {
                return Server.Reply(req, Response_Result.err_GVG_Cant_Leave_Guild);
            }
            g.Members.Remove(me);
            c.Player.GuildID = 0;
            if (g.Members.Count == 0)
            {
                c.State.Guilds.Remove(g);
                return Server.Reply(req, Response_Result.success_GuildDisMiss);
            }
            if (me.m_Class != Leader)
            {
                return Server.Reply(req, Response_Result.success_DropOutGuild);
            }
            g.Members.OrderByDescending(m => m.m_Class).First().m_Class = Leader;
            return Server.Reply(req, Response_Result.success_GuildLeaderChange);
        }
    }
}
