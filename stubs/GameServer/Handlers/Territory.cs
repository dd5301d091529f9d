// Stand-in for the game server's territory area: facility upgrades (DEVELOPLAB rows) and the
// transactions (TRANSACTION rows): what they cost is taken, what they give is given.
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Territory;
using Galnevia.Common;

namespace GameServer
{
    class TerritoryArea : IArea
    {
        public void Register(Dispatcher d)
        {
            d.On<FacilityUpgradeReq>(Upgrade);
            d.On<TransactionReq>(Trade);
        }

        static DataRow Facility(int type, int level)
        {
            return ConstTables.Reader.GetTable(ConstTable.DEVELOPLAB).FirstOrDefault(r => r.Field<int>("n_DEVTYPE") == type && r.Field<int>("n_DEVLV") == level);
        }

        /// <summary>
        /// The facility's row at its level names the cost, the materials and the facility another
        /// must reach; the next level's row names the player level needed.
        /// </summary>
        static Response Upgrade(Context c, FacilityUpgradeReq req)
        {
            Player p = c.Player;
            string key = req.m_iUpgradeFacilityType.ToString();
            short level;
            if (!p.Facilities.TryGetValue(key, out level))
            {
                level = 1;
            }
            DataRow now = Facility(req.m_iUpgradeFacilityType, level), next = Facility(req.m_iUpgradeFacilityType, level + 1);
            if (now == null || next == null)
            {
                return Server.Reply(req, Response_Result.err_MaximumLevel);
            }
            short need;
            int needType = now.Field<int>("n_DEVTYPE_NEED");
            if (Goods.Level(p.Info) < next.Field<int>("n_PLAYERLV")
                || needType > 0 && (p.Facilities.TryGetValue(needType.ToString(), out need) ? need : 1) < now.Field<int>("n_DEVLV_NEED"))
            {
                return Server.Reply(req, Response_Result.err_NotEnoughtLevel);
            }
            if (p.Info.Gold < now.Field<int>("n_DEVCOST"))
            {
                return Server.Reply(req, Response_Result.err_NotEnoughtGold);
            }
            var materials = Enumerable.Range(1, 3).Select(i => (id: now.Field<int>("n_MATERIAL_" + i), num: now.Field<int>("n_MATERIAL_NUM_" + i))).Where(m => m.id > 0).ToList();
            if (materials.Any(m => Goods.Owned(p, ExchangeType.Item, m.id) < m.num))
            {
                return Server.Reply(req, Response_Result.err_NotEnoughItem);
            }
            var res = new FacilityUpgradeRes { iResultValue = Response_Result.success_Upgrade };
            Goods.Take(c, res, ExchangeType.Gold, 0, now.Field<int>("n_DEVCOST"));
            foreach (var m in materials)
            {
                Goods.Take(c, res, ExchangeType.Item, m.id, m.num);
            }
            p.Facilities[key] = ++level;
            res.AddFacilityInfo(key, level);
            return res;
        }

        /// <summary>
        /// A transaction open to the player (not ended, under its n_EXCHANGEMAX, -1 for no limit)
        /// whose needs (n_NEEDTYPEi, n_NEEDi, n_NEEDNUMBERi) the player holds; cards are taken from
        /// those offered.
        /// </summary>
        static Response Trade(Context c, TransactionReq req)
        {
            Player p = c.Player;
            DataRow row = ConstTables.Row(ConstTable.TRANSACTION, req.m_iTransactionID);
            TransactionInfo open = p.Transactions.Find(t => t.m_iTransactionGroupID == req.m_iTransactionID && t.m_iEndTime > c.Now);
            if (row == null || open == null)
            {
                return Server.Reply(req, Response_Result.err_GetTransactionData);
            }
            int max = row.Field<int>("n_EXCHANGEMAX");
            if (max >= 0 && open.m_iExchangedTimes >= max)
            {
                return Server.Reply(req, Response_Result.err_ExchangedMaxTimes);
            }
            var needs = Enumerable.Range(1, 3).Select(i => ((ExchangeType)row.Field<int>("n_NEEDTYPE" + i), row.Field<int>("n_NEED" + i), row.Field<int>("n_NEEDNUMBER" + i))).ToList();
            if (needs.Any(n => n.Item1 > 0 && (n.Item1 == ExchangeType.Card ? Offered(p, req.m_listCards, n.Item2) : Goods.Owned(p, n.Item1, n.Item2)) < n.Item3))
            {
                return Server.Reply(req, Response_Result.err_RequirementItemNotEnough);
            }
            var res = new TransactionRes { iResultValue = Response_Result.success_Transaction, m_iTransactionID = req.m_iTransactionID, m_transactionInfo = open };
            foreach (var n in needs.Where(n => n.Item1 > 0))
            {
                Goods.Take(c, res, n.Item1, n.Item2, n.Item3, req.m_listCards);
            }
            foreach (string i in new[] { "", "_2", "_3" })
            {
                Goods.Give(c, res, (ExchangeType)row.Field<int>("n_EXCHANGETYPE" + i), row.Field<int>("n_EXCHANGE" + i), row.Field<int>("n_EXCHANGENUMBER" + i));
            }
            open.m_iExchangedTimes++;
            return res;
        }

        static int Offered(Player p, List<long> cards, int cardId)
        {
            return p.Cards.Count(card => cards.Contains(card.m_iUniqueID) && Goods.SameCard(card, cardId));
        }
    }
}
