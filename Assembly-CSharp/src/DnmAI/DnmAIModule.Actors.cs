/*
 * Runs the battle start sequence and builds the actors that take part in it. A boss cut-in, or its
 * absence, leads to OnBossInEnd, which shows the battle-start banner; its callback
 * ShowBattleStartFinish starts the state machines and the run timer, and it does nothing once that
 * timer is already running. InitActor turns server card data into a CActor, fills in its stats,
 * skills, passives and asset paths, and adds it to the shared lists and to m_CreaturePool.
 * CreateActor and AddActorObjInScene then read that creature data (atlas name, position, base
 * data) to instantiate the model and attach HP bars, a behaviour and a registered AI. Mobs come in
 * through CreateMobByBornArea with descending sequence IDs, and the static circle and label
 * helpers add debug visuals to actors.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Module_Syntax;

using Galnevia.Common;
using JsonFx.Json;
using Core3D;
using Creature;
using DivinaMProtocol;

namespace DnmAI
{
    public partial class DnmAIModule : Singleton<DnmAIModule>
    {
        public void OnPlayCutIn()
        {
            // When a boss cut-in is pending, the intro waits for the cut-in controller. Otherwise
            // the banner step runs at once.
            if (m_bWaitBossCutIn)
            {
                BossCutInController.Instance.StartCutIn();
            }
            else
            {
                OnBossInEnd();
            }
        }

        public void OnPlayCutInEnd()
        {
            // Forwards the scene's boss-in type and value to the AI state machines as a CUT_IN
            // notification.
            NotifyMachine(DnmAIStateMachine.AI_NOTIFY_TYPE.CUT_IN, m_ConstScene.n_BOSS_IN_TYPE, m_ConstScene.n_VALUE);
        }

        public void OnBossInEnd()
        {
            // Clicks are turned off while the battle-start banner plays. The flag that the banner
            // gets tells it whether a boss cut-in came before it.
            UIHelper.UseClick = false;
            BattleUIController.Instance.ShowBattleStart(m_bWaitBossCutIn, ShowBattleStartFinish);
        }

        void ShowBattleStartFinish(IOperation op)
        {
            // The run timer is started at the end of this method, so a running timer means startup
            // has already finished. The early return keeps a second callback from starting the
            // machines and resetting the timer again.
            if (m_RunGameTimer.IsEnable())
            {
                Debug.Log("------------------!!!!!! ShowBattleStartFinish m_RunGameTimer.IsEnable() = true !!!!!!-----------------");
                return;
            }

            // The battle-start effect is only needed for the banner, so it is unloaded before the
            // unused-asset sweep runs.
            AssetManager.Instance.UnloadAsset(AssetHelper.GetFX(ModuleBase<BattleModule>.Instance.BattleStartFxName), true);
            Resources.UnloadUnusedAssets();
            Debug.Log("------------------ShowBattleStartFinish-----------------");
            StartMachine();
            ModuleBase<SaveDataMgr>.Instance.DoLoadBattleSetting();
            BattleUIController.Instance.RefreshFullAutoUI(BattleUIController.Instance.m_bFullAuto);
            BattleUIController.Instance.ActorSeclectNext();

            // The bottom-right panel is switched on only for battle types other than PVP and GVG.
            if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.PVP)
            {
            }
            else if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.GVG)
            {
                //do nothing
            }
            else
            {
                NGUITools.SetActive(BattleUIController.Instance.m_BottomRight, true);
            }

            //--------------------------------------------
            BattleUIController.Instance.OnTweenYGroupActorUI();

            //--------------------------------------------			
            BattleUIController.Instance.OnNotifyCheck();

            //--------------------------------------------		
            int nFF = BattleUIController.Instance.FastMultiple;
            // The saved fast-forward multiple is applied again from zero, one step per call. For
            // example, a saved value of 2 becomes 0, and then OnRefreshFastForward(1) is called
            // twice.
            BattleUIController.Instance.FastMultiple = 0;
            for (int i = 1; i <= nFF; i++)
            {
                BattleUIController.Instance.OnRefreshFastForward(1);
            }
            
            // Elapsed run time starts from zero at the moment the timer starts, so it does not
            // count the intro.
            m_fRunGameSec = 0;
            m_RunGameTimer.Start();

            Debug.Log("------------------m_RunGameTimer.Start()-----------------");
        }

        /// <summary>
        /// Looks up the pooled prefab for the creature's atlas name. If it is missing, a fixed
        /// fallback model is loaded. When bAddInScene is false, the method only checks that a
        /// prefab can be found and places nothing in the scene.
        /// </summary>
        public bool CreateActor(int nIndex, CCreature NewCreature, bool bJoinGame, bool bAddInScene)
        {
            if (NewCreature == null)
            {
                return false;
            }

            //--------------------------------------
            long nMobID = NewCreature.m_Attribute.m_nIdentify;

            string sName = NewCreature.m_Avatar.m_sAtlasName;
            GameObject ActorPrefab = ObjectPoolManager.Instance.GetPrefab<GameObject>(sName);
            if (ActorPrefab == null)
            {
                Debug.Log(string.Format("ERROR 找不到 {0} 的Prefab檔案", sName));
                // The fallback model has its own proportions, so the creature's model rate is
                // forced to 1. Otherwise the card's scale would be applied to a model it was not
                // set for.
                ActorPrefab = ResourcesManager.LoadModelPrefab("MM028");
                if (NewCreature.m_BaseData != null)
                {
                    NewCreature.m_BaseData.f_MODEL_RATE = 1f;
                }

                if (ActorPrefab == null)
                {
                    return false;
                }
            }

            if (bAddInScene == false)
            {
                // Returning true here means "a prefab exists", not "the actor was created".
                return true;
            }

            AddActorObjInScene(ActorPrefab, NewCreature, bJoinGame);

            return true;
        }

		protected virtual Actor3DBehaviour CreateActor3DBehaviour(GameObject attachedObject)
		{
			return attachedObject.AddComponent<Actor3DBehaviour>();
		}
		
        /// <summary>
        /// Instantiates the prefab under this module and then wires it up in order: HP bar,
        /// Actor3DBehaviour, adapter, transform, AI registration, move effect, avatar and life bar.
        /// Returns false on the first missing piece.
        /// </summary>
        public bool AddActorObjInScene(GameObject ActorPrefab, CCreature NewCre, bool bJoinGame)
        {
            //-----------------------------------
            // Create Actor Object
            if (ActorPrefab == null)
            {
                return false;
            }
            if (NewCre == null)
            {
                return false;
            }

            GameObject ActorObj = NGUITools.AddChild(this.gameObject, ActorPrefab);
            if (ActorObj == null)
            {
                return false;
            }

            // An identify value of 1 marks the creature whose object becomes the UI's main
            // character.
            if (NewCre.m_Attribute.m_nIdentify == 1)
            {
                BattleUIController.Instance.MainChar = ActorObj;
            }

            // The object name carries the creature ID, for example "Actor12" for ID 12.
            ActorObj.name = "Actor" + NewCre.ID;
            //----------
            ActorObj.BroadcastMessage("SetModelName", ActorPrefab.name, SendMessageOptions.DontRequireReceiver);

            // Attach HP Bar
            TimerBar hp_bar = null;
            // Clone models get no HP bar. Positive IDs get the actor bar and a focus scale tween.
            // Zero or negative IDs, which is how CreateMobByBornArea numbers its mobs, get the mob
            // bar.
            if (NewCre.IsCloneModel)
            {
                hp_bar = null;
            }
            else if (NewCre.ID > 0)
            {
                hp_bar = Attach_HP_BAR(ActorObj, "HP_BAR_ACTOR", NewCre.m_BaseData.f_MODEL_RATE);
                PlayCtrller.Instance.AddTwScaleForFocus(ActorObj);
            }
            else
            {
                hp_bar = Attach_HP_BAR(ActorObj, "HP_BAR_MOB", NewCre.m_BaseData.f_MODEL_RATE);
            }

            // Add action control behaviour && state machine
			Actor3DBehaviour behaviour = CreateActor3DBehaviour(ActorObj);
			behaviour.moveSpeed = NewCre.m_BaseData.f_SPEED;
			behaviour.m_LifeBar = hp_bar;
			behaviour.SetListenEvent(ActorObj);

            // A bar whose object is missing is still assigned to the behaviour, but its
            // denominator and transform are only set when the object exists.
            if (hp_bar != null && hp_bar.m_BarObj)
            {
                hp_bar.m_fDenominator = NewCre.MaxHP;
                behaviour.m_HPBarTrans = hp_bar.m_BarObj.transform;
            }

            // The state machine drives the behaviour through this adapter, which is assigned to
            // AI.m_Behaviour after registration.
            ActorBehaviourAdapter behaviourAdapter = new ActorBehaviourAdapter();
            behaviourAdapter.SetBehaviour(behaviour);

            // Tune transform
            Vector3 vTarget = new Vector3(0, 0, -18f);
            Vector3 vMyPos = NewCre.m_Attribute.m_vCurPos;
            Vector3 vSetPos = new Vector3(vMyPos.x, vMyPos.y, vMyPos.z);
            Vector3 vAngle = vTarget - vSetPos;
            float fRate = NewCre.m_BaseData.f_MODEL_RATE;
			
            behaviour.CachedTransform.localPosition = vSetPos;
            behaviour.CachedTransform.localRotation = Quaternion.LookRotation(vAngle);
            // Scaling Vector3.one by (fRate, fRate, fRate) gives a uniform scale. A model rate of
            // 1.2 gives (1.2, 1.2, 1.2).
            behaviour.CachedTransform.localScale = Vector3.Scale(Vector3.one, new Vector3(fRate, fRate, fRate));

            // Join Game, Register AI
            DnmAIStateMachine AI = RegisterAI(NewCre, ActorObj);
            if (AI == null)
            {
                string sLog = string.Format("RegisterAI{0} false", NewCre.ID);
                Debug.Log(sLog);
                return false;
            }

            AI.m_Behaviour = behaviourAdapter;
            //---------------------------------
            if (bJoinGame)
            {
                // m_CreaturePool is static on DnmAIStateMachine, so any actor that joins the game
                // points every state machine at this module's pool.
                DnmAIStateMachine.m_CreaturePool = m_CreaturePool;
            }

            //---------------------------------
            behaviour.AddMoveEffect(NewCre.MoveEffect);

            // The avatar is built from the grade, model, gender and weapon values that the
            // behaviour holds itself.
            behaviour.InitAvatar(behaviour.ActorGrade, behaviour.ActorModelName, behaviour.ActorGender, behaviour.ActorWeaponID);

            behaviour.UpdateLifeBar(true);

            return true;
        }

        /// <summary>
        /// Creates the HP bar and the damage bar as children of the actor and wraps them in a
        /// TimerBar. Both bars start hidden. Returns null as soon as a prefab or child cannot be
        /// created.
        /// </summary>
        public TimerBar Attach_HP_BAR(GameObject actorObj, string sHPPrefab, float modelScale)
        {
            // Get HP BAR
            if (string.IsNullOrEmpty(sHPPrefab))
            {
                return null;
            }

            GameObject objHPPrefab = ResourcesManager.LoadActorComponent(sHPPrefab);
            if (objHPPrefab == null)
            {
                return null;
            }

            GameObject objDamagePrefab = ResourcesManager.LoadActorComponent("HP_BAR_DAMAGE");
            if (objDamagePrefab == null)
            {
                return null;
            }

            GameObject goHP_Bar = NGUITools.AddChild(actorObj, objHPPrefab);
            if (goHP_Bar == null)
            {
                return null;
            }

            GameObject goDamageBar = NGUITools.AddChild(actorObj, objDamagePrefab);
            if (goDamageBar == null)
            {
                return null;
            }

            // The bars are children of the scaled model, so their scale is divided by the model
            // rate to keep the same on-screen size. A model rate of 2 gives 0.0065 instead of
            // 0.013. The height of 8.76 is in the model's local units, so it moves up and down
            // with the model's scale.
            float rate = 0.013f / modelScale;
            goHP_Bar.transform.localScale = Vector3.one * rate;
            goHP_Bar.transform.localPosition = new Vector3(0, 8.76f, 0);
            goDamageBar.transform.localScale = Vector3.one * rate;
            goDamageBar.transform.localPosition = new Vector3(0, 8.76f, 0);

            // Attach Camera For Billboard script
            Billboard board = actorObj.GetComponentInChildren<Billboard>();
            if (board != null)
            {
                board.m_Camera = m_3DCamera;
            }

            Billboard myBoard = goDamageBar.GetComponent<Billboard>();
            if (myBoard != null)
            {
                myBoard.m_Camera = m_3DCamera;
            }

            //------------------------
            UISprite[] uiSpriteArray = actorObj.GetComponentsInChildren<UISprite>();
            // The offset is the team size times the number of sprites under this actor, and the
            // new bars are counted too. With 3 players, 2 enemies and 4 sprites, every sprite's
            // depth goes up by 20.
            int nDepthOffset = (m_PlayerNum + m_EnemyNum) * uiSpriteArray.Length;

            foreach (UISprite uiSprite in uiSpriteArray)
            {
                uiSprite.depth += nDepthOffset;
            }

            UISlider hp_bar = goHP_Bar.GetComponent<UISlider>();
            UISlider damage_bar = goDamageBar.GetComponent<UISlider>();

            //------------------------
            TimerBar timerBar = new TimerBar();
            timerBar.Slider = hp_bar;
            timerBar.DamageSlder = damage_bar;
            timerBar.m_Label = goHP_Bar.GetComponentInChildren<UILabel>();
            timerBar.m_BarObj = goHP_Bar;

            NGUITools.SetActive(goHP_Bar, false);
            NGUITools.SetActive(goDamageBar, false);

            return timerBar;
        }

        /// <summary>
        /// Returns the hate-value label under the actor. An existing child of that name is reused,
        /// so repeated calls do not stack labels. Otherwise the label is created from the DebugUI
        /// resource about 10.5 units above the actor, with its Billboard set to the module's 3D
        /// camera.
        /// </summary>
        public static UILabel Attach_Label_HateValue(GameObject actorObj)
        {
            if (actorObj == null)
            {
                return null;
            }

            GameObject label = actorObj.FindInChild("Label - HateValue");
            if (label != null)
            {
                return label.GetComponent<UILabel>();
            }

            // Create hate value with text and background
            GameObject objPrefab = ResourcesManager.LoadPreRes("DebugUI/" + "Label - HateValue") as GameObject;
            if (objPrefab == null)
            {
                return null;
            }

            GameObject objLabel = NGUITools.AddChild(actorObj, objPrefab);
            if (objLabel == null)
            {
                return null;
            }

            objLabel.name = "Label - HateValue";
            objLabel.transform.localScale = Vector3.one;
            objLabel.transform.localPosition = new Vector3(0, 10.5f, 0);

            Billboard myBoard = objLabel.GetComponentInChildren<Billboard>();
            if (myBoard != null)
            {
                myBoard.m_Camera = DnmAIModule.Instance.m_3DCamera;
            }

            return objLabel.GetComponent<UILabel>();
        }

        /// <summary>
        /// Adds a hidden, closed circle of radius fR in the actor's local XZ plane, drawn with a
        /// LineRenderer. An actor that already has a LineRenderer is left alone, so a later call
        /// with a different radius changes nothing.
        /// </summary>
        public static void AddCircle(GameObject actorObj, float fR)
        {
            LineRenderer cirLine = actorObj.GetComponent<LineRenderer>();
            if (cirLine != null)
            {
                return;
            }

            float fPI = (float)Math.PI;
            float fAngStep = 0.1f;
            // nStep is (int)(6.2832 / 0.1) = 62 vertices.
            int nStep = (int)(2.0f * fPI / fAngStep);

            // create renderer for diplaying a line circle
            Color c1 = new Color(1, 1, 1, 1);
            Color c2 = new Color(1, 1, 1, 1);
            cirLine = actorObj.AddComponent<LineRenderer>();
            cirLine.material = new Material(Shader.Find("Particles/Additive"));
            cirLine.useWorldSpace = false;
            cirLine.enabled = false;
            cirLine.SetColors(c1, c2);
            cirLine.SetWidth(0.2f, 0.2f);
            cirLine.SetVertexCount(nStep);

            int k = 0;
            // The float loop runs for f = 0, 0.1, ... 6.2, which is 63 values. The k cap stops the
            // 63rd point from being written past the 62 vertices.
            for (float f = 0.0f; f < 2 * fPI; f += 0.1f)
            {
                if (k >= 62)
                {
                    break;
                }

                // The points are placed on an angle step of 0.1 radians. With fR = 2, the first
                // point is (2, 0, 0) and the second is about (1.99, 0, 0.2).
                float x = fR * Mathf.Cos(f);
                float z = fR * Mathf.Sin(f);

                Vector3 pos = new Vector3(x, 0, z);
                cirLine.SetPosition(k, pos);
                k++;
            }
        }

        /// <summary>
        /// Adds scan circles to every registered AI whose creature ID is positive and whose
        /// creature exists, which leaves out mobs. By default each circle uses the creature's
        /// RadiusScan. A positive fSetR replaces it for all of them.
        /// </summary>
        public static void AddCircle(float fSetR = 0)
        {
            var it = Singleton<DnmAIModule>.Instance.m_dicAIMap.GetEnumerator();
            while (it.MoveNext())
            {
                DnmAIStateMachine AI = it.Current.Value;
                if (AI == null)
                {
                    continue;
                }

                if (AI.MyCreatureID <= 0)
                {
                    continue;
                }

                if (AI.MyCreature == null)
                {
                    continue;
                }

                float fR = AI.MyCreature.RadiusScan;
                if (fSetR > 0)
                {
                    fR = fSetR;
                }

                AddCircle(AI.m_ActorObj, fR);
            }
        }

        /// <summary>
        /// Shows or hides a circle created by AddCircle. If none was added, nothing happens.
        /// </summary>
        public static void EnableCircle(GameObject actorObj, bool bEnable)
        {
            LineRenderer cirLine = actorObj.GetComponent<LineRenderer>();
            if (cirLine == null)
            {
                return;
            }

            cirLine.enabled = bEnable;
        }

        public static void AddTargetLine(DnmAIStateMachine MyAI)
        {
        }

        /// <summary>
        /// Builds a CActor from server card data: identity, position, look, skills, passives, stats
        /// and the list of assets to preload. It then records the actor in the module's lists.
        /// Returns null for a non-positive index, missing card data, a missing card table row or a
        /// duplicate joined ID.
        /// </summary>
        public virtual CActor InitActor(int nIndex, CardItem ServerCardData, Vector3 vPos, bool bJoinGame)
        {
            if (nIndex <= 0)
            {
                return null;
            }
            if (ServerCardData == null)
            {
                return null;
            }

            int nCardBaseID = 200000;

            // The table row ID is the card ID plus a fixed base. For example, card 15 gives
            // 200015.
            int nCardID = nCardBaseID + ServerCardData.CardID;
            if (nCardID <= 0)
            {
                return null;
            }

            // The battle unique ID defaults to the card's UniqueID. If it is still not positive,
            // the slot index becomes the actor ID.
            if (ServerCardData.BattleGameUniqueID == 0)
            {
                ServerCardData.BattleGameUniqueID = ServerCardData.UniqueID;
            }
            long nActorID = ServerCardData.BattleGameUniqueID;


            CActor ActorInfo = new CActor();
            CARD_DATA ConstData = LoadCardData(nCardID);

            if (nActorID <= 0)
            {
                nActorID = nIndex;
            }

            if (ConstData == null)
            {
                Debug.Log(string.Format("Error: Load CardData({0})", nCardID));
                return null;
            }

            //---------------------------------
            // Backup Q's Info
            int nCurHP = 0;
            // Save data is looked up by the final actor ID. Its HP is applied after the server HP
            // is set further down, so a saved value takes priority.
            ActorSaveData actorSaveData = ModuleBase<SaveDataMgr>.Instance.GetActorSaveData(nActorID);
            if (actorSaveData != null)
            {
                nCurHP = actorSaveData.m_nHP;
            }

            ActorInfo.m_ServerData = ServerCardData;
            ActorInfo.m_ConstData = ConstData;
            //---------------------------------
            // Creature
            ActorInfo.m_Attribute.m_nIdentify = nActorID;
            ActorInfo.m_Attribute.m_vCurPos = vPos;
            ActorInfo.m_Attribute.m_nIndex = nIndex;
            ActorInfo.m_Attribute.m_nLevel = ServerCardData.Level;
            //---------------------------------
            // Avatar (Look)
            ActorInfo.m_Avatar.m_nFullID = nCardID;
            ActorInfo.m_Avatar.m_sAtlasName = ConstData.s_MODEL;
            int nWeaponBaseID = 5100000;
            // A converted weapon ID of zero or less leaves nWeaponID at or below the base, so the
            // card table's default weapon is used for the avatar. Any larger value is used as the
            // avatar weapon.
            int nWeaponID = nWeaponBaseID + ConstDataUtil.FullToHalf(ServerCardData.WeaponID);
            if (nWeaponID <= nWeaponBaseID)
            {
                ActorInfo.m_Avatar.m_nWeaponID = ConstData.n_DF_WEAPON;
            }
            else
            {
                ActorInfo.m_Avatar.m_nWeaponID = nWeaponID;
            }
            ActorInfo.m_Avatar.m_nGrade = ServerCardData.Rare;
            ActorInfo.m_Avatar.m_nGender = ConstData.n_GENDER;
            // A non-negative n_TEXTURES replaces the card rarity as the avatar grade. For example,
            // 0 gives grade 1.
            if (ConstData.n_TEXTURES >= 0)
            {
                ActorInfo.m_Avatar.m_nGrade = ConstData.n_TEXTURES + 1;
            }
            // Voices are gathered only when the list does not exist yet. Blank entries are
            // skipped, so the list can hold zero, one or two names.
            if (ActorInfo.m_Attribute.m_listVoice == null)
            {
                ActorInfo.m_Attribute.m_listVoice = new List<string>();
                if (ComMethod.StrIsNullCheck(ConstData.s_VOICE_1) == false)
                {
                    ActorInfo.m_Attribute.m_listVoice.Add(ConstData.s_VOICE_1);
                }
                if (ComMethod.StrIsNullCheck(ConstData.s_VOICE_2) == false)
                {
                    ActorInfo.m_Attribute.m_listVoice.Add(ConstData.s_VOICE_2);
                }
            }


            //---------------------------------
            // Skill
            int nDigit3 = 3;

            int nAtkID = ServerCardData.NormalAttackSkillID;
            int nLeaderID = 0;
            int nSpecialID = ServerCardData.ActiveSkillID;
            int nSupportID_M = 0;
            int nSupportID_S = 0;

            // Only slot 1 and slot 4 get a leader skill. Slot 1 reads the party's second-skill
            // flag and slot 4 reads the friend's flag. Without battle info, the leader ID stays 0.
            if (nIndex == 1)
            {
                if (ModuleBase<BattleModule>.Instance.CurrentBattleInfo != null)
                {
                    nLeaderID = ServerCardData.LeaderSkillNow(ModuleBase<BattleModule>.Instance.CurrentBattleInfo.usePartySecondSkill);
                }
            }
            else if (nIndex == 4)
            {
                if (ModuleBase<BattleModule>.Instance.CurrentBattleInfo != null)
                {
                    nLeaderID = ServerCardData.LeaderSkillNow(ModuleBase<BattleModule>.Instance.CurrentBattleInfo.useFriendSecondSkill);
                }
            }

            // Slot skills are always converted. The leader, special and attack IDs are converted
            // only when they are positive, so a 0 stays 0.
            if (ServerCardData.MainSlotSkill != null)
            {
                nSupportID_M = ConstDataUtil.HalfToFull(ServerCardData.MainSlotSkill.SkillID, nDigit3);
            }
            if (ServerCardData.SubSlotSkill != null)
            {
                nSupportID_S = ConstDataUtil.HalfToFull(ServerCardData.SubSlotSkill.SkillID, nDigit3);
            }
            if (nLeaderID > 0)
            {
                nLeaderID = ConstDataUtil.HalfToFull(nLeaderID, nDigit3);
            }
            if (nSpecialID > 0)
            {
                nSpecialID = ConstDataUtil.HalfToFull(nSpecialID, nDigit3);
            }
            if (nAtkID > 0)
            {
                nAtkID = ConstDataUtil.HalfToFull(nAtkID, nDigit3);
            }

            SKILL_DATA SkillAtk = null;
            // The skill of the weapon item is used as the normal attack when the lookup succeeds.
            // Otherwise the card's own normal attack skill is loaded.
            if (nWeaponID > 0)
            {
                ITEM_DATA WeaponItem = ConstDataReader.Instance.GetRowByFullID<ITEM_DATA>(nWeaponID);
                if (WeaponItem != null)
                {
                    SkillAtk = LoadSkillData(WeaponItem.n_SKILL_ID);
                }
            }
            if (SkillAtk == null)
            {
                SkillAtk = LoadSkillData(nAtkID);
            }
            int nNormalAtk = SkillAtk == null ? 0 : ConstDataUtil.HalfToFull(SkillAtk.n_ID, nDigit3);
            Debug.Log(string.Format("nNormalAtk = {0}", nNormalAtk));

            ActorInfo.m_Attribute.m_NormalAtk = SkillAtk;
			ActorInfo.m_Attribute.m_LeadAtk = LoadSkillData(nLeaderID);
            ActorInfo.m_Attribute.m_SpecialAtk = LoadSkillData(nSpecialID);
            // The main slot skill goes into m_listSkillData even if it loads as null. The cooldown
            // loop below skips null entries.
            ActorInfo.m_Attribute.m_listSkillData.Add(LoadSkillData(nSupportID_M));

            if (ActorInfo.m_Attribute.m_NormalAtk != null)
            {
                ActorInfo.m_Attribute.m_nAtkDistance = ActorInfo.m_Attribute.m_NormalAtk.n_MODIFY_RANGE;
                // nAtkID is taken again from the skill actually chosen, so the cached IDs list the
                // weapon skill when that one replaced the card's attack.
                nAtkID = ConstDataUtil.HalfToFull(SkillAtk.n_ID, nDigit3);
            }

            //---------------------------------
            const ItemType passiveType = ItemType.ITEM_SLOT_5;
            // Each passive source below is added to both PassiveSkillList and the skill ID cache,
            // so that the two lists stay in step.
            List<int> EquipmentList = ServerCardData.GetEQEffectList(passiveType);
            if (EquipmentList != null && EquipmentList.Count > 0)
            {
                ActorInfo.PassiveSkillList.AddRange(EquipmentList);
                ActorInfo.m_Attribute.m_listCacheSkillID.AddRange(EquipmentList);
            }

            ActorInfo.PassiveSkillList.Add(nSupportID_S);
            ActorInfo.m_Attribute.m_listCacheSkillID.Add(nSupportID_S);

			if (BattleType.ASSIST == ModuleBase<BattleModule>.Instance.GetBattleType())
			{
				int assistPassiveID = ModuleBase<AssistModule>.Instance.AssistBattleBuffID;
				if (assistPassiveID > 0)
				{
					ActorInfo.PassiveSkillList.Add(assistPassiveID);
					// The assist buff is added only in ASSIST battles and only when its ID is
					// positive.
					ActorInfo.m_Attribute.m_listCacheSkillID.Add(assistPassiveID);
					
					// This is mandatory to override the HP amount from
					// the server's data.
					ActorInfo.HP = ActorInfo.MaxHP;
				}
			}

            int nCheerCardPassiveID = ModuleBase<CardModule>.Instance.GetCheerCardSupportSkillIDByCondition(ServerCardData);
            if (nCheerCardPassiveID > 0)
            {
                nCheerCardPassiveID = ConstDataUtil.HalfToFull(nCheerCardPassiveID, nDigit3);
                ActorInfo.PassiveSkillList.Add(nCheerCardPassiveID);
                ActorInfo.m_Attribute.m_listCacheSkillID.Add(nCheerCardPassiveID);
            }

            // Party chemistry skills are added in every battle type except GVG.
            if(ModuleBase<BattleModule>.Instance.GetBattleType() != BattleType.GVG)
            {
                AddPartyCombineSkill(ActorInfo, ModuleBase<PartyModule>.Instance.GetCurrentPartyActiveChemistries());
            
            }

            // m_bGetGuildSkill is module state, so guild talent and guild pet skills are added to
            // the first actor initialized while it is false. Later actors do not get them.
            if (!m_bGetGuildSkill)
            {
                m_bGetGuildSkill = true;

                List<int> templist = ModuleBase<GuildTalentModule>.Instance.GetAllGuildSkillList();

                ActorInfo.PassiveSkillList.AddRange(templist);
                ActorInfo.m_Attribute.m_listCacheSkillID.AddRange(templist);

                List<int> pSkillIDList = ModuleBase<GuildPetModule>.Instance.ListPetSkillID;
                if (pSkillIDList != null)
                {
                    ActorInfo.PassiveSkillList.AddRange(pSkillIDList);
                    ActorInfo.m_Attribute.m_listCacheSkillID.AddRange(pSkillIDList);
                }
            }

            // All five main skill IDs are cached, including any that are still 0.
            ActorInfo.m_Attribute.m_listCacheSkillID.Add(nAtkID);
            ActorInfo.m_Attribute.m_listCacheSkillID.Add(nLeaderID);
            ActorInfo.m_Attribute.m_listCacheSkillID.Add(nSpecialID);
            ActorInfo.m_Attribute.m_listCacheSkillID.Add(nSupportID_M);
            ActorInfo.m_Attribute.m_listCacheSkillID.Add(nSupportID_S);

            List<int> ExtraList = GetExtraSkillList(ActorInfo);
            if (ExtraList != null && ExtraList.Count > 0)
            {
                ActorInfo.m_Attribute.m_listCacheSkillID.AddRange(ExtraList);
            }

            //---------------------------------
            ActorInfo.m_Attribute.m_nHP = ServerCardData.HealthPoint;
            ActorInfo.m_BaseData.n_MaxHP = ServerCardData.HealthPoint;

            // A save record replaces the server HP with the saved HP, even when that is 0. An HP
            // of zero or less marks the actor dead before it spawns.
            if (actorSaveData != null)
            {
                ActorInfo.m_Attribute.m_nHP = nCurHP;
            }

            if (ActorInfo.m_Attribute.m_nHP <= 0)
            {
                ActorInfo.m_Attribute.m_bDead = true;
            }

            //---------------------------------
            if (m_fModelBaseScale <= 0)
            {
                m_fModelBaseScale = 1f;
            }

            // Table values are percentages. n_SPEED 150 gives 1.5. n_MODEL_RATE 120 with a base
            // scale of 1 gives 1.2.
            ActorInfo.m_BaseData.f_SPEED = ActorInfo.m_ConstData.n_SPEED * 0.01f;
            ActorInfo.m_BaseData.n_ROLE_TYPE = ActorInfo.m_ConstData.n_ROLE_TYPE;
            ActorInfo.m_BaseData.n_MAGICAREA = ServerCardData.MagicField;
            ActorInfo.m_BaseData.n_HITRATE = ServerCardData.HitRate;
            ActorInfo.m_BaseData.n_CRI = ServerCardData.CriticalRate;
            ActorInfo.m_BaseData.n_CRI_PROPORTION = ServerCardData.CriticalDamage;
            ActorInfo.m_BaseData.n_ANTICRTHIT = ServerCardData.ResistCritical;
            ActorInfo.m_BaseData.n_DODGE = ServerCardData.Dodge;
            ActorInfo.m_BaseData.f_MODEL_RATE = ActorInfo.m_ConstData.n_MODEL_RATE * 0.01f * m_fModelBaseScale;
            ActorInfo.m_BaseData.f_ACT_SPEED = 1.0f;
            ActorInfo.m_BaseData.n_ATK = ServerCardData.Attack;
            ActorInfo.m_BaseData.n_DEF = ServerCardData.Defence;

            ActorInfo.m_Attribute.m_listAutoAction = MakeAutoCmd(ActorInfo.m_ConstData.s_ROAMING_MODE);

            // Add SkillCDInfo
            foreach (SKILL_DATA skill in ActorInfo.m_Attribute.m_listSkillData)
            {
                if (skill == null)
                {
                    continue;
                }

                ActorInfo.m_SkillCD.AddCD(skill.n_COOLDOWN);
            }

            ActorInfo.m_SkillCD.ClearAllCD();

            // Gather Pre-load assets
            List<string> tempList = new List<string>();

            int nType = 0;
            int nPartID = 0;
            string sAssetName = string.Empty;
            // Fills in the weapon asset name and part ID. If the name is empty, no weapon assets
            // are queued.
            ConstDataUtil.GetWeaponAvatarInfo(ActorInfo.m_Avatar.m_nWeaponID, ref sAssetName, ref nType, ref nPartID);

            // Model
            tempList.Add(AssetHelper.GetAssetRes("Actor/", ActorInfo.m_Avatar.m_sAtlasName));

            // Movement FX
            tempList.Add(AssetHelper.GetAssetRes("Effect/", ActorInfo.m_ConstData.s_FX_MOVE));

            // Weapon
            if (!string.IsNullOrEmpty(sAssetName))
            {
                tempList.Add(AssetHelper.GetAssetRes("Weapon/", sAssetName));
                tempList.Add(AssetHelper.GetAssetRes("WeaponTexture/", sAssetName + '_' + nPartID));
            }

            // Texture
            for (int nColor = 0; nColor <= 3; nColor++)
            {
                string sTextureA = string.Format("{0}/{0}_{1}", ActorInfo.m_Avatar.m_sAtlasName, nColor);
                tempList.Add(AssetHelper.GetAssetRes("ActorTexture/", sTextureA));
            }

            if (ActorInfo.m_Attribute.m_listVoice != null)
            {
                for (int i = 0; i < ActorInfo.m_Attribute.m_listVoice.Count; i++)
                {
                    tempList.Add(AssetHelper.GetAssetRes("Voice/", ActorInfo.m_Attribute.m_listVoice[i]));
                }
            }


            //-------------------------
            List<int> extraRes = GetExtraCreID(ActorInfo.m_Attribute.m_listCacheSkillID);
            if (extraRes != null)
            {
                for (int i = 0; i < extraRes.Count; i++)
                {
                    int nID = extraRes[i];
                    AddExtraModelRes(nID, tempList);
                }
            }

            //-------------------------
            ActorInfo.JoinGame = bJoinGame;
            if (bJoinGame)
            {
                // A joined actor whose ID is already in the pool returns null before anything is
                // recorded, so its assets are not queued and it does not enter m_ListInitCre.
                if (m_CreaturePool.ContainsKey(ActorInfo.ID))
                {
                    return null;
                }

                m_CreaturePool.Add(ActorInfo.ID, ActorInfo);
            }
            // The asset paths go both to the module's prefab list and to partyAssets. Every actor
            // that gets this far, joined or not, is added to m_ListInitCre.
            m_ListPrefabPath.AddRange(tempList);
            partyAssets.AddRange(tempList);
            m_ListInitCre.Add(ActorInfo);

            return ActorInfo;
        }

        /// <summary>
        /// Parses a semicolon-separated list of command numbers into action objects. For "3;;x;7"
        /// it asks the factory for 3 and 7 and skips the empty and non-numeric parts. Factory
        /// results that are null or not actions are dropped. An empty string or a missing factory
        /// gives null, while input with no valid entries gives an empty list.
        /// </summary>
        public List<CSyntax_Action> MakeAutoCmd(string strCmd)
        {
            if (string.IsNullOrEmpty(strCmd))
            {
                return null;
            }

            if (m_ActionFactory == null)
            {
                return null;
            }
            string[] strCmdArray = strCmd.Split(';');

            List<CSyntax_Action> ListAutoCmd = new List<CSyntax_Action>();
            foreach (string szCmd in strCmdArray)
            {
                if (string.IsNullOrEmpty(szCmd))
                {
                    continue;
                }

                int nCmd = 0;
                bool bOK = int.TryParse(szCmd, out nCmd);
                if (!bOK)
                {
                    continue;
                }

                CSyntaxItem temp = m_ActionFactory.CreateAutoCmd(nCmd);
                if (temp == null)
                {
                    continue;
                }

                CSyntax_Action cmd = temp as CSyntax_Action;
                if (cmd == null)
                {
                    continue;
                }

                ListAutoCmd.Add(cmd);
            }

            return ListAutoCmd;
        }

        /// <summary>
        /// 依出生點處理創怪
        /// </summary>
        public bool CreateMobByBornArea(long nNewSeqID, int nNum, List<MOB_JOYIN> vListMobJoin, List<int> vListBorn, int nTeam, bool bJoin)
        {
            if (m_ConstScene == null)
            {
                return false;
            }

            // With no born points, creating even one mob fails. A request for zero mobs gets past
            // this check.
            int nBornTop = vListBorn.Count;
            if (nBornTop == 0 && nNum > 0)
            {
                Debug.Log("ERROR !!!!!!!!  No n_MOB_BORN  !!!!!!!!!");
                return false;
            }

            #region -- mobs: Insert mob by random or loop --
            for (int i = 0; i < nNum; i++)
            {
                // Sequence IDs are decremented before use, so mobs get descending IDs. A start of
                // 0 gives -1, -2, -3.
                nNewSeqID --; //SEQ_MOB
                int nMid;
                MOB_JOYIN rowJoin;
                int idx;
                // For team 1 in a scene with hidden mobs, the mob ID comes from the save data's
                // next ID and the first join row. Otherwise a join row is picked at random.
                if (m_ConstScene.n_MOB_HIDE_NUM > 0 && nTeam == 1)
                {
                    nMid = ModuleBase<SaveDataMgr>.Instance.GetNextMobID();
                    rowJoin = vListMobJoin[0];
                    idx = 0;
                }
                else
                {
                    idx = UnityEngine.Random.Range(0, vListMobJoin.Count);
                    nMid = vListMobJoin[idx].n_MOB_ID;
                    rowJoin = vListMobJoin[idx];
                }

                if (nMid <= 0)
                {
                    Debug.Log(string.Format("ERROR !!!!!!!!  CreateMobByBornArea({0}) Born({1})  !!!!!!!!!", nMid, i));
                    // A non-positive mob ID stops the whole call and returns false. Mobs created
                    // earlier in the loop stay in place.
                    return false;
                }

                // Born points are used in turn. With 5 mobs and 2 points, the indices are 0, 1, 0,
                // 1, 0.
                int j = i % nBornTop;
                int nBorn = vListBorn[j];

                bool bOK = InitMob(nNewSeqID, nMid, bJoin, nTeam, nBorn, rowJoin);

                if (bOK)
                {
                    // m_nNewMobID follows the last sequence ID that InitMob accepted. A failed
                    // InitMob is only logged, and the loop goes on.
                    m_nNewMobID = nNewSeqID;
                }
                else
                {
                    Debug.Log(string.Format("ERROR !!!!!!!!  CreateMobByBornArea({0}) Born({1})  !!!!!!!!!", nMid, i));
                }
            }

            // The call succeeds only if the final sequence ID is negative, which means the start
            // value must be lower than nNum. A start of 0 with 3 mobs ends at -3 and passes. A
            // start of 5 with 3 mobs ends at 2 and fails, and so does nNum 0 with a start of 0.
            if (nNewSeqID >= 0)
            {
                Debug.Log("ERROR !!!!!!!!  No n_MOB_BORN  !!!!!!!!!");
                return false;
            }
            #endregion -- mobs: Insert mob by random or loop --

            return true;
        }
    }
}
