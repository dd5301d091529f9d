// Stand-in for the game server's battle area: the helpers offered before a stage, the start of a
// stage battle (its pack built from the const rows STAGE, SCENE, DROP_RECOMMEND, SUDDEN), an accepted
// sudden event, the end of the battle (rewards to the player), revival for diamonds and the guild's
// free revival. Server-only STAGE columns: n_EXP, n_GOLD (the win's player exp and gold), n_SUDDEN,
// n_OPEN_BRANCH (the branch the win opens).
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;
using DivinaMProtocol;
using DivinaMProtocol.Battle;
using DivinaMProtocol.Common;
using DivinaMProtocol.Consume;
using DivinaMProtocol.Friend;
using DivinaMProtocol.Guild;
using Galnevia.Common;

namespace GameServer
{
    public partial class State
    {
        /// <summary>The adventurers offered as helpers before a stage.</summary>
        public List<AdventurerInfo> Helpers = new List<AdventurerInfo>();
    }

    public partial class Player
    {
        /// <summary>The battle going on.</summary>
        [JsonIgnore]
        public BattleRecord Battle;
    }

    /// <summary>A battle's pack (with its party group) and the card its boss drops.</summary>
    public class BattleRecord
    {
        public StageDisplayPack Pack;
        public int DropCard;
    }

    class BattleArea : IArea
    {
        const int Stage = 9, Scene = 7, DropRecommend = 95, Sudden = 23;

        public void Register(Dispatcher d)
        {
            d.On<AdventurerListReq>((c, req) => new AdventurerListRes { m_AdventurerList = c.State.Helpers });
            d.On<BattleStartReq>(Start);
            d.On<SuddenEventResetBattleReq>(AcceptSudden);
            d.On<BattleEndReq>(End);
            d.On<ConsumeReq>(Revive);
            d.On<FreeRebornReq>(FreeRevive);
        }

        /// <summary>
        /// The player's level must reach the stage's and the action points its cost, which is
        /// taken (from full points, their recovery starts now). Each scene of the stage gets its mobs (SCENE n_MOB_ID_1..3), boss and share of the
        /// gold; the recommended drops (DROP_RECOMMEND) come from the last scene's boss.
        /// </summary>
        static Response Start(Context c, BattleStartReq req)
        {
            DataRow stage = ConstTables.Row(Stage, req.m_iStage);
            PlayerInfo info = c.Player.Info;
            if (stage == null)
            {
                return Server.Reply(req, Response_Result.err_InvalidStageType);
            }
            if (Goods.Level(info) < stage.Field<int>("n_LEVEL"))
            {
                return Server.Reply(req, Response_Result.err_LV_Invalid);
            }
            int cost = stage.Field<int>("n_COST");
            if (info.ActionPoint < cost)
            {
                return Server.Reply(req, Response_Result.err_AP_Inadequate);
            }
            var res = new BattleStartRes { iResultValue = Response_Result.success_EnterBattleScene, m_iComradeIdentify = req.m_iComradeIdentify };
            if (info.ActionPoint >= ConstTables.LevelValue(Goods.Level(info), "n_MAX_ACT"))
            {
                c.SetInfo(res, NotifyPlayInfo.NotifyType.ActionUpdateTime, c.Now);
            }
            Goods.Take(c, res, ExchangeType.Action_Point, 0, cost);
            var pack = new StageDisplayPack
            {
                m_iStageID = req.m_iStage,
                m_iDropGold = stage.Field<int>("n_GOLD"),
                m_iIncreaseEXP = stage.Field<int>("n_EXP"),
                m_iIncreaseCharacterExp = stage.Field<int>("n_EXP") / 2,
                m_SelectGroupIndex = req.m_SelectGroupIndex,
                m_iPartyLeaderSkill = req.m_iPartyLeaderSkill,
                m_iFirendLeaderSkill = req.m_iFirendLeaderSkill,
                m_requireActionPoint = (short)cost,
                m_listSuddenEvent = new List<int>(),
            };
            var scenes = Enumerable.Range(1, System.Math.Max(1, stage.Field<int>("n_STAGE_NUM"))).Select(i => stage.Field<int>("n_SCENE_ID_" + i)).Where(id => ConstTables.Row(Scene, id) != null).ToList();
            foreach (int id in scenes)
            {
                DataRow scene = ConstTables.Row(Scene, id);
                var sp = new SceneDisplayPack { m_iSceneID = id, m_iBossID = scene.Field<int>("n_BOSS_ID"), m_iDropGold = pack.m_iDropGold / scenes.Count };
                sp.listMobID.AddRange(Enumerable.Range(1, 3).Select(i => scene.Field<int>("n_MOB_ID_" + i)).Where(m => m > 0));
                pack.dicSceneTreasure[id.ToString()] = sp;
            }
            DataRow drops = ConstTables.Row(DropRecommend, stage.Field<int>("n_DROP_RECOMMEND"));
            SceneDisplayPack last = scenes.Count == 0 ? null : pack.dicSceneTreasure[scenes.Last().ToString()];
            var battle = new BattleRecord { Pack = pack };
            for (int i = 1; drops != null && last != null && i <= 20; i++)
            {
                var type = (ExchangeType)drops.Field<int>("n_TYPE_" + i);
                int value = drops.Field<int>("n_VALUE_" + i);
                if (type == ExchangeType.Item && pack.m_iNormalID == 0)
                {
                    pack.m_iNormalID = value;
                    pack.m_iNormalDrop = 1;
                }
                else if (type == ExchangeType.Card)
                {
                    last.listDropCard.Add(new DropCardInfo { Scene = last.m_iSceneID, SourceMob = last.m_iBossID, Level = 1, Rare = 1 });
                    battle.DropCard = value;
                }
            }
            if (ConstTables.Row(Sudden, stage.Field<int>("n_SUDDEN")) != null)
            {
                pack.m_listSuddenEvent.Add(stage.Field<int>("n_SUDDEN"));
            }
            c.Player.Battle = battle;
            res.m_Pack = pack;
            return res;
        }

        /// <summary>An accepted surprise boss brings its bonus gold (SUDDEN n_VALUE_3) into the battle's pack.</summary>
        static Response AcceptSudden(Context c, SuddenEventResetBattleReq req)
        {
            StageDisplayPack pack = c.Player.Battle == null ? null : c.Player.Battle.Pack;
            DataRow sudden = ConstTables.Row(Sudden, req.m_suddenEventID);
            if (pack == null || sudden == null || !pack.m_listSuddenEvent.Contains(req.m_suddenEventID))
            {
                return Server.Reply(req, Response_Result.err_EventNotExist);
            }
            pack.m_iDropGold += sudden.Field<int>("n_VALUE_3");
            pack.dicSceneTreasure.Values.First().m_iDropGold += sudden.Field<int>("n_VALUE_3");
            return new SuddenEventResetBattleRes { iResultValue = Response_Result.success_SuddenEvent, m_Pack = pack, m_suddenEventID = req.m_suddenEventID };
        }

        /// <summary>
        /// A win gives the stage's gold (plus the client's bonus gold), the player's and the party
        /// cards' experience, the drops, moves the branch's progress to the stage and opens the
        /// branch the stage opens, if not yet open, with the new-branch notice; either way the
        /// battle is over.
        /// </summary>
        static Response End(Context c, BattleEndReq req)
        {
            BattleRecord battle = c.Player.Battle;
            if (battle == null)
            {
                return Server.Reply(req, Response_Result.err_ConsumeBattleNotStart);
            }
            StageDisplayPack pack = battle.Pack;
            c.Player.Battle = null;
            var res = new BattleEndRes { m_iStageID = pack.m_iStageID };
            if (!req.m_bWinTheMatch)
            {
                return res;
            }
            Player p = c.Player;
            Goods.Give(c, res, ExchangeType.Gold, 0, pack.m_iDropGold + req.m_iFlexibleGold);
            p.Info.Exp += pack.m_iIncreaseEXP;
            (res.PlayerNotifyInfo = res.PlayerNotifyInfo ?? new NotifyPlayInfo()).Add(NotifyPlayInfo.NotifyType.EXP, p.Info.Exp.ToString());
            PartyInfo party = p.Parties.Find(x => x.PartyGroup == pack.m_SelectGroupIndex);
            foreach (CardInfo card in p.Cards.Where(x => party != null && party.Members.Contains(x.m_iUniqueID)))
            {
                card.m_iEXP += pack.m_iIncreaseCharacterExp;
                Goods.CardNotice(res).Add(card.m_iUniqueID, NotifyCardInfo.NotifyType.EXP, card.m_iEXP);
            }
            Goods.Give(c, res, ExchangeType.Item, pack.m_iNormalID, pack.m_iNormalDrop);
            Goods.Give(c, res, ExchangeType.Card, battle.DropCard, pack.dicSceneTreasure.Values.Sum(s => s.listDropCard.Count));
            int stage = pack.m_iStageID % ConstDataReader.FULL_ID_BASE;
            foreach (BranchUpdateData branch in p.Branches)
            {
                DataRow row = ConstTables.Reader.GetRow(96, branch.m_BranchID);
                if (row != null && stage >= row.Field<int>("n_STAGE_BEGIN") % ConstDataReader.FULL_ID_BASE && stage <= row.Field<int>("n_STAGE_END") % ConstDataReader.FULL_ID_BASE && stage > branch.m_Progress)
                {
                    branch.m_Progress = stage;
                }
            }
            int open = ConstTables.Row(Stage, stage).Field<int>("n_OPEN_BRANCH");
            if (open > 0 && !p.Branches.Exists(b => b.m_BranchID == open))
            {
                p.Branches.Add(new BranchUpdateData { m_BranchID = open });
                res.BranchNotifyInfo = new NotifyBranchInfo();
                res.BranchNotifyInfo.Add(NotifyBranchInfo.NotifyType.NewBranchOpened, open);
            }
            return res;
        }

        /// <summary>Revival in a battle going on costs the variable BASIC_REVIVE_COST in diamonds.</summary>
        static Response Revive(Context c, ConsumeReq req)
        {
            int price = ConstTables.Var("BASIC_REVIVE_COST");
            if (req.type != (byte)ConsumeReq.ConsumptionType.REBORN)
            {
                return Server.Reply(req, Response_Result.err_InvalidConsumptionType);
            }
            if (c.Player.Battle == null)
            {
                return Server.Reply(req, Response_Result.err_ConsumeBattleNotStart);
            }
            if (Goods.Owned(c.Player, ExchangeType.Diamond, 0) < price)
            {
                return Server.Reply(req, Response_Result.err_NotEnoughDiamond);
            }
            var res = new ConsumeRes { iResultValue = Response_Result.success_deduct, type = req.type };
            Goods.Take(c, res, ExchangeType.Diamond, 0, price);
            return res;
        }

        /// <summary>A guild member revives for free while the count is below the guild's talents' FREE_REBORN_TIMES.</summary>
        static Response FreeRevive(Context c, FreeRebornReq req)
        {
            Guild g = GuildArea.GuildOf(c);
            GuildMemberData me = g == null || g.Info.ID != req.GuildID ? null : GuildArea.MemberOf(c, g);
            int limit = g == null ? 0 : GuildPetArea.TalentBonus(g, GuildSkillFunction.FREE_REBORN_TIMES);
            if (me == null || c.Player.Battle == null || me.m_FreeRebornCount >= limit)
            {
                return Server.Reply(req, Response_Result.err_GuildSkill_FreeRebornNotEnough);
            }
            me.m_FreeRebornCount++;
            return new FreeRebornRes { iResultValue = Response_Result.success_FreeReborn, nowFreeReborn = me.m_FreeRebornCount };
        }
    }
}
