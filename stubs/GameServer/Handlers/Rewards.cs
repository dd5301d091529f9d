// Stand-in for the game server's reward and friend areas: achievements (ACHIEVEMENT rows) claimed
// one by one or all at once, the mailbox, and friend requests between the accounts of the state
// (a player's id is its invite code).
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Achievement;
using DivinaMProtocol.Common;
using DivinaMProtocol.Friend;
using DivinaMProtocol.Mail;
using Galnevia.Common;

namespace GameServer
{
    class RewardArea : IArea
    {
        public void Register(Dispatcher d)
        {
            d.On<AchievementClaimReq>((c, req) => Claim(c, req.m_iAchievementID, new AchievementClaimRes()));
            d.On<AchievementClaimActivityReq>((c, req) => Claim(c, req.m_iAchievementID, new AchievementClaimActivityRes()));
            d.On<AchievementTotalClaimReq>(ClaimAll);
            d.On<MailListReq>((c, req) => new MailListRes { iResultValue = Response_Result.success_GetMailList, mListMail = c.Player.Mails });
            d.On<BeFriendReq>(BeFriend);
            d.On<DeleteFriendReq>(DeleteFriend);
            d.On<ConfirmFriendApplyReq>(ConfirmApply);
            d.On<RejectFriendApplyReq>((c, req) => c.Player.FriendApplies.RemoveAll(a => a.m_nPlayerID == req.m_nPlayerID) == 0
                ? Server.Reply(req, Response_Result.err_SocialNoApply)
                : new RejectFriendApplyRes { iResultValue = Response_Result.success_SocialRejectFriendApply, m_nPlayerID = req.m_nPlayerID });
            d.On<SetInviterReq>(SetInviter);
        }

        /// <summary>
        /// An achievement is reached, once the one before it (n_PREPOSITION) is claimed, when its
        /// counter (n_COUNT_GROUP) reaches n_COUNT, or, for the level kind, when the player's level
        /// reaches n_VALUE_1.
        /// </summary>
        static bool Reached(Player p, DataRow row)
        {
            int group = row.Field<int>("n_COUNT_GROUP"), counter, before = row.Field<int>("n_PREPOSITION");
            if (before > 0 && !p.Achievements.Exists(a => a.m_iAchievementID == before && a.m_iStatus == (short)AchievementExchangeStatus.Exchanged))
            {
                return false;
            }
            if (group > 0)
            {
                return p.AchievementCounters.TryGetValue(group.ToString(), out counter) && counter >= row.Field<int>("n_COUNT");
            }
            return row.Field<int>("n_CONDITION_TYPE") == (int)AchievementType.Level && Goods.Level(p.Info) >= row.Field<int>("n_VALUE_1");
        }

        /// <summary>
        /// An achievement listed (or reached) and not yet claimed gives its reward (n_ITEMTYPE; an item or card
        /// n_QUANTITY2 times n_QUANTITY, else n_QUANTITY) and is marked claimed; the achievements
        /// following it that are reached join the list.
        /// </summary>
        static Response Claim(Context c, int id, GameServerRes res)
        {
            Player p = c.Player;
            DataRow row = ConstTables.Row(ConstTable.ACHIEVEMENT, id);
            AchievementInfo info = p.Achievements.Find(a => a.m_iAchievementID == id);
            if (row != null && info == null && Reached(p, row))
            {
                info = List(p, res, id);
            }
            res.iResultValue = row == null ? Response_Result.err_AchievementNotExist
                : info == null ? Response_Result.err_ConditionCheckFail
                : info.m_iStatus == (short)AchievementExchangeStatus.Exchanged ? Response_Result.err_AchievementAlreadyFinished
                : Response_Result.success_AchievementClaim;
            if (res.iResultValue != Response_Result.success_AchievementClaim)
            {
                return res;
            }
            var type = (ExchangeType)row.Field<int>("n_ITEMTYPE");
            bool counted = type == ExchangeType.Item || type == ExchangeType.Card;
            Goods.Give(c, res, type, row.Field<int>("n_QUANTITY"), counted ? row.Field<int>("n_QUANTITY2") : row.Field<int>("n_QUANTITY"));
            info.m_iStatus = (short)AchievementExchangeStatus.Exchanged;
            Notice(res).Add(id, NotifyAchievementInfo.NotifyType.MODIFY, info.m_iStatus);
            foreach (DataRow next in ConstTables.Reader.GetTable(ConstTable.ACHIEVEMENT).Where(r => r.Field<int>("n_PREPOSITION") == id && Reached(p, r)).ToList())
            {
                int nextId = next.Field<int>("n_ID");
                if (!p.Achievements.Exists(a => a.m_iAchievementID == nextId))
                {
                    List(p, res, nextId);
                }
            }
            return res;
        }

        static AchievementInfo List(Player p, GameServerRes res, int id)
        {
            var info = new AchievementInfo { m_iAchievementID = id };
            p.Achievements.Add(info);
            Notice(res).Add(id, NotifyAchievementInfo.NotifyType.ADD, id);
            return info;
        }

        /// <summary>Claims every listed achievement not yet claimed that the list shows (n_DISPLAY below 4).</summary>
        static Response ClaimAll(Context c, AchievementTotalClaimReq req)
        {
            var res = new AchievementTotalClaimRes { iResultValue = Response_Result.success_AchievementTotalClaim };
            foreach (AchievementInfo info in c.Player.Achievements.Where(a => a.m_iStatus != (short)AchievementExchangeStatus.Exchanged).ToList())
            {
                DataRow row = ConstTables.Row(ConstTable.ACHIEVEMENT, info.m_iAchievementID);
                if (row != null && row.Field<int>("n_DISPLAY") < 4 && Claim(c, info.m_iAchievementID, res).iResultValue == Response_Result.success_AchievementClaim)
                {
                    res.listAchievementID.Add(info.m_iAchievementID);
                }
                res.iResultValue = Response_Result.success_AchievementTotalClaim;
            }
            if (res.listAchievementID.Count == 0)
            {
                res.iResultValue = Response_Result.err_NoAchievementsFinished;
            }
            return res;
        }

        static MutipleNotifyInfo<NotifyAchievementInfo, int> Notice(GameServerRes res)
        {
            return res.AchievementNotifyInfo ?? (res.AchievementNotifyInfo = new MutipleNotifyInfo<NotifyAchievementInfo, int>());
        }

        /// <summary>The request waits in the target's applications.</summary>
        static Response BeFriend(Context c, BeFriendReq req)
        {
            Player p = c.Player, target = c.State.PlayerOf(req.m_nTargetInviteCode);
            long me = p.Info.InviteCode;
            Response_Result result = target == null ? Response_Result.err_SocialPlayerNonExistent
                : target == p ? Response_Result.err_SocialSelf
                : p.Friends.Exists(f => f.m_nPlayerID == target.Info.InviteCode) ? Response_Result.err_SocialPlayerIsFriend
                : target.FriendApplies.Exists(a => a.m_nPlayerID == me) ? Response_Result.err_SocialAlreadyApply
                : Response_Result.success_SocialBeFriend;
            if (result == Response_Result.success_SocialBeFriend)
            {
                target.FriendApplies.Add(GuildArea.Adventurer(p));
            }
            return Server.Reply(req, result);
        }

        static Response DeleteFriend(Context c, DeleteFriendReq req)
        {
            if (c.Player.Friends.RemoveAll(f => f.m_nPlayerID == req.m_nPlayerID) == 0)
            {
                return Server.Reply(req, Response_Result.err_SocialDelereFriend);
            }
            Player other = c.State.PlayerOf(req.m_nPlayerID);
            if (other != null)
            {
                other.Friends.RemoveAll(f => f.m_nPlayerID == c.Player.Info.InviteCode);
            }
            return Server.Reply(req, Response_Result.success_SocialDeleteFriend);
        }

        /// <summary>The applicant becomes a friend, on both sides when it is an account.</summary>
        static Response ConfirmApply(Context c, ConfirmFriendApplyReq req)
        {
            Player p = c.Player;
            AdventurerInfo apply = p.FriendApplies.Find(a => a.m_nPlayerID == req.m_nPlayerID);
            if (apply == null)
            {
                return Server.Reply(req, Response_Result.err_SocialNoApply);
            }
            p.FriendApplies.Remove(apply);
            apply.m_bIsFriend = true;
            p.Friends.Add(apply);
            Player other = c.State.PlayerOf(req.m_nPlayerID);
            if (other != null)
            {
                AdventurerInfo me = GuildArea.Adventurer(p);
                me.m_bIsFriend = true;
                other.Friends.Add(me);
            }
            return Server.Reply(req, Response_Result.success_SocialConfirmFriendApply);
        }

        /// <summary>Only once; the inviter's invited number rises.</summary>
        static Response SetInviter(Context c, SetInviterReq req)
        {
            Player p = c.Player, inviter = c.State.PlayerOf(req.m_nInviteCode);
            Response_Result result = p.Info.InviterID != 0 ? Response_Result.err_InviterAlreadySetted
                : inviter == null ? Response_Result.err_SocialPlayerNonExistent
                : inviter == p ? Response_Result.err_SocialSelf
                : Response_Result.success_SocialSetInviter;
            var res = (GameServerRes)Server.Reply(req, result);
            if (result == Response_Result.success_SocialSetInviter)
            {
                c.SetInfo(res, NotifyPlayInfo.NotifyType.InviterID, (long)req.m_nInviteCode);
                inviter.Info.InvitedNumber++;
            }
            return res;
        }
    }
}
