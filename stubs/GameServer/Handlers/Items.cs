// Stand-in for the game server's item area: selling items. Also the player's goods (gold, points,
// diamonds, items, cards) that the item, territory and reward areas give and take, telling the
// client through the reply's notices; the const tables are read through ConstTables (Guild.cs).
using System;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.Item;
using Galnevia.Common;

namespace GameServer
{
    class ItemArea : IArea
    {
        public void Register(Dispatcher d)
        {
            d.On<SellListItemReq>(Sell);
        }

        /// <summary>
        /// Every item must be held in the amount sold; gold rises by price x amount, the chips by
        /// the sell chips x amount.
        /// </summary>
        static Response Sell(Context c, SellListItemReq req)
        {
            var items = req.listItemSellList.Select(t => c.Player.Items.Find(i => i.m_iUniqueID == t.m_iItemUniqueID)).ToList();
            if (items.Count == 0 || items.Contains(null) || req.listItemSellList.Any(t => t.m_iAmount <= 0 || t.m_iAmount > items.Find(i => i.m_iUniqueID == t.m_iItemUniqueID).m_iStack))
            {
                return Server.Reply(req, Response_Result.err_SellItem);
            }
            var res = new SellListItemRes { iResultValue = Response_Result.success_Sell };
            int gold = 0, chip = 0;
            foreach (TradeItemInfo t in req.listItemSellList)
            {
                ItemInfo item = items.Find(i => i.m_iUniqueID == t.m_iItemUniqueID);
                DataRow row = ConstTables.Row(ConstTable.ITEM_DATA, item.m_iItemID);
                gold += row.Field<int>("n_PRICE_BUY") * t.m_iAmount;
                chip += row.Field<int>("n_SELL_CHIP") * t.m_iAmount;
                Goods.TakeStack(res, c.Player, item, t.m_iAmount);
            }
            Goods.Give(c, res, ExchangeType.Gold, 0, gold);
            Goods.Give(c, res, ExchangeType.Omni_Chip, 0, chip);
            return res;
        }
    }

    /// <summary>Ids of the const tables the server reads.</summary>
    static class ConstTable
    {
        public const int ACHIEVEMENT = 19, DEVELOPLAB = 41, ITEM_DATA = 51, TRANSACTION = 86;
    }

    static class Goods
    {
        public static int Level(PlayerInfo info)
        {
            return ConstTables.Level("n_TOTALEXP", info.Exp);
        }

        static bool SameItem(ItemInfo item, int itemId)
        {
            return item.m_iItemID % ConstDataReader.FULL_ID_BASE == itemId % ConstDataReader.FULL_ID_BASE;
        }

        public static bool SameCard(CardInfo card, int cardId)
        {
            return card.m_iCardID % ConstDataReader.FULL_ID_BASE == cardId % ConstDataReader.FULL_ID_BASE;
        }

        /// <summary>How much of a good the player holds (items by id, in all their stacks).</summary>
        public static int Owned(Player p, ExchangeType type, int id)
        {
            PlayerInfo info = p.Info;
            switch (type)
            {
                case ExchangeType.Item: return p.Items.Where(i => SameItem(i, id)).Sum(i => i.m_iStack);
                case ExchangeType.Gold: return info.Gold;
                case ExchangeType.Friend_Point: return (int)info.FriendPoint;
                case ExchangeType.Action_Point: return (int)info.ActionPoint;
                case ExchangeType.Diamond: return info.FreeDiamond + info.DiamondIOS + info.DiamondAndroid;
                case ExchangeType.Card: return p.Cards.Count(card => SameCard(card, id));
                case ExchangeType.Omni_Chip: return info.OmniChip;
            }
            return 0;
        }

        /// <summary>Gives num of a good (id: the item or card id); an equipment item comes one per unit.</summary>
        public static void Give(Context c, GameServerRes res, ExchangeType type, int id, int num)
        {
            Player p = c.Player;
            PlayerInfo info = p.Info;
            if (num == 0)
            {
                return;
            }
            switch (type)
            {
                case ExchangeType.Item:
                    bool equipment = (ConstTables.Row(ConstTable.ITEM_DATA, id).Field<int>("n_TYPE") & (int)ItemType.EQUIPMENT) != 0;
                    ItemInfo stack = equipment ? null : p.Items.Find(i => SameItem(i, id));
                    if (stack != null)
                    {
                        SetStack(res, stack, stack.m_iStack + num);
                        break;
                    }
                    for (int n = equipment ? num : 1; n > 0; n--)
                    {
                        var item = new ItemInfo { m_iUniqueID = p.Items.Select(i => i.m_iUniqueID).DefaultIfEmpty(0).Max() + 1, m_iItemID = id, m_iUpdateTime = c.Now };
                        p.Items.Add(item);
                        Notify(res, item.m_iUniqueID, NotifyItemInfo.NotifyType.Add, id);
                        SetStack(res, item, equipment ? 1 : num);
                    }
                    break;
                case ExchangeType.Card:
                    for (int n = 0; n < num; n++)
                    {
                        var card = new CardInfo { m_iUniqueID = p.Cards.Select(x => x.m_iUniqueID).DefaultIfEmpty(0).Max() + 1, m_iCardID = id, m_iRare = 1 };
                        p.Cards.Add(card);
                        CardNotice(res).Add(card.m_iUniqueID, NotifyCardInfo.NotifyType.Add, id);
                    }
                    break;
                case ExchangeType.Gold: c.SetInfo(res, NotifyPlayInfo.NotifyType.Gold, info.Gold + num); break;
                case ExchangeType.Friend_Point: c.SetInfo(res, NotifyPlayInfo.NotifyType.FriendPoint, info.FriendPoint + num); break;
                case ExchangeType.Action_Point: c.SetInfo(res, NotifyPlayInfo.NotifyType.ActionPoint, info.ActionPoint + num); break;
                case ExchangeType.Diamond: c.SetInfo(res, NotifyPlayInfo.NotifyType.FreeDiamond, info.FreeDiamond + num); break;
                case ExchangeType.Omni_Chip: c.SetInfo(res, NotifyPlayInfo.NotifyType.OmniChip, info.OmniChip + num); break;
            }
        }

        /// <summary>
        /// Takes num of a good the player holds (check Owned first); items from their stacks, cards
        /// by the unique ids offered, diamonds the free ones first.
        /// </summary>
        public static void Take(Context c, GameServerRes res, ExchangeType type, int id, int num, System.Collections.Generic.List<long> cards = null)
        {
            Player p = c.Player;
            PlayerInfo info = p.Info;
            switch (type)
            {
                case ExchangeType.Item:
                    foreach (ItemInfo item in p.Items.Where(i => SameItem(i, id)).ToList())
                    {
                        int n = Math.Min(num, item.m_iStack);
                        TakeStack(res, p, item, n);
                        num -= n;
                    }
                    break;
                case ExchangeType.Card:
                    foreach (CardInfo card in p.Cards.Where(x => cards != null && cards.Contains(x.m_iUniqueID) && SameCard(x, id)).Take(num).ToList())
                    {
                        p.Cards.Remove(card);
                        CardNotice(res).Add(card.m_iUniqueID, NotifyCardInfo.NotifyType.Delete, card.m_iUniqueID);
                    }
                    break;
                case ExchangeType.Diamond:
                    int free = Math.Min(num, info.FreeDiamond);
                    c.SetInfo(res, NotifyPlayInfo.NotifyType.FreeDiamond, info.FreeDiamond - free);
                    if (num > free)
                    {
                        c.SetInfo(res, NotifyPlayInfo.NotifyType.DiamondAndroid, info.DiamondAndroid - (num - free));
                    }
                    break;
                default:
                    Give(c, res, type, id, -num);
                    break;
            }
        }

        public static void TakeStack(GameServerRes res, Player p, ItemInfo item, int num)
        {
            if (num < item.m_iStack)
            {
                SetStack(res, item, item.m_iStack - num);
                return;
            }
            p.Items.Remove(item);
            Notify(res, item.m_iUniqueID, NotifyItemInfo.NotifyType.Delete, item.m_iItemID);
        }

        static void SetStack(GameServerRes res, ItemInfo item, int stack)
        {
            item.m_iStack = (short)stack;
            Notify(res, item.m_iUniqueID, NotifyItemInfo.NotifyType.Stack, stack);
        }

        static void Notify(GameServerRes res, long uid, NotifyItemInfo.NotifyType type, long value)
        {
            if (res.ItemNotifyInfo == null)
            {
                res.ItemNotifyInfo = new MutipleNotifyInfo<NotifyItemInfo, long>();
            }
            res.ItemNotifyInfo.Add(uid, type, value);
        }

        public static MutipleNotifyInfo<NotifyCardInfo, long> CardNotice(GameServerRes res)
        {
            return res.CardNotifyInfo ?? (res.CardNotifyInfo = new MutipleNotifyInfo<NotifyCardInfo, long>());
        }
    }
}
