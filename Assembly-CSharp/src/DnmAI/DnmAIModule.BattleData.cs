/*
 * Builds the battle's actors from const tables and save data. LoadSceneData fills the born-point
 * map that GetBornPos, GetJumpPos and InitMob read, so it has to run before any mob is placed.
 * Mobs get negative sequence IDs counted down from m_nNewMobID, which moves only when a mob is
 * built; RegisterAI treats positive IDs as players. Every built creature goes to m_ListInitCre and
 * joined ones to m_CreaturePool, which JoinCreature also hands to DnmAIStateMachine; RegisterAI
 * then gives each actor object a machine, kept in m_dicAIMap by creature ID.
 */
using System.Collections.Generic;
using UnityEngine;
using DivinaMProtocol.Common;
using Creature;

namespace DnmAI
{
    /// <summary>
    /// Building the battle: the scene and its born points, the party, the mobs and their waves,
    /// the sudden boss, the rows, and the AI machines of the actors.
    /// </summary>
    public partial class DnmAIModule : Singleton<DnmAIModule>
    {
        // Born points by BornArea (x, z): inside 1-6 (3 is the boss's), outside 7-12, back jump
        // 13-15, front jump 16-18, sudden boss 30, assist boss 40, the supporter's spot 50.
        private static readonly int[] ms_BornArea = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 30, 40, 50 };
        /// <summary>
        /// Holds x, z pairs in the order of ms_BornArea, with pair i at indexes 2i and 2i+1, so it
        /// needs exactly twice as many values (42 for 21 areas); y is always 0.
        /// </summary>
        private static readonly float[] ms_BornXZ = { 12f, 14f, 12f, -4f, 16f, 5f, 22f, 18f, 22f, -8f, 26f, 5f,
            45f, 20f, 45f, 10f, 45f, 0f, 50f, 22f, 50f, 12f, 50f, 2f, 30f, 20f, 30f, 5f, 30f, -8f,
            6f, 18f, 6f, 5f, 6f, -8f, 20f, 5f, 18f, 5f, -50f, -5f };
        // Order in which default mobs take the inside points.
        private static readonly int[] ms_InsideOrder = { 6, 2, 5, 1, 4, 3 };

        public bool LoadSceneData(int nSceneFullID)
        {
            // The same row is kept both as SCENE and as the generic row that LoadMobJoinData reads
            // its fields from by name.
            m_ConstScene = ConstDataUtil.GetRowData<SCENE>(nSceneFullID);
            m_SceneDataRow = m_ConstScene;
            // The born-point map is rebuilt from the static tables on every call, and it is filled
            // even when the SCENE row is missing, which the return value reports.
            m_mapInitXY.Clear();
            for (int i = 0; i < ms_BornArea.Length; i++)
            {
                m_mapInitXY[ms_BornArea[i]] = new Vector3(ms_BornXZ[i * 2], 0f, ms_BornXZ[i * 2 + 1]);
            }
            return m_ConstScene != null;
        }

        public Vector3 GetBornPos(int nBornArea)
        {
            Vector3 vPos;
            // Unknown areas, such as the 0 that CallMob passes, and a null map both give
            // Vector3.zero.
            return m_mapInitXY != null && m_mapInitXY.TryGetValue(nBornArea, out vPos) ? vPos : Vector3.zero;
        }

        public Vector3 GetJumpPos(int nCount)
        {
            // Wraps around the jump points: with 3 of them, count 4 takes the second (4 % 3 = 1);
            // the list must not be empty.
            return GetBornPos(m_ListBornJump[nCount % m_ListBornJump.Count]);
        }

        public Vector3 GetSupportEntryPos()
        {
            // Takes the last entry of the actor start points, so the list must hold at least one.
            return m_ListActorBorn[m_ListActorBorn.Count - 1];
        }

        /// <summary>
        /// The party on the field: the leader (slot 1) and the next members (slots 2, 3) at the
        /// start points, then the helper friend (slot 4). PVP fields the fourth member instead
        /// of a helper; the fourth member of other battles waits off-field as the supporter.
        /// </summary>
        protected void AdjustBorn()
        {
            BattlePrepareInfo info = ModuleBase<BattleModule>.Instance.CurrentBattleInfo;
            BattleType type = ModuleBase<BattleModule>.Instance.GetBattleType();
            // Outside PVP the loop stops before the supporter slot, so that member is not fielded
            // here.
            int nOnField = type == BattleType.PVP ? PartyModule.MAX_MEMBER_NUM : PartyModule.SUPPORTER_INDEX;
            // Non-leader numbers start at 2 and advance only for slots holding a card, while the
            // born point always follows the slot index, so after an empty slot the two no longer
            // match.
            int nIndex = 2;
            for (int i = 0; i < info.party.MemberList.Count && i < nOnField; i++)
            {
                CardItem card = info.party.MemberList[i].CurrentItem;
                if (card != null)
                {
                    InitActor(i == PartyModule.LEADER_INDEX ? (int)TEAM.eLeader : nIndex++, card, m_ListActorBorn[i], true);
                }
            }
            // The helper friend takes the supporter slot's start point and is never fielded in PVP
            // or GVG.
            if (info.friend != null && type != BattleType.PVP && type != BattleType.GVG)
            {
                InitActor((int)TEAM.eFriend, info.friend, m_ListActorBorn[PartyModule.SUPPORTER_INDEX], true);
            }
        }

        /// <summary>The scene's mobs that stand on the field from the start: the server's mob list less the hidden ones.</summary>
        protected bool LoadMobDefault()
        {
            SaveDataMgr save = ModuleBase<SaveDataMgr>.Instance;
            SceneDisplayPack pack = save.GetScenePack(save.CurrentSceneID);
            // The mob count is the listed mob IDs less the hidden number, with a negative hidden
            // number counting as 0: 5 IDs with 2 hidden give 3; no pack, or more hidden than
            // listed, builds none.
            int nNum = pack == null ? 0 : pack.listMobID.Count - Mathf.Max(0, m_ConstScene.n_MOB_HIDE_NUM);
            // Inside points are used in ms_InsideOrder less the scene's n_MOB_BORN_NUM value,
            // wrapping around: removing 3 leaves 6, 2, 5, 1, 4, so the sixth mob goes back to 6; a
            // value not in the list removes nothing.
            List<int> listBorn = new List<int>(ms_InsideOrder);
            listBorn.Remove(m_ConstScene.n_MOB_BORN_NUM);
            bool bOK = false;
            for (int i = 0; i < nNum; i++)
            {
                // The next sequence ID is one below m_nNewMobID, and the counter moves only on
                // success, so a failed mob does not use up an ID.
                if (InitMob(m_nNewMobID - 1, save.GetNextMobID(), true, 0, listBorn[i % listBorn.Count]))
                {
                    --m_nNewMobID;
                    bOK = true;
                }
            }
            // True when at least one mob was built.
            return bOK;
        }

        private int SceneBossID()
        {
            int nBossID = ModuleBase<SaveDataMgr>.Instance.GetBossID();
            // A positive boss ID from the save overrides the scene's, and both are compared as
            // half IDs.
            return ConstDataUtil.FullToHalf(nBossID > 0 ? nBossID : m_ConstScene.n_BOSS_ID);
        }

        private static int MobCol(MOB_DATA row, string sColumn, int nDefault)
        {
            // A zero column falls back to the default; negative values are kept as they are.
            int n = row.Field<int>(sColumn);
            return n != 0 ? n : nDefault;
        }

        /// <summary>
        /// Builds a mob (MOB_DATA, by its full or half ID) with a negative ID at a born point and
        /// counts it as an enemy. A mob of a later wave (rowJoin) waits to join its team; the
        /// scene's boss enters late when the scene says so (boss-in type 2, after n_VALUE seconds).
        /// </summary>
        public bool InitMob(long nSeqID, int nMobFullID, bool bJoin, int nTeam, int nBornArea, MOB_JOYIN rowJoin = null)
        {
            // Mob sequence IDs must be negative and the mob ID positive.
            if (nSeqID >= 0 || nMobFullID <= 0)
            {
                return false;
            }
            MOB_DATA row = ConstDataUtil.GetRowData<MOB_DATA>(ConstDataTables.MOB_DATA, ConstDataUtil.FullToHalf(nMobFullID));
            // A missing MOB_DATA row, or a joining mob whose ID is already in the pool, is logged
            // and refused.
            if (row == null || (bJoin && m_CreaturePool.ContainsKey(nSeqID)))
            {
                Debug.Log(string.Format("Error: InitMob({0}, {1})", nSeqID, nMobFullID));
                return false;
            }
            CCreature cre = new CCreature();
            cre.m_Attribute.m_nIdentify = nSeqID;
            cre.m_Attribute.m_vCurPos = GetBornPos(nBornArea);
            cre.m_Attribute.m_nIndex = nBornArea;
            cre.m_Attribute.m_nLevel = row.n_LEVEL;
            cre.m_Attribute.m_nTeam = nTeam;
            // Only a team 0 mob matching the scene boss counts as the boss, so a wave mob of the
            // same kind does not.
            cre.IsBoss = nTeam == 0 && ConstDataUtil.FullToHalf(nMobFullID) == SceneBossID();
            // Wave settings take precedence; the late boss entry applies only when there are none.
            if (rowJoin != null)
            {
                cre.m_Attribute.m_nJoinType = rowJoin.n_JOYIN_TYPE;
                cre.m_Attribute.m_fWaitBornSec = rowJoin.n_MOVE_TIME;
            }
            else if (cre.IsBoss && m_ConstScene.n_BOSS_IN_TYPE == 2)
            {
                cre.m_Attribute.m_nJoinType = (int)JoinType.Move;
                cre.m_Attribute.m_fWaitBornSec = m_ConstScene.n_VALUE;
            }
            // The stored ID is made full from either form of the mob ID.
            cre.m_Avatar.m_nFullID = ConstDataUtil.HalfToFull(nMobFullID, (int)ConstDataTables.MOB_DATA);
            cre.m_Avatar.m_sAtlasName = row.Field<string>("s_MODEL");
            cre.m_Avatar.m_nGrade = 1;
            cre.m_sMoveFx = row.Field<string>("s_FX_MOVE");
            cre.RadiusScan = MobCol(row, "n_RADIUS_SCAN", 30);
            cre.m_DropAttr.m_nDropPoint = row.Field<int>("n_DROP_POINT");

            CCreature.CBaseData data = cre.m_BaseData;
            // HP defaults to 1, so a mob with an HP of 0 in the table does not start dead.
            data.n_MaxHP = MobCol(row, "n_HP", 1);
            data.n_ATK = row.Field<int>("n_ATK");
            data.n_DEF = row.Field<int>("n_DEF");
            data.n_HITRATE = row.Field<int>("n_HITRATE");
            data.n_CRI = row.Field<int>("n_CRI");
            data.n_CRI_PROPORTION = row.Field<int>("n_CRI_PROPORTION");
            data.n_ANTICRTHIT = row.Field<int>("n_ANTICRTHIT");
            data.n_DODGE = row.Field<int>("n_DODGE");
            data.n_MAGICAREA = row.Field<int>("n_MAGICAREA");
            data.n_ROLE_TYPE = row.Field<int>("n_ROLE_TYPE");
            // Speed and model rate are percentages: n_SPEED 150 gives 1.5, and n_MODEL_RATE 120
            // with a base scale of 0.8 gives 0.96; a base scale of 0 or less counts as 1.
            data.f_SPEED = MobCol(row, "n_SPEED", 100) * 0.01f;
            data.f_MODEL_RATE = MobCol(row, "n_MODEL_RATE", 100) * 0.01f * (m_fModelBaseScale > 0f ? m_fModelBaseScale : 1f);
            // Action speed 1 keeps AIStateFight's interval at exactly ACT_SEC.
            data.f_ACT_SPEED = 1f;
            cre.HP = data.n_MaxHP;
            // A boss with assist info is capped at the remaining HP: max 10000 with 3500 left
            // starts at 3500; 0 left means no cap.
            if (cre.IsBoss && AssistBossHP() > 0)
            {
                cre.HP = Mathf.Min(cre.HP, AssistBossHP());
            }

            cre.m_Attribute.m_NormalAtk = LoadSkillData(row.Field<int>("n_NORMAL_ATK"));
            // Attack distance comes from the normal attack's range; without a normal attack it is
            // left unchanged.
            if (cre.m_Attribute.m_NormalAtk != null)
            {
                cre.m_Attribute.m_nAtkDistance = cre.m_Attribute.m_NormalAtk.n_MODIFY_RANGE;
                cre.m_Attribute.m_listCacheSkillID.Add(cre.m_Attribute.m_NormalAtk.n_ID);
            }
            // Covers skills n_SKILL_1 to n_SKILL_3; each one found adds its cooldown to m_SkillCD
            // in the same order as m_listSkillData.
            for (int i = 1; i <= 3; i++)
            {
                SKILL_DATA skill = LoadSkillData(row.Field<int>("n_SKILL_" + i));
                if (skill != null)
                {
                    cre.m_Attribute.m_listSkillData.Add(skill);
                    cre.m_Attribute.m_listCacheSkillID.Add(skill.n_ID);
                    cre.m_SkillCD.AddCD(skill.n_COOLDOWN);
                }
            }
            cre.m_Attribute.m_listAutoAction = MakeAutoCmd(row.Field<string>("s_ROAMING_MODE"));

            // Preloads the mob's model, its move effect, and the models of mobs its normal attack
            // and skills call or clone; those mobs' own skills are not scanned here.
            AddExtraModelRes(nMobFullID, m_ListPrefabPath);
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", cre.m_sMoveFx));
            foreach (int nExtraID in GetExtraCreID(cre.m_Attribute.m_listCacheSkillID))
            {
                AddExtraModelRes(nExtraID, m_ListPrefabPath);
            }

            // Only joining mobs enter the pool, but every built mob is listed, recorded in the
            // save and counted as an enemy.
            cre.JoinGame = bJoin;
            if (bJoin)
            {
                m_CreaturePool.Add(nSeqID, cre);
            }
            m_ListInitCre.Add(cre);
            m_ListDebugMobID[nSeqID] = nMobFullID;
            ModuleBase<SaveDataMgr>.Instance.AddMob(nSeqID, cre);
            m_EnemyNum++;
            return true;
        }

        private int AssistBossHP()
        {
            SaveDataMgr.AssistInfo info = ModuleBase<SaveDataMgr>.Instance.m_AssistInfo;
            // No assist info gives 0, which turns the boss HP cap off.
            return info == null ? 0 : info.m_nRemainHP;
        }

        /// <summary>
        /// The scene's later waves: the MOB_JOYIN rows named by the scene's n_JOYIN_1..3 come in
        /// as teams 2 to 4, from outside or jumping in.
        /// </summary>
        protected void LoadMobJoinData()
        {
            // Team 2 reads n_JOYIN_1, team 3 reads n_JOYIN_2 and team 4 reads n_JOYIN_3; an ID of
            // 0 or less, or a missing row, skips that team.
            for (int nTeam = 2; nTeam <= 4; nTeam++)
            {
                int nJoinID = m_SceneDataRow.Field<int>("n_JOYIN_" + (nTeam - 1));
                MOB_JOYIN join = nJoinID > 0 ? ConstDataUtil.GetRowData<MOB_JOYIN>(ConstDataTables.MOB_JOYIN, ConstDataUtil.FullToHalf(nJoinID)) : null;
                if (join != null)
                {
                    // Jump waves start on the jump points, and all others start outside.
                    List<int> listBorn = join.n_JOYIN_TYPE == (int)JoinType.Jump ? m_ListBornJump : m_ListBornOutside;
                    CreateMobByBornArea(m_nNewMobID, join.n_MOB_NUM, new List<MOB_JOYIN> { join }, listBorn, nTeam, true);
                }
            }
        }

        /// <summary>The stage's surprise boss (sudden event EventMob, mob n_VALUE_1); true when the player is to be asked.</summary>
        protected bool LoadMobSudden()
        {
            SUDDEN sudden = ModuleBase<SaveDataMgr>.Instance.GetSuddenData((int)SuddenType.EventMob);
            // Nothing happens without a sudden event, or when the mob cannot be built.
            if (sudden == null || !InitMob(m_nNewMobID - 1, sudden.n_VALUE_1, true, 0, (int)BornArea.SuddenPt1))
            {
                return false;
            }
            --m_nNewMobID;
            // InitMob marks only the scene's own boss, so the sudden mob is marked here; its
            // SuddenPt1 born area later makes RegisterAI give it the sudden-event boss type.
            m_CreaturePool[m_nNewMobID].IsBoss = true;
            return true;
        }

        public SKILL_DATA LoadSkillData(int nFullID)
        {
            // IDs of 0 or less return null without a lookup.
            return nFullID <= 0 ? null : ConstDataUtil.GetRowData<SKILL_DATA>(ConstDataTables.SKILL_DATA, ConstDataUtil.FullToHalf(nFullID));
        }

        public CARD_DATA LoadCardData(int nFullID)
        {
            return nFullID <= 0 ? null : ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, ConstDataUtil.FullToHalf(nFullID));
        }

        /// <summary>The skills the cached skills link to (Effect.eLinkTrgEff).</summary>
        public List<int> GetExtraSkillList(CCreature cre)
        {
            List<int> list = new List<int>();
            // Only skills in the cache list are scanned, so passives added by AddPartyCombineSkill
            // count as well.
            foreach (int nSkillID in cre.m_Attribute.m_listCacheSkillID)
            {
                DnmFightModule.AddEffectValues(LoadSkillData(nSkillID), Effect.eLinkTrgEff, list);
            }
            return list;
        }

        /// <summary>The mobs the skills call or clone (Effect.eCallMob, eClone), whose models must be loaded too.</summary>
        public List<int> GetExtraCreID(List<int> listSkillID)
        {
            // Called mobs and clones are both collected for every skill ID given, so
            // AddExtraModelRes can load their models.
            List<int> list = new List<int>();
            foreach (int nSkillID in listSkillID)
            {
                SKILL_DATA skill = LoadSkillData(nSkillID);
                DnmFightModule.AddEffectValues(skill, Effect.eCallMob, list);
                DnmFightModule.AddEffectValues(skill, Effect.eClone, list);
            }
            return list;
        }

        public void AddExtraModelRes(int nCreID, List<string> listPath)
        {
            MOB_DATA row = ConstDataUtil.GetRowData<MOB_DATA>(ConstDataTables.MOB_DATA, ConstDataUtil.FullToHalf(nCreID));
            // A missing row or an empty model adds no path; otherwise the actor and its first
            // texture are added, for model X the path X/X_0.
            string sModel = row == null ? null : row.Field<string>("s_MODEL");
            if (!string.IsNullOrEmpty(sModel))
            {
                listPath.Add(AssetHelper.GetAssetRes("Actor/", sModel));
                listPath.Add(AssetHelper.GetAssetRes("ActorTexture/", string.Format("{0}/{0}_0", sModel)));
            }
        }

        /// <summary>The party's active chemistry skills of this card (keyed by half card ID) become its passives.</summary>
        public void AddPartyCombineSkill(CCreature cre, Dictionary<int, List<int>> dicChemistry)
        {
            List<int> list;
            // Keyed by the card's half ID; the skills also go to the cache list, so later resource
            // and link scans see them.
            if (dicChemistry != null && dicChemistry.TryGetValue(ConstDataUtil.FullToHalf(cre.FullID), out list) && list != null)
            {
                cre.PassiveSkillList.AddRange(list);
                cre.m_Attribute.m_listCacheSkillID.AddRange(list);
            }
        }

        public DnmAIStateMachine RegisterAI(CCreature cre, GameObject actorObj)
        {
            // A null creature, a missing object or an ID already registered returns null and adds
            // nothing.
            if (cre == null || actorObj == null || m_dicAIMap.ContainsKey(cre.ID))
            {
                return null;
            }
            DnmAIStateMachine ai;
            // Positive IDs get the player machine, bosses the boss machine, and other mobs the
            // plain machine.
            if (cre.ID > 0)
            {
                ai = actorObj.AddComponent<DnmMachinePlayer>();
            }
            else if (cre.IsBoss)
            {
                DnmMachineBoss boss = actorObj.AddComponent<DnmMachineBoss>();
                // Boss type: born at SuddenPt1 means sudden event; otherwise assist info present
                // means assist; otherwise it is the scene boss.
                int nType = cre.m_Attribute.m_nIndex == (int)BornArea.SuddenPt1 ? (int)BossType.eSuddenEvent
                    : (ModuleBase<SaveDataMgr>.Instance.m_AssistInfo != null ? (int)BossType.eAssist : (int)BossType.eScene);
                boss.m_BossData = new DnmMachineBoss.BossData { m_PreAvatar = cre.m_Avatar, m_nBossType = nType };
                ai = boss;
            }
            else
            {
                ai = actorObj.AddComponent<DnmAIStateMachine>();
            }
            // Setup runs before the behaviour is linked, and the machine is stored in the map only
            // at the end.
            ai.Setup(cre, actorObj);
            Actor3DBehaviour behaviour = actorObj.GetComponent<Actor3DBehaviour>();
            if (behaviour != null)
            {
                behaviour.m_Machine = ai;
                behaviour.SetAvatar(cre.m_Avatar);
            }
            m_dicAIMap.Add(cre.ID, ai);
            return ai;
        }

        public DnmAIStateMachine GetAIMachine(long nID)
        {
            DnmAIStateMachine ai = null;
            if (m_dicAIMap != null)
            {
                m_dicAIMap.TryGetValue(nID, out ai);
            }
            return ai;
        }

        public void SwitchState(long nID, DnmAISTATE eState)
        {
            DnmAIStateMachine ai = GetAIMachine(nID);
            if (ai != null)
            {
                ai.SwitchState(eState);
            }
        }

        public CCreature GetBoss()
        {
            // FindLast picks the boss built most recently, such as a sudden boss built after the
            // scene's boss.
            return m_ListInitCre == null ? null : m_ListInitCre.FindLast(c => c != null && c.IsBoss);
        }

        public int IsBossEsc()
        {
            CCreature boss = GetBoss();
            if (boss == null)
            {
                return (int)EscStatus.None;
            }
            return boss.IsDead() ? (int)EscStatus.Dead : (int)EscStatus.Exist;
        }

        /// <summary>The first card of a role (ROLE_TYPE flags) not taken yet; each slot is handed out once.</summary>
        public CardSlot GetCardSlot(int nRoleType, List<CardSlot> listSlot)
        {
            // m_GetMemList outlives the call, so a slot once returned is skipped by every later
            // call.
            if (m_GetMemList == null)
            {
                m_GetMemList = new List<CardSlot>();
            }
            foreach (CardSlot slot in listSlot)
            {
                if (slot == null || slot.CurrentItem == null || m_GetMemList.Contains(slot))
                {
                    continue;
                }
                CARD_DATA data = LoadCardData(ConstDataUtil.HalfToFull(slot.CurrentItem.CardID, (int)ConstDataTables.CARD_DATA));
                // Roles are bit flags: a request of 3 matches a card with role 1 or role 2.
                if (data != null && (data.n_ROLE_TYPE & nRoleType) != 0)
                {
                    m_GetMemList.Add(slot);
                    return slot;
                }
            }
            return null;
        }

        /// <summary>
        /// The start points of the party members on the field and, last, of the waiting
        /// supporter; bHint is set when a member starts dead and a live supporter can take a place.
        /// </summary>
        public List<CStartPos> GetStartActorList(out bool bHint)
        {
            bHint = false;
            List<CStartPos> list = new List<CStartPos>();
            CCreature supporter = null;
            foreach (CCreature cre in m_ListInitCre)
            {
                // Mobs (ID 0 or less) and clone models are skipped.
                if (cre == null || cre.ID <= 0 || cre.IsCloneModel)
                {
                    continue;
                }
                if (!cre.JoinGame && cre.m_Attribute.m_nIndex == (int)TEAM.eSupport)
                {
                    // Only the first live waiting supporter is kept; a dead one is passed over.
                    supporter = supporter == null && !cre.IsDead() ? cre : supporter;
                }
                else if (cre.IsDead())
                {
                    bHint = true;
                }
                else if (cre.JoinGame)
                {
                    // Live creatures that have not joined and are not the supporter are left out.
                    list.Add(new CStartPos { m_nID = cre.ID });
                }
            }
            // The hint needs both a dead member and a live supporter.
            bHint = bHint && supporter != null;
            if (supporter != null)
            {
                list.Add(new CStartPos { m_nID = supporter.ID });
            }
            // Start points are handed out in list order, with the supporter last: two members and
            // a supporter take points 0, 1 and 2; entries beyond the point list keep a zero
            // position.
            for (int i = 0; i < list.Count && i < m_ListActorBorn.Count; i++)
            {
                list[i].m_vPos = m_ListActorBorn[i];
            }
            return list;
        }

        public void ResetStartPos(List<CStartPos> list)
        {
            foreach (CStartPos pos in list)
            {
                DnmAIStateMachine ai = GetAIMachine(pos.m_nID);
                if (ai == null || ai.MyCreature == null)
                {
                    continue;
                }
                // Both the machine and the creature's attribute get the position before the
                // creature joins.
                ai.CurPos = pos.m_vPos;
                ai.MyCreature.m_Attribute.m_vCurPos = pos.m_vPos;
                JoinCreature(ai.MyCreature);
            }
        }

        /// <summary>A creature enters the fight: it can be targeted and its circle shows.</summary>
        public void JoinCreature(CCreature cre)
        {
            cre.JoinGame = true;
            // The pool is keyed by creature ID, so a second join overwrites the first, and the
            // same dictionary is shared with every machine through the static field.
            m_CreaturePool[cre.ID] = cre;
            DnmAIStateMachine.m_CreaturePool = m_CreaturePool;
            ActorUIObj ui = Singleton<BattleUIController>.Instance.GetActorUIObj(cre.ID);
            if (ui != null)
            {
                ui.m_bInitActive = true;
                ui.SetActive(true);
            }
        }

        /// <summary>A mob called by a skill (Effect.eCallMob) joins the fight next to its caller.</summary>
        public void CallMob(int nMobID, Vector3 vPos)
        {
            // Uses the next sequence ID and commits it to m_nNewMobID only when the mob is built.
            long nSeqID = m_nNewMobID - 1;
            // Born area 0 has no point, so the mob is first placed at the origin and moved
            // afterwards.
            if (!InitMob(nSeqID, nMobID, true, 0, 0))
            {
                return;
            }
            m_nNewMobID = nSeqID;
            CCreature cre = m_CreaturePool[nSeqID];
            // The spot is a random offset of up to 3 units on x and z from the caller, passed
            // through FixedTouchPoint together with the caller's position.
            cre.m_Attribute.m_vCurPos = Actor3DBehaviour.FixedTouchPoint(vPos, vPos + new Vector3(Random.Range(-3f, 3f), 0f, Random.Range(-3f, 3f)));
            if (CreateActor((int)nSeqID, cre, true, true))
            {
                // Starts the new actor's machine right away with e_StartMachine.
                GetAIMachine(nSeqID).OnNotify((int)NOTIFY.e_StartMachine, 0, 0, 0f);
            }
        }
    }
}
