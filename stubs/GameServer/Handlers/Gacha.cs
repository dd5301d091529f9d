// Stand-in for the game server's gacha, branch line and lobby activity list: the seed's gacha
// activities (a draw takes the price its GACHA row names and adds cards drawn at random from the
// activity's pool to the box; the draws are recorded per gacha group), the player's branch progress
// and the seed's activities.
using System;
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Battle;
using DivinaMProtocol.Branch;
using DivinaMProtocol.Common;
using DivinaMProtocol.Gacha;
using Galnevia.Common;

namespace GameServer
{
    public partial class State
    {
        public int GachaVersion = 1;
        public List<GachaActivity> Gachas = new List<GachaActivity>();
        public List<GachaRecordInfo> GachaRecords = new List<GachaRecordInfo>();
    }

    public partial class Player
    {
        /// <summary>The branch lines reported to the player; m_Progress is the last stage cleared (0: none yet).</summary>
        public List<BranchUpdateData> Branches = new List<BranchUpdateData>();
    }

    /// <summary>A gacha activity (its GACHA row has the same id), its setting and the card ids it draws from.</summary>
    public class GachaActivity
    {
        public GachaActivityInfo Info;
        public GachaSetting Setting;
        public List<int> Pool = new List<int>();
    }

    class GachaArea : IArea
    {
        const int GachaTable = 80, MultiTimesVariable = 161, RecordCount = 10;
        static readonly Random random = new Random();

        public void Register(Dispatcher d)
        {
            d.On<GetGachaInfoReq>((c, req) => new GetGachaInfoRes { version = c.State.GachaVersion, activities = c.State.Gachas.Select(g => g.Info).ToList() });
            d.On<GetGachaSettingReq>((c, req) => new GetGachaSettingRes { gachaSetting = c.State.Gachas.Where(g => g.Info.id == req.activityID).Select(g => g.Setting).FirstOrDefault() });
            d.On<GetGachaRecordsReq>((c, req) => new GetGachaRecordsRes { records = c.State.GachaRecords.Where(r => r.gachaGroup == req.group).Reverse().Take(RecordCount).ToList() });
            d.On<GachaReq>(Draw);
            d.On<BranchListReq>((c, req) => new BranchListRes { m_BranchList = c.Player.Branches, m_nUpdateTime = c.Now });
            d.On<ActivityListReq>((c, req) => new ActivityListRes { listActiveActivity = c.State.Activities });
        }

        /// <summary>
        /// One card, or with useMulit as many as variable 161, from an open activity; a single draw
        /// with a coupon's sequence costs that coupon, else the row's n_COIN (n_CONTINUOUS_COIN for
        /// many) in its n_COIN_TYPE (GachaCoinType: diamonds or friend points).
        /// </summary>
        static Response Draw(Context c, GachaReq req)
        {
            Player p = c.Player;
            GachaActivity gacha = c.State.Gachas.Find(g => g.Info.id == req.activityID && g.Info.startTime <= c.Now && (g.Info.endTime == 0 || c.Now < g.Info.endTime));
            DataRow row = gacha == null ? null : ConstTables.Reader.GetRow(GachaTable, gacha.Info.id);
            int price = row == null ? 0 : row.Field<int>(req.useMulit ? "n_CONTINUOUS_COIN" : "n_COIN");
            if (row == null || gacha.Pool.Count == 0 || price <= 0)
            {
                return Server.Reply(req, Response_Result.err_Gacha);
            }
            ExchangeType coin = (GachaCoinType)row.Field<int>("n_COIN_TYPE") == GachaCoinType.FriendPoint ? ExchangeType.Friend_Point : ExchangeType.Diamond;
            int coinId = 0;
            if (!req.useMulit && req.i64GachaCouponSeq != 0)
            {
                ItemInfo coupon = p.Items.Find(i => i.m_iUniqueID == req.i64GachaCouponSeq);
                if (coupon == null)
                {
                    return Server.Reply(req, Response_Result.err_GachaCoupon_NotEnough);
                }
                coin = ExchangeType.Item;
                coinId = coupon.m_iItemID;
                price = 1;
            }
            if (Goods.Owned(p, coin, coinId) < price)
            {
                return Server.Reply(req, Response_Result.err_Gacha_CoinNotEnough);
            }
            var res = new GachaRes { iResultValue = Response_Result.success_Gacha, gachaResultList = new List<GachaResult>() };
            Goods.Take(c, res, coin, coinId, price);
            for (int n = req.useMulit ? ConstTables.Var(MultiTimesVariable) : 1; n > 0; n--)
            {
                int card = gacha.Pool[random.Next(gacha.Pool.Count)];
                Goods.Give(c, res, ExchangeType.Card, card, 1);
                res.gachaResultList.Add(new GachaResult { type = GachaType.Card, id = card });
                c.State.GachaRecords.Add(new GachaRecordInfo { playerName = p.Info.Name, cardID = card, recordTime = c.Now, inviteCode = p.Info.InviteCode, gachaGroup = row.Field<int>("n_GROUPID") });
            }
            return res;
        }
    }
}
