/*
 * Revives the player side and resets the enemy side for another round, and builds rival and mob
 * creatures for PVP and guild-war battles. DoReliveActor calls ResetMobPos to place living
 * negative-key mobs on born points, then revives each positive-key player machine in m_dicAIMap
 * and restarts the round timers and battle UI. InitGVGRival and InitPVPRival turn server card data
 * plus constant tables into a CPVPMob. Each queues the creature's asset paths in m_ListPrefabPath,
 * registers it in m_CreaturePool and m_ListInitCre, and counts it in m_EnemyNum; LoadGVGRivalParty
 * and LoadPVPRivalParty choose the party cards that feed them. LoadGVGMobDefault and
 * CreateGVGMobByBornArea create mobs through InitMob, counting IDs downward through the shared
 * m_nNewMobID. LoadPVPRivalActiveChemistries adds chemistry skills only to negative-ID creatures
 * already in m_CreaturePool, so it affects only rivals registered before it runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DivinaMProtocol;
using Galnevia.Common;
using Creature;

namespace DnmAI
{
    public partial class DnmAIModule : Singleton<DnmAIModule>
    {
        /// <summary>
        /// Revives every player actor in m_dicAIMap that has a positive key, is a DnmMachinePlayer
        /// with a creature, and is not a clone model. It then clears the fight result, restarts the
        /// run timer, applies the UI controller's fast time scale and selects the next actor.
        /// ResetMobPos runs first, so enemy positions are set before any player is reactivated.
        /// </summary>
        public void DoReliveActor()
        {
            if (m_dicAIMap == null) return;

            ResetMobPos();

            foreach (KeyValuePair<long, DnmAIStateMachine> item in m_dicAIMap)
            {
                // Only positive keys are revived here; ResetMobPos is the method that walks the
                // negative keys.
                if (item.Key <= 0) continue;
                if (item.Value == null) continue;
                DnmMachinePlayer Creator = item.Value as DnmMachinePlayer;
                if (Creator == null) continue;
                CCreature AiCre = Creator.MyCreature;
                if (AiCre == null) continue;
                if (AiCre.IsCloneModel) continue;
                // The dead flag is cleared and HP restored to MaxHP before UpdateLifeBar below, so
                // the bar is redrawn from the full value.
                AiCre.m_Attribute.m_bDead = false;
                AiCre.m_Attribute.m_bJoinGame = true;
                AiCre.m_Attribute.m_nHP = AiCre.MaxHP;
                // The UI object may be absent; when present it is marked active here, but it is
                // switched back off below if the machine has the support start-move-join state.
                ActorUIObj bui = BattleUIController.Instance.GetActorUIObj(AiCre.ID);
                if(bui != null)
                    bui.m_bInitActive = true;
                Creator.m_Behaviour.UpdateLifeBar();
                if (AiCre.m_BuffSet != null)
                {
                    // Buffs removed by DelReliveBuff and all skill cooldowns go before the
                    // prepared skill is reset to the normal attack, so the revived actor starts
                    // with a plain attack queued.
                    AiCre.m_BuffSet.DelReliveBuff();
                }
                
                if (AiCre.m_SkillCD != null)
                {
                    AiCre.m_SkillCD.ClearAllCD();
                }
                AiCre.PrepareSkill = AiCre.GetNormalSkill();
                Creator.m_ActorObj.SetActive(true);
                // The transform snaps to the position stored in the attribute, so the model
                // reappears where m_vCurPos says rather than where it died.
                Creator.m_Behaviour.CachedTransform.localPosition = AiCre.m_Attribute.m_vCurPos;
                // The machine restarts in FIND; when a behaviour exists it also gets an Idle
                // command and OnReCreate, which resets the visible action.
                Creator.SwitchState(DnmAISTATE.e_STATE_FIND);
                if (Creator.m_Behaviour != null)
                {
                    ActorIdleCommand _Command = new ActorIdleCommand();
                    _Command.commandType = ActorCommandType.Idle;
                    Creator.m_Behaviour.DoCmd(_Command);
                    Creator.m_Behaviour.m_Behaviour.OnReCreate();
                }

                // A machine that owns a state named "AIStateSupportStartMoveJoin" does not rejoin
                // at once. Its UI stays inactive, m_bJoinGame is cleared and base updates stop
                // while it runs that state. Its entry is also removed from the shared
                // m_CreaturePool.
                StateCreator.CState theState = null;
                if (Creator.GetState("AIStateSupportStartMoveJoin", out theState))
                {
                    if (bui != null)
                        bui.m_bInitActive = false;
                    AiCre.m_Attribute.m_bJoinGame = false;
                    Creator.m_bRunBaseUpdate = false;
                    Creator.ToNextState(theState, Creator);
                    if (DnmAIStateMachine.m_CreaturePool.ContainsKey(AiCre.ID))
                    {
                        DnmAIStateMachine.m_CreaturePool.Remove(AiCre.ID);
                    }
                }

                // The dead-player count drops once per revived actor and is clamped at zero. With
                // a count of 1 and three revived actors it goes 1→0, then -1→0, then -1→0.
                m_nDeadPlayer--;
                if (m_nDeadPlayer <= 0)
                {
                    m_nDeadPlayer = 0;
                }

                // Only direct children of the actor object are searched. Every UILabel under the
                // first child named "ShowText" is blanked, and the loop stops at that match.
                for (int idx = 0; idx < Creator.m_ActorObj.transform.childCount; ++idx)
                {
                    Transform Child = Creator.m_ActorObj.transform.GetChild(idx);
                    if (Child == null) continue;
                    if (Child.gameObject.name != "ShowText") continue;
                    UILabel[] textLabels = Child.gameObject.GetComponentsInChildren<UILabel>();
                    if (textLabels == null) continue; 
                    if (textLabels.Length <= 0) continue;
                    for (int idx1 = 0; idx1 < textLabels.Length; ++idx1)
                    {
                        textLabels[idx1].text = string.Empty;
                    }
                    break;
                }
            }
            // The end-game timer is reset and then stopped, while the run timer restarts from
            // zero; m_bDoFinal is cleared so the final sequence can run again.
            m_nFightResult = FightResult.eUnknow;
            m_EndGameTimer.Reset();
            m_EndGameTimer.IsStop = true;

            m_fRunGameSec = 0;
            m_RunGameTimer.Start();
            m_bDoFinal = false;
            Time.timeScale = BattleUIController.Instance.FastTimeScale;

            BattleUIController.Instance.OnBattleUISetting();
            BattleUIController.Instance.ResetActorUI();

            // The UI controller picks the next actor; it is clicked, shown and reported through
            // NotifyActorClick with a second argument of 0.
            long nextID = BattleUIController.Instance.GetNextActor();
            BattleUIController.Instance.ClickActorModel(nextID);
            BattleUIController.Instance.ShowUIObject(nextID, true);

            NotifyActorClick(nextID, 0);
        }
        
        //宣告的暫時性怪物位置
        public void ResetMobPos()
        {
            // A living boss is moved to born point 3 unless IsBossEsc returns 2. The other born
            // points are then handed out in a fixed order to living negative-key mobs that are not
            // still waiting to be born.
            bool bSetBossPos = false;
            CCreature Boss = GetBoss();
            if (Boss != null && Boss.IsDead() == false)
            {
                int nEscState = IsBossEsc();
                if (nEscState != 2)
                {
                    DnmAIStateMachine BossMachine = GetAIMachine(Boss.ID);
                    if (BossMachine != null)
                    {
                        BossMachine.CurPos = GetBornPos(3);
                        bSetBossPos = true;
                    }
                }
            }

            // The back row is handed out in the order 6, 2, 5, 1, 4, and point 3 is put first only
            // when the boss did not take it. With the boss placed, the first mob gets 6; without
            // it, the first gets 3 and the second gets 6.
            List<Vector3> vListBornArea = new List<Vector3>();
            vListBornArea.Add(GetBornPos(6));
            vListBornArea.Add(GetBornPos(2));
            vListBornArea.Add(GetBornPos(5));
            vListBornArea.Add(GetBornPos(1));
            vListBornArea.Add(GetBornPos(4));
            if (!bSetBossPos) vListBornArea.Insert(0, GetBornPos(3));

            // Front-row points 7, 10, 8, 11, 9, 12 are used only after the back row is empty. With
            // the boss placed, the sixth eligible non-boss mob is the first to get 7.
            List<Vector3> vListFrontBornArea = new List<Vector3>();
            vListFrontBornArea.Add(GetBornPos(7));
            vListFrontBornArea.Add(GetBornPos(10));
            vListFrontBornArea.Add(GetBornPos(8));
            vListFrontBornArea.Add(GetBornPos(11));
            vListFrontBornArea.Add(GetBornPos(9));
            vListFrontBornArea.Add(GetBornPos(12));

            foreach (KeyValuePair<long, DnmAIStateMachine> item in m_dicAIMap)
            {
                // Zero and positive keys are player machines handled by DoReliveActor, so only
                // negative keys are positioned here.
                if (item.Key >= 0) continue;

                DnmAIStateMachine AiMachine = item.Value;
                if (AiMachine == null) continue;
                CCreature AiCre = AiMachine.MyCreature;
                if (AiCre == null) continue;

                if (AiCre.IsDead()) continue;

                // A mob with WaitBornSec above zero keeps its current state and takes no born
                // point; if that state is AIStateStartMoveJoin, its born timer is restarted.
                if (AiCre.WaitBornSec > 0)
                {
                    StateCreator.CState theState = null;
                    AiMachine.GetCurState(ref theState);
                    if (theState != null)
                    {
                        AIStateStartMoveJoin moveState = theState as AIStateStartMoveJoin;
                        if (moveState != null)
                        {
                            moveState.ResetBornSec();
                        }
                    }
                }
                else
                {
                    // Every other living mob, boss included, is reset to FIND with an Idle command
                    // before the boss check. The boss therefore keeps the position set above and
                    // uses no slot from either list.
                    AiMachine.SwitchState(DnmAISTATE.e_STATE_FIND);
                    if (AiMachine.m_Behaviour != null)
                    {
                        ActorIdleCommand _Command = new ActorIdleCommand();
                        _Command.commandType = ActorCommandType.Idle;
                        AiMachine.m_Behaviour.DoCmd(_Command);
                    }
                    if (AiCre.IsBoss) continue;

                    if (vListBornArea.Count > 0)
                    {
                        // Each slot is taken from the head of the list and removed, so no two mobs
                        // share a point and the list order decides who goes where.
                        AiMachine.CurPos = vListBornArea[0];
                        vListBornArea.RemoveAt(0);
                        Debug.Log(string.Format("AI({0}).CurPos=({1})", item.Key, AiMachine.CurPos));
                    }
                    else if (vListFrontBornArea.Count > 0)
                    {
                        AiMachine.CurPos = vListFrontBornArea[0];
                        vListFrontBornArea.RemoveAt(0);
                        Debug.Log(string.Format("AI({0}).CurPos=({1})", item.Key, AiMachine.CurPos));
                        if (AiMachine.m_Behaviour != null)
                        {
                            ActorMoveCommand _Command = new ActorMoveCommand();
                            _Command.commandType = ActorCommandType.Move;
                            // Front-row mobs are also given a Move command whose target is x 0 and
                            // the mob's CurPosZ.
                            _Command.targetPosition = new Vector2(0, AiMachine.CurPosZ);
                            AiMachine.m_Behaviour.DoCmd(_Command);
                        }
                    }
                    else
                    {
                        // Once both lists are empty, the remaining mobs keep their current CurPos
                        // and are only logged. That happens after 11 non-boss mobs if the boss
                        // took point 3, or after 12 otherwise.
                        Debug.Log(string.Format("Error-------------->AI({0}).CurPos=({1})", item.Key, AiMachine.CurPos));
                    }
                }
            }
        }

        /// <summary>
        /// Builds guild-war rivals from the rival party in GuildWarModule, one attempt per member
        /// slot. On the first pass GetCardSlot is asked with 1, 2, 4, 8 in that order until it
        /// returns a slot; on later passes the order is 4, 8, 2, 1. Each chosen card goes to
        /// InitGVGRival.
        /// </summary>
        private void LoadGVGRivalParty()
        {
            PartyItem MyParty = ModuleBase<GuildWarModule>.Instance.GuildWarRivalParty;
            if (MyParty == null) return;
            List<CardSlot> cardSlotList = MyParty.MemberList;
            if (cardSlotList == null) return;

            Debug.Log("===== PVP Rival Member Number : " + cardSlotList.Count.ToString() + " ======");
            long nLeaderID = 0;
            long nSupporterID = 0;
            if (MyParty.Leader != null)
                nLeaderID = MyParty.Leader.UniqueID;
            if (MyParty.Supporter != null)
                nSupporterID = MyParty.Supporter.UniqueID;

            int nOtherID = 2;
            bool bloadLeader = false;
            for (int idx = 0; idx < cardSlotList.Count; ++idx)
            {
                CardSlot cardSlot = null;
                if (idx == 0)
                {
                    cardSlot = GetCardSlot(1, cardSlotList);
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(2, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(4, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(8, cardSlotList);
                    }
                }
                else
                {
                    cardSlot = GetCardSlot(4, cardSlotList);
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(8, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(2, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(1, cardSlotList);
                    }
                }

                if (cardSlot != null && cardSlot.CurrentItem != null)
                {
                    // Only the first card whose UniqueID equals the leader's becomes index 1 at
                    // m_ListPVPRivalBorn[0]. Other cards take indices counting up from 2. Indices
                    // 2 and 3 use m_ListPVPRivalBorn[idx], and later ones use the fixed point (50,
                    // 0, 5). Example: leader at idx 0 gets index 1; idx 1 gets index 2 at born[1];
                    // idx 2 gets index 3 at born[2]; idx 3 gets index 4 at (50, 0, 5).
                    if (cardSlot.CurrentItem.UniqueID == nLeaderID && !bloadLeader)
                    {
                        InitGVGRival(1, cardSlot.CurrentItem, m_ListPVPRivalBorn[0], true);
                        bloadLeader = true;
                    }
                    else
                    {
                        if (nOtherID > 3)
                        {
                            Vector3 vInitPos = new Vector3(50f, 0f, 5f);
                            InitGVGRival(nOtherID, cardSlot.CurrentItem, vInitPos, true);
                            nOtherID++;
                        }
                        else
                        {
                            InitGVGRival(nOtherID, cardSlot.CurrentItem, m_ListPVPRivalBorn[idx], true);
                            nOtherID++;
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Builds one guild-war rival from server card data and the card and skill tables. It
        /// returns false when nIndex is not positive, the card is null, the table card ID is not
        /// positive, the CARD_DATA row is missing, or a joining creature's ID is already in
        /// m_CreaturePool. Asset paths are queued before that pool check, so a duplicate still
        /// leaves its paths in m_ListPrefabPath.
        /// </summary>
        public bool InitGVGRival(int nIndex, CardItem ServerCardData, Vector3 vPos, bool bJoinGame)
        {
            if (nIndex <= 0) return false;
            if (ServerCardData == null) return false;

            // The table card ID is a fixed 200000 plus the server CardID, so CardID 123 reads row
            // 200123.
            int nHalfCardID = 200000;
            int nRivalCardId = nHalfCardID + ServerCardData.CardID;

            if (nRivalCardId <= 0) return false;

            // The sequence ID is the negated index, so index 1 gives -1; it is stored as
            // m_nIdentify and used for SaveDataMgr below.
            long nNewSeqID = -1 * nIndex;
            CPVPMob Cre = new CPVPMob();
            CARD_DATA constData = LoadCardData(nRivalCardId);
            if (constData == null) { Debug.Log(string.Format("Error: Load CardData({0})", nRivalCardId)); return false; }

            Cre.m_ServerData = ServerCardData;
            Cre.m_ConstData = constData;
            Cre.m_Attribute.m_nIdentify = nNewSeqID;
            Cre.m_Attribute.m_vCurPos = vPos;

            Cre.m_Attribute.m_nIndex = nIndex;
            Cre.m_Attribute.m_nLevel = ServerCardData.Level;

            Cre.m_Avatar.m_nFullID = nRivalCardId;
            Cre.m_Avatar.m_sAtlasName = constData.s_MODEL;

            // The weapon ID is 5100000 plus the half form of the server WeaponID. If that half
            // value is zero or less, the sum is not above the base and the card's default weapon
            // n_DF_WEAPON is used instead.
            int nWeaponBase = 5100000;
            int nWeaponId = nWeaponBase + ConstDataUtil.FullToHalf(ServerCardData.WeaponID);
            if (nWeaponId <= nWeaponBase)
            {
                Cre.m_Avatar.m_nWeaponID = constData.n_DF_WEAPON;
            }
            else
            {
                Cre.m_Avatar.m_nWeaponID = nWeaponId;
            }
            

            Cre.m_Avatar.m_nGrade = ServerCardData.Rare;
            Cre.m_Avatar.m_nGender = constData.n_GENDER;
            // 隨機變身 通過配置決定
            if (constData.n_TEXTURES >= 0) Cre.m_Avatar.m_nGrade = constData.n_TEXTURES + 1;

            // Skill IDs are passed through HalfToFull with length 3 only when positive, or when
            // their slot object exists, so a missing skill stays 0 through the cache list below.
            int nDataLenth = 3;
            int nNoramlAttack = ServerCardData.NormalAttackSkillID;
            int nLeadSkill1ID = ServerCardData.LeadSkill1ID;
            int nActiveSkillID = ServerCardData.ActiveSkillID;
            int nMainSlotSkellID = 0;
            int nSunSlotSkillID = 0;
            if (ServerCardData.MainSlotSkill != null)
            {
                nMainSlotSkellID = ConstDataUtil.HalfToFull(ServerCardData.MainSlotSkill.SkillID, nDataLenth);
            }
            if (ServerCardData.SubSlotSkill != null)
            {
                nSunSlotSkillID = ConstDataUtil.HalfToFull(ServerCardData.SubSlotSkill.SkillID, nDataLenth);
            }

            if (nLeadSkill1ID > 0)
            {
                nLeadSkill1ID = ConstDataUtil.HalfToFull(nLeadSkill1ID, nDataLenth);
            }
            if (nActiveSkillID > 0)
            {
                nActiveSkillID = ConstDataUtil.HalfToFull(nActiveSkillID, nDataLenth);
            }

            if (nNoramlAttack > 0)
            {
                nNoramlAttack = ConstDataUtil.HalfToFull(nNoramlAttack, nDataLenth);
            }

            SKILL_DATA normalAtkSkill = null;
            // The normal attack comes from the ITEM_DATA row of the computed nWeaponId, not from
            // m_nWeaponID. Only when that row or its skill is missing does the card's own
            // normal-attack ID supply it.
            if (nWeaponId > 0)
            {
                var itemData = ConstDataReader.Instance.GetRowByFullID<ITEM_DATA>(nWeaponId);
                if (itemData != null)
                {
                    normalAtkSkill = LoadSkillData(itemData.n_SKILL_ID);
                }
            }
            if (normalAtkSkill == null)
            {
                normalAtkSkill = LoadSkillData(nNoramlAttack);
            }
            Debug.Log(string.Format("nNormalAtk = {0}", normalAtkSkill == null ? 0 : ConstDataUtil.HalfToFull(normalAtkSkill.n_ID, nDataLenth)));
            Cre.m_Attribute.m_NormalAtk = normalAtkSkill;
            Cre.m_Attribute.m_LeadAtk = LoadSkillData(nLeadSkill1ID);
            Cre.m_Attribute.m_SpecialAtk = LoadSkillData(nActiveSkillID);
            // m_listSkillData holds the main-slot skill, then the sub-slot skill. Either entry may
            // be null, and the cooldown loop below skips nulls.
            Cre.m_Attribute.m_listSkillData.Add(LoadSkillData(nMainSlotSkellID));
            Cre.m_Attribute.m_listSkillData.Add(LoadSkillData(nSunSlotSkillID));


            if (Cre.m_Attribute.m_NormalAtk != null)
            {
                // Attack distance comes from the loaded skill's n_MODIFY_RANGE, and nNoramlAttack
                // is rewritten to that skill's full ID. That way the cached ID matches the weapon
                // skill when one was used.
                Cre.m_Attribute.m_nAtkDistance = Cre.m_Attribute.m_NormalAtk.n_MODIFY_RANGE;
                nNoramlAttack = ConstDataUtil.HalfToFull(normalAtkSkill.n_ID, nDataLenth);
            }

            ItemType nItemType = (ItemType)63;
            // Equipment effect IDs for item type 63 are added to both the passive list and the
            // cache list.
            List<int> accSkillList = ServerCardData.GetEQEffectList(nItemType);
            if (accSkillList != null && accSkillList.Count > 0)
            {
                Cre.PassiveSkillList.AddRange(accSkillList);
                Cre.m_Attribute.m_listCacheSkillID.AddRange(accSkillList);
            }

            // The sub-slot skill is always added as a passive, even when it is 0, and ends up in
            // m_listCacheSkillID twice: here and again in the block below.
            Cre.PassiveSkillList.Add(nSunSlotSkillID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nSunSlotSkillID);

            #region 支援啦啦隊加成技能
            //查看是否為支援啦啦隊拼先出的卡加成數值
            int theNormalSupportSkill = ModuleBase<CardModule>.Instance.GetCheerCardSupportSkillIDByCondition(ServerCardData);
            // A positive support skill ID from CardModule is converted to full form and added both
            // as a passive and to the cache.
            if (theNormalSupportSkill > 0)
            {
                theNormalSupportSkill = ConstDataUtil.HalfToFull(theNormalSupportSkill, nDataLenth);
                Cre.PassiveSkillList.Add(theNormalSupportSkill);
                Cre.m_Attribute.m_listCacheSkillID.Add(theNormalSupportSkill);
            }
            #endregion

            // The cache list collects every skill ID, including zeros, plus the extras from
            // GetExtraSkillList. GetExtraCreID reads this list further down to find extra models,
            // so all skills must be cached before the assets are queued.
            Cre.m_Attribute.m_listCacheSkillID.Add(nNoramlAttack);
            Cre.m_Attribute.m_listCacheSkillID.Add(nLeadSkill1ID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nActiveSkillID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nMainSlotSkellID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nSunSlotSkillID);
            List<int> exPresenist = GetExtraSkillList(Cre);//加額外的天賦與加持的部分
            if (exPresenist != null && exPresenist.Count > 0)
            {
                Cre.m_Attribute.m_listCacheSkillID.AddRange(exPresenist);
            }

            // HP and max HP both come from the server card. m_fModelBaseScale is a shared field
            // raised to 1 when it is not positive, before it scales the model rate. Speed and
            // model rate are table values times 0.01: n_SPEED 150 gives 1.5, and n_MODEL_RATE 100
            // with scale 1 gives 1.0.
            Cre.m_Attribute.m_nHP = ServerCardData.HealthPoint;
            Cre.m_BaseData.n_MaxHP = ServerCardData.HealthPoint;
            if (m_fModelBaseScale <= 0) m_fModelBaseScale = 1;
            Cre.m_BaseData.f_SPEED = Cre.m_ConstData.n_SPEED* 0.01f;
            Cre.m_BaseData.n_ROLE_TYPE = Cre.m_ConstData.n_ROLE_TYPE;
            Cre.m_BaseData.n_MAGICAREA = ServerCardData.MagicField;
            Cre.m_BaseData.n_HITRATE = ServerCardData.HitRate;
            Cre.m_BaseData.n_CRI = ServerCardData.CriticalRate;
            Cre.m_BaseData.n_CRI_PROPORTION = ServerCardData.CriticalDamage;
            Cre.m_BaseData.n_ANTICRTHIT = ServerCardData.ResistCritical;
            Cre.m_BaseData.n_DODGE = ServerCardData.Dodge;
            Cre.m_BaseData.f_MODEL_RATE = Cre.m_ConstData.n_MODEL_RATE * 0.01f * m_fModelBaseScale;
            Cre.m_BaseData.f_ACT_SPEED = 1;
            Cre.m_BaseData.n_ATK = ServerCardData.Attack;
            Cre.m_BaseData.n_DEF = ServerCardData.Defence;
            Cre.AutoAI = true;

            Cre.m_Attribute.m_listAutoAction = MakeAutoCmd(Cre.m_ConstData.s_ROAMING_MODE);
            // One cooldown is registered for each non-null skill in m_listSkillData, and then all
            // cooldowns are cleared together.
            foreach (SKILL_DATA item in Cre.m_Attribute.m_listSkillData)
            {
                if (item == null) continue;
                Cre.m_SkillCD.AddCD(item.n_COOLDOWN);
            }
            Cre.m_SkillCD.ClearAllCD();

            int nWeaponType = 0;
            int nWeaponModelID = 0;
            string sWeaponAsset = string.Empty;
            // The weapon asset name, type and model ID are filled through ref parameters from the
            // chosen weapon ID.
            ConstDataUtil.GetWeaponAvatarInfo(Cre.m_Avatar.m_nWeaponID, ref sWeaponAsset, ref nWeaponType, ref nWeaponModelID);

            #region changeload
            // The queued paths are the actor prefab, the move effect, the weapon and its texture
            // "<asset>_<modelId>", four actor textures "<atlas>/<atlas>_0" to "_3", and then any
            // extra models tied to the cached skill IDs.
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Actor/", Cre.m_Avatar.m_sAtlasName));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", Cre.m_ConstData.s_FX_MOVE));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Weapon/", sWeaponAsset));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("WeaponTexture/", sWeaponAsset + "_" + nWeaponModelID));

            for (int nIdx = 0; nIdx <= 3; nIdx++)
            {
                string sTextureName = string.Format("{0}/{0}_{1}", Cre.m_Avatar.m_sAtlasName, nIdx);
                m_ListPrefabPath.Add(AssetHelper.GetAssetRes("ActorTexture/", sTextureName));
            }

            List<int> exModelList = GetExtraCreID(Cre.m_Attribute.m_listCacheSkillID);
            if (exModelList != null)
            {
                for (int idx = 0; idx < exModelList.Count; ++idx)
                {
                    int nExModel = exModelList[idx];
                    AddExtraModelRes(nExModel, m_ListPrefabPath);
                }
            }
            #endregion

            // Only joining creatures go into m_CreaturePool, keyed by Cre.ID. Every creature that
            // gets past that check is added to m_ListInitCre.
            Cre.JoinGame = bJoinGame;
            if (bJoinGame)
            {
                if (m_CreaturePool.ContainsKey(Cre.ID)) return false;
                m_CreaturePool.Add(Cre.ID, Cre);
            }

            m_ListInitCre.Add(Cre);

            // nIndex is known to be positive here, so nNewSeqID is always negative and every
            // guild-war rival is registered with SaveDataMgr.
            if (nNewSeqID < 0)
            {
                SaveDataMgr.Instance.AddMob(nNewSeqID, Cre);
            }

            // m_EnemyNum grows once for each successfully built rival.
            m_EnemyNum++;
            return true;
        }

        /// <summary>
        /// Reads three mob IDs with GetIVariable from keys 368, 369 and 370, and creates each
        /// positive one through InitMob. IDs count down from -1, and an InitMob failure does not
        /// use up an ID. The born index is the list position plus one, even when earlier entries
        /// were skipped. Example: IDs [A, 0, B] that all succeed give A ID -1 at born 1 and B ID -2
        /// at born 3.
        /// </summary>
        private bool LoadGVGMobDefault()
        {
            long nNewSeqID = 0;
            List<int> _defaultMob = new List<int>();
            //加入怪物
            for (int idx = 0; idx < 3; ++idx)
            {
                int nMobID = ConstDataUtil.GetIVariable(368 + idx);
                _defaultMob.Add(nMobID);
            }
            for (int idx = 0; idx < _defaultMob.Count; ++idx)
            {
                int nMobId = _defaultMob[idx];
                if (nMobId <= 0) continue;

                long nNewID = nNewSeqID - 1;
                int nMobBorn = idx + 1;
                bool bResult = InitMob(nNewID, nMobId, true, 0, nMobBorn, null);

                if (bResult)
                {
                    nNewSeqID = nNewID;
                }
                else
                {
                    Debug.Log(string.Format("ERROR !!!!!!!!  InitMob({0}) Born({1})  !!!!!!!!!", nMobId, idx));
                }
                // m_nNewMobID always holds the last ID that succeeded, so CreateGVGMobByBornArea
                // continues below it.
                m_nNewMobID = nNewSeqID;
            }

            // If no mob was created, nNewSeqID is still 0 and the method reports failure.
            if (nNewSeqID >= 0)
            {
                Debug.Log("ERROR !!!!!!!!  No n_MOB_BORN  !!!!!!!!!");
                return false;
            }

            return true;
        }

        /// <summary>
        /// The nNewSeqID argument is overwritten at the start of each pass, and each new ID is
        /// m_nNewMobID minus one. vListMobJoin must hold at least nNum entries. vListBorn must not
        /// be empty when nNum is positive, because the born index is taken modulo its count.
        /// </summary>
        public bool CreateGVGMobByBornArea(long nNewSeqID, int nNum, List<MOB_JOYIN> vListMobJoin, List<int> vListBorn, int nTeam, bool bJoin)
        {
            if (m_ConstScene == null) return false;

            int nBornNum = vListBorn.Count;
            for (int idx = 0; idx < nNum; ++idx)
            {
                nNewSeqID = m_nNewMobID;
                nNewSeqID--;
                MOB_JOYIN MobJoin = null;
                int nMobId = 0;
                nMobId = vListMobJoin[idx].n_MOB_ID;
                MobJoin = vListMobJoin[idx];
                // A non-positive mob ID stops the whole method with false; mobs created on earlier
                // passes stay.
                if (nMobId <= 0)
                {
                    Debug.Log(string.Format("ERROR !!!!!!!!  CreateMobByBornArea({0}) Born({1})  !!!!!!!!!", nMobId, idx));
                    return false;
                }
                // Born points cycle through vListBorn: with points [5, 7] and three mobs, the mobs
                // get 5, 7, 5.
                int nNewBornId = idx % nBornNum;
                int nMobBorn = vListBorn[nNewBornId];
                bool bResult = InitMob(nNewSeqID, nMobId, bJoin, nTeam, nMobBorn, MobJoin);
                if (bResult)
                {
                    // m_nNewMobID only moves on success, so after a failed InitMob the next mob
                    // retries the same ID.
                    m_nNewMobID = nNewSeqID;
                }
                else
                {
                    Debug.Log(string.Format("ERROR !!!!!!!!  CreateMobByBornArea({0}) Born({1})  !!!!!!!!!", nMobId, idx));
                }
            }

            // After the loop, nNewSeqID is the last ID tried. It is negative whenever m_nNewMobID
            // was 0 or less. With nNum 0 it keeps the caller's value.
            if (nNewSeqID >= 0)
            {
                Debug.Log("ERROR !!!!!!!!  No n_MOB_BORN  !!!!!!!!!");
                return false;
            }

            return true;
        }


        /// <summary>
        /// Builds PVP rivals from PVPModule's rival party, using the same GetCardSlot fallback
        /// order as the guild-war loader. Here the loop runs once per entry of m_ListPVPRivalBorn.
        /// Every rival, the leader included, is placed at m_ListPVPRivalBorn[idx], and cards go to
        /// InitPVPRival.
        /// </summary>
        private void LoadPVPRivalParty()
        {
            PartyItem MyParty = ModuleBase<PVPModule>.Instance.rivalParty;
            if (MyParty == null) return;
            List<CardSlot> cardSlotList = MyParty.MemberList;
            if (cardSlotList == null) return;

            Debug.Log("===== PVP Rival Member Number : " + cardSlotList.Count.ToString() + " ======");
            long nLeaderID = 0;
            long nSupporterID = 0;
            long nFriendID = 0;
            if (MyParty.Leader != null)
                nLeaderID = MyParty.Leader.UniqueID;
            if (MyParty.Supporter != null)
                nFriendID = MyParty.Supporter.UniqueID;

            int nOtherID = 2;
            bool bloadLeader = false;
            for (int idx = 0; idx < m_ListPVPRivalBorn.Count; ++idx)
            {
                CardSlot cardSlot = null;

                if (idx == 0)
                {
                    cardSlot = GetCardSlot(1, cardSlotList);
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(2, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(4, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(8, cardSlotList);
                    }
                }
                else
                {
                    cardSlot = GetCardSlot(4, cardSlotList);
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(8, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(2, cardSlotList);
                    }
                    if (cardSlot == null)
                    {
                        cardSlot = GetCardSlot(1, cardSlotList);
                    }
                }



                if (cardSlot != null && cardSlot.CurrentItem != null)
                {
                    // The leader still gets index 1 but keeps its own born point. If the leader is
                    // found at idx 1, the card at idx 0 has already taken index 2, and the leader
                    // becomes index 1 at born[1].
                    if (cardSlot.CurrentItem.UniqueID == nLeaderID && !bloadLeader)
                    {
                        InitPVPRival(1, cardSlot.CurrentItem, m_ListPVPRivalBorn[idx], true);
                        bloadLeader = true;
                    }
                    else
                    {
                        InitPVPRival(nOtherID, cardSlot.CurrentItem, m_ListPVPRivalBorn[idx], true);
                        nOtherID++;
                    }
                }
            }
            
        }

        /// <summary>
        /// Builds a PVP rival the same way as InitGVGRival, with the same failure cases. It also
        /// adds party combine skills, and it does not register the creature with SaveDataMgr.
        /// </summary>
        public bool InitPVPRival(int nIndex, CardItem ServerCardData, Vector3 vPos, bool bJoinGame)
        {
            if (nIndex <= 0) return false;
            if (ServerCardData == null) return false;

            int nHalfCardID = 200000;
            int nRivalCardId = nHalfCardID + ServerCardData.CardID;

            if (nRivalCardId <= 0) return false;

            long nNewSeqID = -1 * nIndex;
            CPVPMob Cre = new CPVPMob();
            CARD_DATA constData = LoadCardData(nRivalCardId);
            if (constData == null) { Debug.Log(string.Format("Error: Load CardData({0})", nRivalCardId)); return false; }

            Cre.m_ServerData = ServerCardData;
            Cre.m_ConstData = constData;
            Cre.m_Attribute.m_nIdentify = nNewSeqID;
            Cre.m_Attribute.m_vCurPos = vPos;

            Cre.m_Attribute.m_nIndex = nIndex;
            Cre.m_Attribute.m_nLevel = ServerCardData.Level;

            Cre.m_Avatar.m_nFullID = nRivalCardId;
            Cre.m_Avatar.m_sAtlasName = constData.s_MODEL;

            int nWeaponBase = 5100000;
            int nWeaponId = nWeaponBase + ConstDataUtil.FullToHalf(ServerCardData.WeaponID);
            if (nWeaponId <= nWeaponBase)
            {
                Cre.m_Avatar.m_nWeaponID = constData.n_DF_WEAPON;
            }
            else
            {
                Cre.m_Avatar.m_nWeaponID = nWeaponId;
            }
            

            Cre.m_Avatar.m_nGrade = ServerCardData.Rare;
            Cre.m_Avatar.m_nGender = constData.n_GENDER;
            // 隨機變身 通過配置決定
            if (constData.n_TEXTURES >= 0) Cre.m_Avatar.m_nGrade = constData.n_TEXTURES + 1;

            int nDataLenth = 3;
            int nNoramlAttack = ServerCardData.NormalAttackSkillID;
            int nLeadSkill1ID = ServerCardData.LeadSkill1ID;
            int nActiveSkillID = ServerCardData.ActiveSkillID;
            int nMainSlotSkellID = 0;
            int nSunSlotSkillID = 0;
            if (ServerCardData.MainSlotSkill != null)
            {
                nMainSlotSkellID = ConstDataUtil.HalfToFull(ServerCardData.MainSlotSkill.SkillID, nDataLenth);
            }
            if (ServerCardData.SubSlotSkill != null)
            {
                nSunSlotSkillID = ConstDataUtil.HalfToFull(ServerCardData.SubSlotSkill.SkillID, nDataLenth);
            }

            if (nLeadSkill1ID > 0)
            {
                nLeadSkill1ID = ConstDataUtil.HalfToFull(nLeadSkill1ID, nDataLenth);
            }
            if (nActiveSkillID > 0)
            {
                nActiveSkillID = ConstDataUtil.HalfToFull(nActiveSkillID, nDataLenth);
            }

            if (nNoramlAttack > 0)
            {
                nNoramlAttack = ConstDataUtil.HalfToFull(nNoramlAttack, nDataLenth);
            }

            SKILL_DATA normalAtkSkill = null;
            if (nWeaponId > 0)
            {
                var itemData = ConstDataReader.Instance.GetRowByFullID<ITEM_DATA>(nWeaponId);
                if (itemData != null)
                {
                    normalAtkSkill = LoadSkillData(itemData.n_SKILL_ID);
                }
            }
            if (normalAtkSkill == null)
            {
                normalAtkSkill = LoadSkillData(nNoramlAttack);
            }
            Debug.Log(string.Format("nNormalAtk = {0}", normalAtkSkill == null ? 0 : ConstDataUtil.HalfToFull(normalAtkSkill.n_ID, nDataLenth)));
            Cre.m_Attribute.m_NormalAtk = normalAtkSkill;
            Cre.m_Attribute.m_LeadAtk = LoadSkillData(nLeadSkill1ID);
            Cre.m_Attribute.m_SpecialAtk = LoadSkillData(nActiveSkillID);
            Cre.m_Attribute.m_listSkillData.Add(LoadSkillData(nMainSlotSkellID));
            Cre.m_Attribute.m_listSkillData.Add(LoadSkillData(nSunSlotSkillID));


            if (Cre.m_Attribute.m_NormalAtk != null)
            {
                Cre.m_Attribute.m_nAtkDistance = Cre.m_Attribute.m_NormalAtk.n_MODIFY_RANGE;
                nNoramlAttack = ConstDataUtil.HalfToFull(normalAtkSkill.n_ID, nDataLenth);
            }

            ItemType nItemType = (ItemType)63;
            List<int> accSkillList = ServerCardData.GetEQEffectList(nItemType);
            if (accSkillList != null && accSkillList.Count > 0)
            {
                Cre.PassiveSkillList.AddRange(accSkillList);
                Cre.m_Attribute.m_listCacheSkillID.AddRange(accSkillList);
            }

            Cre.PassiveSkillList.Add(nSunSlotSkillID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nSunSlotSkillID);

            #region 支援啦啦隊加成技能
            //查看是否為支援啦啦隊拼先出的卡加成數值
            int theNormalSupportSkill = ModuleBase<CardModule>.Instance.GetCheerCardSupportSkillIDByCondition(ServerCardData);
            if (theNormalSupportSkill > 0)
            {
                theNormalSupportSkill = ConstDataUtil.HalfToFull(theNormalSupportSkill, nDataLenth);
                Cre.PassiveSkillList.Add(theNormalSupportSkill);
                Cre.m_Attribute.m_listCacheSkillID.Add(theNormalSupportSkill);
            }
            #endregion


            #region 拼裝獎勵&激活附加
            // Combine skills from the rival's active chemistries are added before the main skill
            // IDs are cached, so they come ahead of those IDs in the cache list.
            AddPartyCombineSkill(Cre, ModuleBase<PVPModule>.Instance.GetPVPRivalActiveChemistries());
            #endregion

            Cre.m_Attribute.m_listCacheSkillID.Add(nNoramlAttack);
            Cre.m_Attribute.m_listCacheSkillID.Add(nLeadSkill1ID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nActiveSkillID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nMainSlotSkellID);
            Cre.m_Attribute.m_listCacheSkillID.Add(nSunSlotSkillID);
            List<int> exPresenist = GetExtraSkillList(Cre);//加額外的天賦與加持的部分
            if (exPresenist != null && exPresenist.Count > 0)
            {
                Cre.m_Attribute.m_listCacheSkillID.AddRange(exPresenist);
            }

            Cre.m_Attribute.m_nHP = ServerCardData.HealthPoint;
            Cre.m_BaseData.n_MaxHP = ServerCardData.HealthPoint;
            if (m_fModelBaseScale <= 0) m_fModelBaseScale = 1;
            Cre.m_BaseData.f_SPEED = Cre.m_ConstData.n_SPEED * 0.01f;
            Cre.m_BaseData.n_ROLE_TYPE = Cre.m_ConstData.n_ROLE_TYPE;
            Cre.m_BaseData.n_MAGICAREA = ServerCardData.MagicField;
            Cre.m_BaseData.n_HITRATE = ServerCardData.HitRate;
            Cre.m_BaseData.n_CRI = ServerCardData.CriticalRate;
            Cre.m_BaseData.n_CRI_PROPORTION = ServerCardData.CriticalDamage;
            Cre.m_BaseData.n_ANTICRTHIT = ServerCardData.ResistCritical;
            Cre.m_BaseData.n_DODGE = ServerCardData.Dodge;
            Cre.m_BaseData.f_MODEL_RATE = Cre.m_ConstData.n_MODEL_RATE * 0.01f * m_fModelBaseScale;
            Cre.m_BaseData.f_ACT_SPEED = 1;
            Cre.m_BaseData.n_ATK = ServerCardData.Attack;
            Cre.m_BaseData.n_DEF = ServerCardData.Defence;
            Cre.AutoAI = true;

            Cre.m_Attribute.m_listAutoAction = MakeAutoCmd(Cre.m_ConstData.s_ROAMING_MODE);
            foreach (SKILL_DATA item in Cre.m_Attribute.m_listSkillData)
            {
                if (item == null) continue;
                Cre.m_SkillCD.AddCD(item.n_COOLDOWN);
            }
            Cre.m_SkillCD.ClearAllCD();

            int nWeaponType = 0;
            int nWeaponModelID = 0;
            string sWeaponAsset = string.Empty;
            ConstDataUtil.GetWeaponAvatarInfo(Cre.m_Avatar.m_nWeaponID, ref sWeaponAsset, ref nWeaponType, ref nWeaponModelID);

            #region changeload
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Actor/", Cre.m_Avatar.m_sAtlasName));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", Cre.m_ConstData.s_FX_MOVE));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Weapon/", sWeaponAsset));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("WeaponTexture/", sWeaponAsset + "_" + nWeaponModelID));

            for (int nIdx = 0; nIdx <= 3; nIdx++)
            {
                string sTextureName = string.Format("{0}/{0}_{1}", Cre.m_Avatar.m_sAtlasName, nIdx);
                m_ListPrefabPath.Add(AssetHelper.GetAssetRes("ActorTexture/", sTextureName));
            }

            List<int> exModelList = GetExtraCreID(Cre.m_Attribute.m_listCacheSkillID);
            if (exModelList != null)
            {
                for (int idx = 0; idx < exModelList.Count; ++idx)
                {
                    int nExModel = exModelList[idx];
                    AddExtraModelRes(nExModel, m_ListPrefabPath);
                }
            }
            #endregion

            Cre.JoinGame = bJoinGame;
            if (bJoinGame)
            {
                if (m_CreaturePool.ContainsKey(Cre.ID)) return false;
                m_CreaturePool.Add(Cre.ID, Cre);
            }

            m_ListInitCre.Add(Cre);

            m_EnemyNum++;
            return true;
        }

        /// <summary>
        /// For each creature in m_CreaturePool with a negative ID, the half card ID is looked up in
        /// the rival's chemistry map. Any listed skills are appended to PassiveSkillList.
        /// </summary>
        private void LoadPVPRivalActiveChemistries()
        {
            Dictionary<int, List<int>> ChemistriesList = ModuleBase<PVPModule>.Instance.GetPVPRivalActiveChemistries();
            if (ChemistriesList != null)
            {
                foreach (KeyValuePair<long, CCreature> item in m_CreaturePool)
                {
                    CCreature att = item.Value;
                    if (att == null) continue;
                    if (att.ID >= 0) continue;

                    int nCardID = ConstDataUtil.FullToHalf(att.FullID);
                    bool bHasKey = ChemistriesList.ContainsKey(nCardID);
                    if (!bHasKey) continue;
                    List<int> ChemistriesSKil = ChemistriesList[nCardID];
                    if(ChemistriesSKil == null) continue;
                    if(ChemistriesSKil.Count <= 0) continue;
                    if (att.PassiveSkillList == null) continue;
                    att.PassiveSkillList.AddRange(ChemistriesSKil);
                    // The whole passive list is appended to the cache, not just the new skills.
                    // Passives [a, b] plus chemistry [c] add a, b and c to m_listCacheSkillID.
                    att.m_Attribute.m_listCacheSkillID.AddRange(att.PassiveSkillList);
                }
            }
        }
    }
}
