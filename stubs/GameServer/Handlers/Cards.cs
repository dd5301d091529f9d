// Stand-in for the game server's card area: selling, fusion, evolve, strengthen, equipment, support
// (cheer) cards, the helper card, the gallery and the parties, computed from the player's state and
// the const data the client ships (Assembly-CSharp/Data/ConstData).
using System;
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Card;
using DivinaMProtocol.Common;
using DivinaMProtocol.Friend;
using DivinaMProtocol.House;
using DivinaMProtocol.Item;
using Galnevia.Common;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>Gallery entries (id = card id) and their fragments.</summary>
        public List<GalleryData> Gallery = new List<GalleryData>();
    }

    class CardArea : IArea
    {
        const int CardTable = 2, LevelTable = 4;

        public void Register(Dispatcher d)
        {
            d.On<SellCardReq>((c, req) => Sell(c, new List<long> { req.Target }, new SellCardRes()));
            d.On<SellCardListReq>((c, req) => Sell(c, req.listCardSellList, new SellCardListRes()));
            d.On<ItemEquipReq>((c, req) => Equip(c, req.m_iCardUniqueID, new List<long> { req.m_iItemUniqueID }, new ItemEquipRes(), Response_Result.success_Equip));
            d.On<AutoItemEquipReq>((c, req) => Equip(c, req.m_iCardUniqueID, req.m_listItemUniqueID ?? new List<long>(), new AutoItemEquipRes(), Response_Result.success_AutoEquipItems));
            d.On<CheerCardReq>(Cheer);
            d.On<SetPlayerAgentReq>(SetAgent);
            d.On<UpgradeCardReq>(Upgrade);
            d.On<EvolveCardReq>(Evolve);
            d.On<EnhanceCardReq>(Enhance);
            d.On<GalleryDataReq>((c, req) => new GalleryDataRes { iResultValue = Response_Result.success_GalleryUpdate, m_GalleryList = c.Player.Gallery, m_nUpdateTime = c.Now });
            d.On<UpdatePartyReq>(UpdateParty);
            d.On<ChangePVPPartyReq>((c, req) =>
            {
                if (c.Player.Parties.All(p => p.PartyGroup != req.GroupIndex))
                {
                    return Server.Reply(req, Response_Result.err_House_CardNotFound);
                }
                c.Player.PVPPartyIndex = req.GroupIndex;
                return new ChangePVPPartyRes { iResultValue = Response_Result.success_House, GroupIndex = req.GroupIndex };
            });
        }

        /// <summary>Total experience of a card level on the rare's column.</summary>
        static int LevelExp(int level, int rare)
        {
            return ConstTables.LevelValue(level, "n_STAR" + rare + "_TOTALEXP");
        }

        static int Rare(CardInfo card)
        {
            return Math.Max((int)card.m_iRare, 1);
        }

        /// <summary>The highest level up to the rare's cap whose total experience the card has.</summary>
        static int Level(CardInfo card)
        {
            int level = 1, cap = ConstTables.Var("RARE_LV_CAP_" + Rare(card));
            while (level < cap && ConstTables.Row(LevelTable, level + 1) != null && LevelExp(level + 1, Rare(card)) <= card.m_iEXP)
            {
                level++;
            }
            return level;
        }

        static void Notify(GameServerRes res, CardInfo card, NotifyCardInfo.NotifyType type, long value)
        {
            Goods.CardNotice(res).Add(card.m_iUniqueID, type, value);
        }

        /// <summary>
        /// The cards of the uids, or null with the result when one is missing or may not be given
        /// up: in a party, the helper card, supporting a card or supported.
        /// </summary>
        static List<CardInfo> Materials(Player p, List<long> uids, out Response_Result error)
        {
            var cards = new List<CardInfo>();
            error = Response_Result.err_Card_CardNotFound;
            foreach (long uid in uids.Distinct())
            {
                CardInfo card = p.Cards.Find(x => x.m_iUniqueID == uid);
                if (card == null)
                {
                    return null;
                }
                error = p.Parties.Any(x => x.Members.Contains(uid)) ? Response_Result.err_Card_CardInParty
                    : p.Info.AgentUID == uid ? Response_Result.err_Card_Agent
                    : card.m_i64CheerCardUid != 0 || p.Cards.Any(x => x.m_i64CheerCardUid == uid) ? Response_Result.err_Card_Cheer
                    : Response_Result.success_Card;
                if (error != Response_Result.success_Card)
                {
                    return null;
                }
                cards.Add(card);
            }
            return cards;
        }

        static void Remove(Player p, GameServerRes res, List<CardInfo> cards)
        {
            foreach (CardInfo card in cards)
            {
                p.Cards.Remove(card);
                Notify(res, card, NotifyCardInfo.NotifyType.Delete, 0);
            }
        }

        /// <summary>The cards leave; gold rises by level times n_SELL of each, chips by n_SELL_CHIP.</summary>
        static Response Sell(Context c, List<long> uids, GameServerRes res)
        {
            List<CardInfo> cards = Materials(c.Player, uids, out Response_Result error);
            if (cards == null || cards.Count == 0 || cards.Count > CardCommonData.SellLimit)
            {
                res.iResultValue = cards == null ? error : Response_Result.err_Card;
                return res;
            }
            c.SetInfo(res, NotifyPlayInfo.NotifyType.Gold, c.Player.Info.Gold + cards.Sum(x => Level(x) * ConstTables.Row(CardTable, x.m_iCardID).Field<int>("n_SELL")));
            c.SetInfo(res, NotifyPlayInfo.NotifyType.OmniChip, c.Player.Info.OmniChip + cards.Sum(x => ConstTables.Row(CardTable, x.m_iCardID).Field<int>("n_SELL_CHIP")));
            Remove(c.Player, res, cards);
            res.iResultValue = Response_Result.success_Card;
            return res;
        }

        static readonly Dictionary<ItemType, NotifyCardInfo.NotifyType> slots = new Dictionary<ItemType, NotifyCardInfo.NotifyType>
        {
            { ItemType.HEAD_SLOT, NotifyCardInfo.NotifyType.SlotHead }, { ItemType.BODY_SLOT, NotifyCardInfo.NotifyType.SlotBody },
            { ItemType.HAND_SLOT, NotifyCardInfo.NotifyType.SlotArm }, { ItemType.FEET_SLOT, NotifyCardInfo.NotifyType.SlotFeet },
            { ItemType.RING_SLOT, NotifyCardInfo.NotifyType.SlotRing }, { ItemType.WEAPON_SLOT, NotifyCardInfo.NotifyType.SlotWeapon },
            { ItemType.MAIN_SKILL_SLOT, NotifyCardInfo.NotifyType.SlotAbility1 }, { ItemType.SUB_SKILL_SLOT, NotifyCardInfo.NotifyType.SlotAbility2 },
        };

        /// <summary>
        /// Each item leaves the backpack (one of its stack) for the card's slot of its type; what the
        /// slot held comes back to the backpack as a new item.
        /// </summary>
        static Response Equip(Context c, long cardUid, List<long> itemUids, GameServerRes res, Response_Result success)
        {
            Player p = c.Player;
            CardInfo card = p.Cards.Find(x => x.m_iUniqueID == cardUid);
            List<ItemInfo> items = itemUids.Select(uid => p.Items.Find(x => x.m_iUniqueID == uid)).ToList();
            if (card == null || items.Contains(null))
            {
                res.iResultValue = Response_Result.err_ItemOrCardNotExist;
                return res;
            }
            foreach (ItemInfo item in items)
            {
                DataRow row = ConstTables.Row(ConstTable.ITEM_DATA, item.m_iItemID);
                res.iResultValue = row == null || !slots.ContainsKey((ItemType)row.Field<int>("n_TYPE")) ? Response_Result.err_InvalidEquipmentType
                    : row.Field<int>("n_CONDITION_LV") > Level(card) ? Response_Result.err_LevelNotEnought
                    : (row.Field<int>("n_CONDITION_ROLE") & ConstTables.Row(CardTable, card.m_iCardID).Field<int>("n_ROLE_TYPE")) == 0 ? Response_Result.err_InvalidRoleType : success;
                if (res.iResultValue != success)
                {
                    return res;
                }
            }
            foreach (ItemInfo item in items)
            {
                ItemType type = (ItemType)ConstTables.Row(ConstTable.ITEM_DATA, item.m_iItemID).Field<int>("n_TYPE");
                int worn = card.GetEquipmentByPart((int)type);
                if (worn != 0)
                {
                    Goods.Give(c, res, ExchangeType.Item, worn, 1);
                }
                Goods.TakeStack(res, p, item, 1);
                card.SetEquipmentByPart(item.m_iItemID, (int)type);
                Notify(res, card, slots[type], item.m_iItemID);
            }
            res.iResultValue = success;
            return res;
        }

        /// <summary>
        /// Sets (0: removes) the card supporting the main card; a card supports one card at most.
        /// </summary>
        static Response Cheer(Context c, CheerCardReq req)
        {
            Player p = c.Player;
            CardInfo main = p.Cards.Find(x => x.m_iUniqueID == req.MainCardUid);
            CardInfo cheer = p.Cards.Find(x => x.m_iUniqueID == req.CheerCardUid);
            if (main == null || (req.CheerCardUid != 0 && (cheer == null || cheer == main)))
            {
                return Server.Reply(req, Response_Result.err_Card_CardNotFound);
            }
            if (cheer != null && (cheer.m_i64CheerCardUid != 0 || p.Cards.Any(x => x != main && x.m_i64CheerCardUid == cheer.m_iUniqueID)))
            {
                return Server.Reply(req, Response_Result.err_Card_Cheer);
            }
            var res = new CheerCardRes { iResultValue = Response_Result.success_Card };
            main.m_i64CheerCardUid = req.CheerCardUid;
            Notify(res, main, NotifyCardInfo.NotifyType.CheerCardUid, req.CheerCardUid);
            return res;
        }

        static Response SetAgent(Context c, SetPlayerAgentReq req)
        {
            if (c.Player.Cards.All(x => x.m_iUniqueID != req.m_iAgentIdentify))
            {
                return Server.Reply(req, Response_Result.err_Card_CardNotFound);
            }
            var res = new SetPlayerAgentRes { iResultValue = Response_Result.success_SetAgent, PlayerNotifyInfo = new NotifyPlayInfo() };
            c.Player.Info.AgentUID = req.m_iAgentIdentify;
            res.PlayerNotifyInfo.Add(NotifyPlayInfo.NotifyType.AgentIdentify, req.m_iAgentIdentify.ToString());
            return res;
        }

        /// <summary>
        /// A growth of the target with material cards (at most UpgradeLimit): grow checks and changes
        /// the target, then the materials leave.
        /// </summary>
        static Response Grow(Context c, Request req, long targetUid, List<long> uids, GameServerRes res, Func<CardInfo, List<CardInfo>, Response_Result> grow)
        {
            CardInfo target = c.Player.Cards.Find(x => x.m_iUniqueID == targetUid);
            uids = uids ?? new List<long>();
            if (target == null || uids.Contains(targetUid))
            {
                return Server.Reply(req, Response_Result.err_Card_GradeTargetNotFound);
            }
            List<CardInfo> materials = Materials(c.Player, uids, out Response_Result error);
            if (materials == null || materials.Count == 0 || materials.Count > CardCommonData.UpgradeLimit)
            {
                return Server.Reply(req, materials == null ? error : Response_Result.err_Card_GradeMaterialNotEnough);
            }
            res.iResultValue = grow(target, materials);
            if (res.iResultValue != Response_Result.success_Card)
            {
                return Server.Reply(req, res.iResultValue);
            }
            Remove(c.Player, res, materials);
            return res;
        }

        /// <summary>
        /// Fusion: the target gains n_COMPOSE_EXP plus f_COMPOSE_BONUS of the experience of each
        /// material (up to its level cap) and the gold of the materials' levels' n_FUSION_COST is paid.
        /// </summary>
        static Response Upgrade(Context c, UpgradeCardReq req)
        {
            var res = new UpgradeCardRes { multiply = 1f };
            return Grow(c, req, req.Target, req.MaterialList, res, (target, materials) =>
            {
                int cap = ConstTables.Var("RARE_LV_CAP_" + Rare(target));
                int gold = materials.Sum(x => ConstTables.LevelValue(Level(x), "n_FUSION_COST"));
                if (Level(target) >= cap || c.Player.Info.Gold < gold)
                {
                    return Level(target) >= cap ? Response_Result.err_Card_CardLevelIsMax : Response_Result.err_Card_MoneyNotEnough;
                }
                int exp = materials.Sum(x =>
                {
                    DataRow row = ConstTables.Row(CardTable, x.m_iCardID);
                    return (int)(row.Field<int>("n_COMPOSE_EXP") + x.m_iEXP * row.Field<float>("f_COMPOSE_BONUS"));
                });
                target.m_iEXP = Math.Min(target.m_iEXP + exp, LevelExp(cap, Rare(target)));
                Notify(res, target, NotifyCardInfo.NotifyType.EXP, target.m_iEXP);
                c.SetInfo(res, NotifyPlayInfo.NotifyType.Gold, c.Player.Info.Gold - gold);
                return Response_Result.success_Card;
            });
        }

        /// <summary>Evolve: the target's rare rises by one, up to n_COMPOSE_LIMIT.</summary>
        static Response Evolve(Context c, EvolveCardReq req)
        {
            var res = new EvolveCardRes();
            return Grow(c, req, req.Target, req.MaterialList, res, (target, materials) =>
            {
                if (Rare(target) >= ConstTables.Row(CardTable, target.m_iCardID).Field<int>("n_COMPOSE_LIMIT"))
                {
                    return Response_Result.err_Card_CardGradeIsMax;
                }
                target.m_iRare = (byte)(Rare(target) + 1);
                Notify(res, target, NotifyCardInfo.NotifyType.Rare, target.m_iRare);
                return Response_Result.success_Card;
            });
        }

        static readonly NotifyCardInfo.NotifyType[] enhanceTypes = { NotifyCardInfo.NotifyType.HPEnhanceExp, NotifyCardInfo.NotifyType.AtkEnhanceExp, NotifyCardInfo.NotifyType.DefEnhanceExp };

        /// <summary>
        /// Strengthen: the material items are spent and the target's enhance experience of the type
        /// rises by n_STRENGTHEN_ITEM of each item spent.
        /// </summary>
        static Response Enhance(Context c, EnhanceCardReq req)
        {
            Player p = c.Player;
            CardInfo target = p.Cards.Find(x => x.m_iUniqueID == req.Target);
            List<TradeItemInfo> materials = req.MaterialList ?? new List<TradeItemInfo>();
            if (target == null || req.EnhanceType >= enhanceTypes.Length)
            {
                return Server.Reply(req, Response_Result.err_EnhanceCardNotExist);
            }
            if (materials.Count == 0 || materials.Any(m => m.m_iAmount <= 0 || p.Items.All(x => x.m_iUniqueID != m.m_iItemUniqueID || x.m_iStack < m.m_iAmount)))
            {
                return Server.Reply(req, Response_Result.err_EnhanceCardNotExist);
            }
            var res = new EnhanceCardRes { iResultValue = Response_Result.success_Enhance };
            int exp = 0;
            foreach (TradeItemInfo m in materials)
            {
                ItemInfo item = p.Items.Find(x => x.m_iUniqueID == m.m_iItemUniqueID);
                exp += ConstTables.Row(ConstTable.ITEM_DATA, item.m_iItemID).Field<int>("n_STRENGTHEN_ITEM") * m.m_iAmount;
                Goods.TakeStack(res, p, item, m.m_iAmount);
            }
            int total = target.GetEnhanceExpByType((CardEnhanceType)req.EnhanceType) + exp;
            switch ((CardEnhanceType)req.EnhanceType)
            {
                case CardEnhanceType.HP: target.m_iHPEnhanceExp = total; break;
                case CardEnhanceType.ATK: target.m_iAtkEnhanceExp = total; break;
                default: target.m_iDefEnhanceExp = total; break;
            }
            Notify(res, target, enhanceTypes[req.EnhanceType], total);
            return res;
        }

        /// <summary>
        /// Stores each party sent; one with a card the player does not hold, a card twice or no
        /// leader fails (its group comes back in FailGroups and keeps its members).
        /// </summary>
        static Response UpdateParty(Context c, UpdatePartyReq req)
        {
            Player p = c.Player;
            var res = new UpdatePartyRes { iResultValue = Response_Result.success_House, FailGroups = new List<byte>() };
            foreach (PartyInfo info in req.PartyList ?? new List<PartyInfo>())
            {
                List<long> cards = info.Members.Where(uid => uid != 0).ToList();
                if (info.Members.Count == 0 || info.Members[0] == 0 || cards.Distinct().Count() != cards.Count || cards.Any(uid => p.Cards.All(x => x.m_iUniqueID != uid)))
                {
                    res.FailGroups.Add(info.PartyGroup);
                    continue;
                }
                p.Parties.RemoveAll(x => x.PartyGroup == info.PartyGroup);
                p.Parties.Add(info);
                p.Parties.Sort((a, b) => a.PartyGroup.CompareTo(b.PartyGroup));
            }
            return res;
        }
    }
}
