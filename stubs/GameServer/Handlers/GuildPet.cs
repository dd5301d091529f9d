// Stand-in for the game server's guild pet and guild talent (skill) areas: unlocking, choosing
// and feeding the guild's pets (materials and gold spent, experience gained), unlocking talents
// against the guild's points and resetting them after their cooldown.
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;
using DivinaMProtocol.Common;
using DivinaMProtocol.GuildPet;
using DivinaMProtocol.GuildSkill;
using Galnevia.Common;

namespace GameServer
{
    public partial class Guild
    {
        /// <summary>The unlocked pets.</summary>
        public List<GuildPetData> Pets = new List<GuildPetData>();
        /// <summary>Ids of the unlocked talents (GUILD_TALENT n_ID).</summary>
        public List<int> Skills = new List<int>();
    }

    class GuildPetArea : IArea
    {
        const int Talents = 94;

        public void Register(Dispatcher d)
        {
            d.On<GetGuildPetReq>((c, req) => new GetGuildPetRes
            {
                iResultValue = Response_Result.success_GetGuildPet,
                listPetDate = Guild(c).Pets,
                PetID = c.Player.GuildPet,
            });
            d.On<GetGuildPetPlayerChooseReq>((c, req) =>
            {
                GuildPetData pet = Pet(c, req.PetID);
                return new GetGuildPetPlayerChooseRes { iResultValue = pet == null ? Response_Result.err_GuildPet_SystemError : Response_Result.success_GetGuildPet, PetData = pet };
            });
            d.On<UnLockGuildPetReq>(Unlock);
            d.On<SelectGuildPetReq>((c, req) =>
            {
                GuildPetData pet = Pet(c, req.PetID);
                if (pet == null)
                {
                    return new SelectGuildPetRes { iResultValue = Response_Result.err_GuildPet_Lock };
                }
                c.Player.GuildPet = req.PetID;
                return new SelectGuildPetRes { iResultValue = Response_Result.success_GuildPetSetUp, PetData = pet };
            });
            d.On<FeedGuildPetReq>(Feed);
            d.On<GetGuildSkillListReq>((c, req) => new GetGuildSkillListRes { iResultValue = Response_Result.success_GetGuildSkillList, GuildSkillList = Guild(c).Skills });
            d.On<ClickGuildSkillReq>(Unlock);
            d.On<ResetGuildSkillReq>((c, req) =>
            {
                Guild g = Guild(c);
                if (GuildArea.ClassOf(c, g) != GuildArea.Leader)
                {
                    return Server.Reply(req, Response_Result.err_Guild_NoAuthority);
                }
                if (c.Now < g.Info.m_SkillResetTime)
                {
                    return Server.Reply(req, Response_Result.err_GuildSkill_ResetTime);
                }
                g.Skills.Clear();
                g.Info.m_SkillResetTime = c.Now + ConstTables.Var(336) * 60;
                return Server.Reply(req, Response_Result.success_ResetGuildSkill);
            });
        }

        /// <summary>The player's guild; these requests come only from its screens.</summary>
        static Guild Guild(Context c)
        {
            return GuildArea.GuildOf(c) ?? new Guild { Info = new GuildDataInfo() };
        }

        static GuildPetData Pet(Context c, int id)
        {
            return Guild(c).Pets.Find(p => p.m_ConstdataID == id);
        }

        /// <summary>Sum of the effect values of the guild's talents of an effect type.</summary>
        public static int TalentBonus(Guild g, GuildSkillFunction type)
        {
            return g.Skills.Select(id => ConstTables.Reader.GetRow(Talents, id)).Where(r => r != null && r.Field<int>("n_EFFECT_TYPE") == (int)type).Sum(r => r.Field<int>("n_EFFECT_VALUE"));
        }

        /// <summary>The leader unlocks up to GUILD_PET_PRESET pets, more with the pet talents.</summary>
        static Response Unlock(Context c, UnLockGuildPetReq req)
        {
            Guild g = Guild(c);
            if (GuildArea.ClassOf(c, g) != GuildArea.Leader)
            {
                return Server.Reply(req, Response_Result.err_GuildPetUnLock_NotLeader);
            }
            int limit = ConstTables.Var("GUILD_PET_PRESET") + TalentBonus(g, GuildSkillFunction.GuildPetIncrease);
            if (ConstTables.Reader.GetRow(87, req.PetID) == null || Pet(c, req.PetID) != null || g.Pets.Count >= limit)
            {
                return Server.Reply(req, Response_Result.err_GuildPetUnLock_OutLimit);
            }
            g.Pets.Add(new GuildPetData { m_GuildID = g.Info.ID, m_ConstdataID = req.PetID });
            return new UnLockGuildPetRes { iResultValue = Response_Result.success_GuildPetUnLock, GuildPetID = req.PetID };
        }

        /// <summary>
        /// Each material gives its ITEM_DATA n_STRENGTHEN_ITEM experience per unit and costs the
        /// pet level's n_PET_MONEY gold per unit; the materials are used up.
        /// </summary>
        static Response Feed(Context c, FeedGuildPetReq req)
        {
            var res = new FeedGuildPetRes { PetData = new List<GuildPetData>(), RewardData = new List<SimpleItemInfo>() };
            GuildPetData pet = Pet(c, req.PetID);
            if (pet == null)
            {
                res.iResultValue = Response_Result.err_GuildPet_Lock;
                return res;
            }
            List<TradeItemInfo> feed = req.listItemFeed ?? new List<TradeItemInfo>();
            long exp = 0;
            foreach (TradeItemInfo t in feed)
            {
                ItemInfo item = c.Player.Items.Find(i => i.m_iUniqueID == t.m_iItemUniqueID);
                DataRow row = item == null ? null : ConstTables.Row(ConstTable.ITEM_DATA, item.m_iItemID);
                if (row == null || t.m_iAmount <= 0 || item.m_iStack < t.m_iAmount || (row.Field<int>("n_TYPE") & (int)ItemType.GUILDPET_FEED) == 0)
                {
                    res.iResultValue = Response_Result.err_GuildPet_ItemError;
                    return res;
                }
                exp += row.Field<long>("n_STRENGTHEN_ITEM") * t.m_iAmount;
            }
            int cost = ConstTables.LevelValue(ConstTables.Level("n_PET_TOTALEXP", pet.m_Exp), "n_PET_MONEY") * feed.Sum(t => t.m_iAmount);
            if (feed.Count == 0 || c.Player.Info.Gold < cost)
            {
                res.iResultValue = feed.Count == 0 ? Response_Result.err_GuildPet_ItemError : Response_Result.err_GuildPet_NotEnoughtGold;
                return res;
            }
            foreach (TradeItemInfo t in feed)
            {
                Goods.TakeStack(res, c.Player, c.Player.Items.Find(i => i.m_iUniqueID == t.m_iItemUniqueID), t.m_iAmount);
            }
            c.SetInfo(res, NotifyPlayInfo.NotifyType.Gold, c.Player.Info.Gold - cost);
            int top = ConstTables.Var(361);
            pet.m_Exp = System.Math.Min(pet.m_Exp + exp, ConstTables.LevelValue(top, "n_PET_TOTALEXP"));
            res.PetData.Add(pet);
            res.iResultValue = Response_Result.success_GuildPetFeed;
            return res;
        }

        /// <summary>
        /// The leader unlocks a talent whose prerequisite is unlocked, once the points spent in its
        /// type reach its amount and the guild's points left cover its cost.
        /// </summary>
        static Response Unlock(Context c, ClickGuildSkillReq req)
        {
            Guild g = Guild(c);
            DataRow row = ConstTables.Reader.GetRow(Talents, req.GuildSkill);
            var res = new ClickGuildSkillRes { GuildSkillList = g.Skills };
            if (GuildArea.ClassOf(c, g) != GuildArea.Leader)
            {
                res.iResultValue = Response_Result.err_Guild_NoAuthority;
                return res;
            }
            List<DataRow> owned = g.Skills.Select(id => ConstTables.Reader.GetRow(Talents, id)).Where(r => r != null).ToList();
            int front = row == null ? 0 : row.Field<int>("n_FRONT_1");
            res.iResultValue = row == null || g.Skills.Contains(req.GuildSkill) ? Response_Result.err_GuildSkill_AddSkillError
                : front != 0 && !g.Skills.Contains(front) ? Response_Result.err_GuildSkill_NoFront
                : owned.Where(r => r.Field<int>("n_TYPE") == row.Field<int>("n_TYPE")).Sum(r => r.Field<int>("n_NEED_POINTS")) < row.Field<int>("n_TALENT_AMOUNT") ? Response_Result.err_GuildSkill_FrontNotEnough
                : g.Info.m_GuildPoint - owned.Sum(r => r.Field<int>("n_NEED_POINTS")) < row.Field<int>("n_NEED_POINTS") ? Response_Result.err_GuildSkill_PointNotEnough
                : Response_Result.success_ClickGuildSkill;
            if (res.iResultValue == Response_Result.success_ClickGuildSkill)
            {
                g.Skills.Add(req.GuildSkill);
            }
            return res;
        }
    }
}
