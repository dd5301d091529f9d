/*
 * Handles a creature's death in two phases that share the m_bScreenShow flag and the counters on
 * the DnmAIModule singleton. The first Run call clears buffs, updates the enemy or ally dead
 * counts and fires the matching notifies, then sends a dead command to the actor's behaviour. When
 * that command finishes, its callback OnDeadFinish fixes the UI selection, removes or hides the
 * actor, marks the creature dead and pops its drops. Init, Prepare and Start move Status from
 * e_PREPARE to e_START to e_RUN, and OnDeadFinish sets e_END. The die effect prefab is a static
 * loaded by OnLoad and released by OnClear, so every instance uses the same object.
 */
namespace DnmAI
{
    using System;
    using DivinaMProtocol.Common;
    using UnityEngine;

    /// <summary>
    /// Death state: updates the dead enemy or ally counters and fires battle events in Run, then
    /// after the death animation cleans up the actor and spawns drops in OnDeadFinish.
    /// </summary>
    internal class AIStateEnd : StateCreator.CState
    {
        /// <summary>
        /// Cached from base.Machine in Init; Run reads it, and OnDeadFinish uses it to mark the
        /// creature dead.
        /// </summary>
        protected DnmAIStateMachine m_MyAI;
        /// <summary>
        /// Set just before the dead command is sent so later Run calls skip the counters;
        /// OnDeadFinish clears it again.
        /// </summary>
        protected bool m_bSendCommand;
        /// <summary>
        /// Decided in Run before the dead command is built and read in OnDeadFinish, where it
        /// chooses between the screen-show path and the normal cleanup.
        /// </summary>
        protected bool m_bScreenShow;
        private static GameObject ms_PrefabDie;

        /// <summary>
        /// Returns false only when base.Machine is null; both flags are reset here so a reused
        /// state starts with no command sent.
        /// </summary>
        public override bool Init()
        {
            base.Status = StateCreator.CState.StateStatus.e_PREPARE;
            this.m_bSendCommand = false;
            this.m_bScreenShow = false;
            this.m_MyAI = (DnmAIStateMachine) base.Machine;
            return (this.m_MyAI != null);
        }

        /// <summary>
        /// The prefab is fetched only while the static is null, so after the first load later
        /// instances reuse it until OnClear sets it back to null.
        /// </summary>
        public override void OnLoad()
        {
            if (ms_PrefabDie == null)
            {
                // The die effect prefab is cached in a static shared by all instances; OnClear
                // releases it.
                ms_PrefabDie = Singleton<ObjectPoolManager>.Instance.GetPrefab<GameObject>("FX_DIE");
            }
        }

        /// <summary>
        /// Called when the dead command finishes.
        /// </summary>
        public void OnDeadFinish()
        {
            this.m_bSendCommand = false;
            // The state is marked ended here, once the dead command has finished, and not in Run
            // or End.
            base.Status = StateCreator.CState.StateStatus.e_END;
            // Machine is read again here; a null machine leaves only the flag and status changes
            // above.
            DnmAIStateMachine machine = (DnmAIStateMachine) base.Machine;
            if (machine != null)
            {
                if (machine.MyCreature != null)
                {
                    // Once every ally is dead the UI only deselects this actor instead of moving
                    // focus to the next one.
                    if (Singleton<DnmAIModule>.Instance.m_nDeadPlayer >= Singleton<DnmAIModule>.Instance.m_PlayerNum)
                    {
                        // The actor is deselected, and no next actor is looked for.
                        Singleton<BattleUIController>.Instance.ActorSelected(machine.MyCreatureID, false);
                    }
                    else if (machine.MyCreature.ID == Singleton<BattleUIController>.Instance.FocusActorID)
                    {
                        // Focus only moves on when the dead actor was the one focused; otherwise
                        // the selection is left alone.
                        Singleton<BattleUIController>.Instance.ActorSeclectNext();
                    }
                    // When a screen-show kill played, no die effect or actor cleanup is done here;
                    // only SpecialSkillKill is set.
                    if (this.m_bScreenShow)
                    {
                        ModuleBase<BattleModule>.Instance.SpecialSkillKill = true;
                    }
                    else
                    {
                        // The die effect needs both the cached prefab and the machine's
                        // m_bShowDieFx flag.
                        if ((ms_PrefabDie != null) && machine.m_bShowDieFx)
                        {
                            // The effect is added under the DnmAIModule object, and CurPos is set
                            // as its local position, so it stays after the actor is hidden.
                            GameObject dieFx = NGUITools.AddChild(Singleton<DnmAIModule>.Instance.gameObject, ms_PrefabDie);
                            if (dieFx != null)
                            {
                                dieFx.transform.localPosition = machine.CurPos;
                            }
                        }
                        // The hurt text object goes back to the pool before the actor is hidden or
                        // queued for destruction.
                        this.HpTextObjMoveToPool();
                        // Negative IDs mark spawned mobs: their entry is taken off the debug mob
                        // list and their object is queued for destruction.
                        if (machine.MyCreature.ID < 0L)
                        {
                            for (int i = 0; i < Singleton<DnmAIModule>.Instance.m_ListInitCre.Count; i++)
                            {
                                // The loop stops at the first creature whose ID matches, so at
                                // most one entry is removed from the debug mob list.
                                Creature.CCreature creature = Singleton<DnmAIModule>.Instance.m_ListInitCre[i];
                                if ((creature != null) && (creature.ID == machine.MyCreatureID))
                                {
                                    Singleton<DnmAIModule>.Instance.m_ListDebugMobID.Remove(creature.ID);
                                    break;
                                }
                            }
                            for (int j = 0; j < machine.m_ActorObj.transform.childCount; j++)
                            {
                                Transform child = machine.m_ActorObj.transform.GetChild(j);
                                if (!(child == null))
                                {
                                    // The ShowText child is reparented to the module so it
                                    // survives the actor's destruction; all other children are
                                    // destroyed with it.
                                    if (child.gameObject.name == "ShowText")
                                    {
                                        child.parent = Singleton<DnmAIModule>.Instance.transform;
                                    }
                                    else
                                    {
                                        Singleton<ObjectPoolManager>.Instance.AddInDestoryList(child.gameObject);
                                    }
                                }
                            }
                            // The actor itself is queued after its children, so destruction is not
                            // immediate.
                            Singleton<ObjectPoolManager>.Instance.AddInDestoryList(machine.m_ActorObj);
                        }
                        // Creatures with a positive ID are only hidden here, not queued for
                        // destruction.
                        NGUITools.SetActive(machine.m_ActorObj, false);
                    }
                    // For a type 1 boss during a pending cut-in, the enemy total is reset to the
                    // dead count already reached.
                    if (Singleton<DnmAIModule>.Instance.m_bWaitBossCutIn && (machine is DnmMachineBoss))
                    {
                        // The is check above makes this cast non-null; the null test is kept with
                        // the data checks.
                        DnmMachineBoss boss = machine as DnmMachineBoss;
                        if (((boss != null) && (boss.m_BossData != null)) && (boss.m_BossData.m_nBossType == 1))
                        {
                            Singleton<DnmAIModule>.Instance.m_EnemyNum = Singleton<DnmAIModule>.Instance.m_nDeadEnemy;
                        }
                    }
                    // These two flags are set on both the screen-show path and the normal path.
                    this.m_MyAI.MyCreature.m_Attribute.m_bDead = true;
                    this.m_MyAI.MyCreature.JoinGame = false;
                    // Drops only come from creatures whose ID is zero or below.
                    if (machine.MyCreature.ID <= 0L)
                    {
                        if (machine.MyCreature.IsBoss)
                        {
                            // The index of the current scene in the save data's scene list; only
                            // scenes after it add drops.
                            int currentStageSceneListIndex = ModuleBase<SaveDataMgr>.Instance.CurrentStageSceneListIndex;
                            // A boss also drops the cards and fragments of every later scene in
                            // the list, e.g. current index 1 of 4 adds scenes at offsets 1 and 2.
                            for (int k = 0; k < ModuleBase<SaveDataMgr>.Instance.SceneListCount; k++)
                            {
                                int sceneOffset = k - currentStageSceneListIndex;
                                if (sceneOffset > 0)
                                {
                                    // NextStageSceneID receives the positive offset; a result of
                                    // zero or below skips that scene.
                                    int nSceneID = ModuleBase<SaveDataMgr>.Instance.NextStageSceneID(sceneOffset);
                                    if (nSceneID > 0)
                                    {
                                        SceneDisplayPack scenePack = ModuleBase<SaveDataMgr>.Instance.GetScenePack(nSceneID);
                                        if (scenePack != null)
                                        {
                                            // These counts add to the creature's own drop
                                            // attributes, so the card and fragment loops below pop
                                            // them as well.
                                            machine.MyCreature.m_DropAttr.m_nDropCardNumber += scenePack.listDropCard.Count;
                                            machine.MyCreature.m_DropAttr.m_nDropFragmentNumber += scenePack.listDropFragment.Count;
                                        }
                                    }
                                }
                            }
                        }
                        // Not used by any drop below; drops pop at the behaviour's transform.
                        GameObject dropPos = machine.transform.parent.gameObject;
                        // Gold is one popup that carries the whole amount, e.g. DropMoney 50 gives
                        // a single Gold drop with num 50.
                        if (machine.MyCreature.DropMoney() != 0)
                        {
                            BattleDropData goldDrop = new BattleDropData {
                                type = DropType.Gold,
                                num = machine.MyCreature.DropMoney()
                            };
                            DropItemManager.Instance.PopupDropItem(goldDrop, machine.m_Behaviour.CachedTransform, null);
                        }
                        // For example, m_nDropItemNumber 3 pops the same itemDrop object three
                        // times, each with num 1.
                        if (machine.MyCreature.m_DropAttr.m_nDropItemNumber > 0)
                        {
                            BattleDropData itemDrop = new BattleDropData {
                                type = DropType.Item,
                                num = 1
                            };
                            // Items, cards and fragments pop one at a time, each with a count of
                            // 1.
                            for (int m = 0; m < machine.MyCreature.m_DropAttr.m_nDropItemNumber; m++)
                            {
                                DropItemManager.Instance.PopupDropItem(itemDrop, machine.m_Behaviour.CachedTransform, null);
                            }
                        }
                        if (machine.MyCreature.m_DropAttr.m_nDropCardNumber > 0)
                        {
                            BattleDropData cardDrop = new BattleDropData {
                                type = DropType.Card,
                                num = 1
                            };
                            for (int n = 0; n < machine.MyCreature.m_DropAttr.m_nDropCardNumber; n++)
                            {
                                DropItemManager.Instance.PopupDropItem(cardDrop, machine.m_Behaviour.CachedTransform, null);
                            }
                        }
                        if (machine.MyCreature.m_DropAttr.m_nDropFragmentNumber > 0)
                        {
                            BattleDropData fragmentDrop = new BattleDropData {
                                type = DropType.Fragment,
                                num = 1
                            };
                            for (int i = 0; i < machine.MyCreature.m_DropAttr.m_nDropFragmentNumber; i++)
                            {
                                DropItemManager.Instance.PopupDropItem(fragmentDrop, machine.m_Behaviour.CachedTransform, null);
                            }
                        }
                        // In a Living battle the creature's DropPoint is added to the survival
                        // points as well as the drops above.
                        if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.Living)
                        {
                            int nAddPoint = machine.MyCreature.DropPoint;
                            Singleton<BattleUIController>.Instance.AddSurvivalPoints(nAddPoint);
                        }
                        if ((ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.ASSIST) && machine.MyCreature.IsBoss)
                        {
                            // In an assist battle the boss kill flags an item as gained and drops
                            // the assist treasure box.
                            ModuleBase<SaveDataMgr>.Instance.GetItem = 1;
                            BattleDropData boxDrop = new BattleDropData {
                                type = DropType.AssistTreasureBox,
                                num = 1
                            };
                            DropItemManager.Instance.PopupDropItem(boxDrop, machine.m_Behaviour.CachedTransform, null);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the static reference is dropped, so the next OnLoad fetches the prefab again from
        /// the pool manager.
        /// </summary>
        public static void OnClear()
        {
            if (ms_PrefabDie != null)
            {
                ms_PrefabDie = null;
            }
        }

        public override void Run()
        {
            // The counters and dead command run once; later Run calls are ignored.
            if (!this.m_bSendCommand)
            {
                // With no machine the state only ends and logs; no command is sent, so
                // OnDeadFinish never runs and m_bSendCommand stays false.
                if (this.m_MyAI == null)
                {
                    base.Status = StateCreator.CState.StateStatus.e_END;
                    Debug.Log(string.Format("AIStateEnd) DnmMachine == null", new object[0]));
                }
                else if (this.m_MyAI.MyCreature == null)
                {
                    base.Status = StateCreator.CState.StateStatus.e_END;
                    Debug.Log(string.Format("AIStateEnd() DnmMachine.MyCreature == null", new object[0]));
                }
                else
                {
                    // Every buff is removed before the counters change, as long as the buff set
                    // exists.
                    if (this.m_MyAI.MyCreature.m_BuffSet != null)
                    {
                        this.m_MyAI.MyCreature.m_BuffSet.DelAllBuff();
                    }
                    // If the player controller was moving this creature, the move ID is reset to 0
                    // and the move object is hidden.
                    if (Singleton<PlayCtrller>.Instance.m_n64MoveID == this.m_MyAI.MyCreatureID)
                    {
                        Singleton<PlayCtrller>.Instance.m_n64MoveID = 0L;
                        Singleton<DnmAIModule>.Instance.SetActiveMoveObj(false);
                    }
                    // Faction bit 0 clear means an enemy.
                    if ((this.m_MyAI.MyCreature.Faction & 1) == 0)
                    {
                        // Both counts are read once, so the checks below compare against the
                        // values from before this death.
                        int enemyNum = Singleton<DnmAIModule>.Instance.m_EnemyNum;
                        int deadEnemy = Singleton<DnmAIModule>.Instance.m_nDeadEnemy;
                        // The last enemy clamps the count to the total, marks the final kill and
                        // calls TimeToWin after one second.
                        if ((deadEnemy + 1) >= enemyNum)
                        {
                            // For example, with 5 enemies and 4 already dead, 4 + 1 >= 5, so the
                            // dead count is set to 5 rather than incremented.
                            Singleton<DnmAIModule>.Instance.m_nDeadEnemy = enemyNum;
                            this.m_MyAI.MyCreature.m_Attribute.m_bFinalKill = true;
                            // TimeToWin is called by name through Unity's Invoke on the
                            // DnmAIModule component.
                            Singleton<DnmAIModule>.Instance.Invoke("TimeToWin", 1f);
                        }
                        else
                        {
                            // In GVG, when the third enemy dies, type 2 notifies go out to IDs 4
                            // to 6 for a boss raid, otherwise to ID 1.
                            if ((ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.GVG) && (deadEnemy == 2))
                            {
                                switch (ModuleBase<GuildWarModule>.Instance.gvgRivalType)
                                {
                                    case GVGRivalType.BossRaid:
                                        for (int i = 4; i <= 6; i++)
                                        {
                                            Singleton<DnmAIModule>.Instance.NotifyMachine(2, i, 0, 0f, 0L);
                                        }
                                        break;

                                    default:
                                        Singleton<DnmAIModule>.Instance.NotifyMachine(2, 1, 0, 0f, 0L);
                                        break;
                                }
                            }
                            // Any enemy death that is not the last one increments the count, e.g.
                            // 2 dead of 5 becomes 3.
                            Singleton<DnmAIModule>.Instance.m_nDeadEnemy = deadEnemy + 1;
                        }
                        Debug.Log(string.Format("Kill Enemy  {0} / {1}", Singleton<DnmAIModule>.Instance.m_nDeadEnemy, enemyNum));
                    }
                    else if (!this.m_MyAI.MyCreature.IsCloneModel)
                    {
                        // Ally counting is skipped for clone models, whose deaths leave the
                        // dead-player count unchanged.
                        int playerNum = Singleton<DnmAIModule>.Instance.m_PlayerNum;
                        int deadPlayer = Singleton<DnmAIModule>.Instance.m_nDeadPlayer;
                        // The last ally clamps the dead count to the total and fades this actor's
                        // UI.
                        if ((deadPlayer + 1) >= playerNum)
                        {
                            // The dead count is clamped to the total, and the actor's UI is faded
                            // with no GVG support mode.
                            Singleton<DnmAIModule>.Instance.m_nDeadPlayer = playerNum;
                            Singleton<BattleUIController>.Instance.TwAlphaActorUI(this.m_MyAI.MyCreatureID, false);
                        }
                        else if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.GVG)
                        {
                            // For example, m_GVGPlayerNum 3 gives 2, so the branch fires when two
                            // allies are already dead and this is the third.
                            int gvgLastIndex = Singleton<DnmAIModule>.Instance.m_GVGPlayerNum - 1;
                            // In GVG, the death that reaches m_GVGPlayerNum sends the type 6
                            // notify and shows the Died3Actor support UI.
                            if (deadPlayer == gvgLastIndex)
                            {
                                // This ally branch is reached only when this death is not the last
                                // of m_PlayerNum, since the clamp branch above runs first.
                                Singleton<DnmAIModule>.Instance.NotifyMachine(6, 5, 0, 0f, 0L);
                                Singleton<DnmAIModule>.Instance.m_nDeadPlayer = deadPlayer + 1;
                                Singleton<BattleUIController>.Instance.TwAlphaGVGActorUI(this.m_MyAI.MyCreatureID, false, GVG_SHOWSUPPORT.Died3Actor);
                            }
                            else
                            {
                                // Other GVG ally deaths only increment the count and fade the UI
                                // with no support mode.
                                Singleton<DnmAIModule>.Instance.m_nDeadPlayer = deadPlayer + 1;
                                Singleton<BattleUIController>.Instance.TwAlphaGVGActorUI(this.m_MyAI.MyCreatureID, false, GVG_SHOWSUPPORT.None);
                            }
                        }
                        else
                        {
                            // Outside GVG the type 6 notify fires only on the first ally death.
                            if (deadPlayer <= 0)
                            {
                                // A deadPlayer of 0 or less means this is the first ally death;
                                // the count and fade below happen on every death.
                                Singleton<DnmAIModule>.Instance.NotifyMachine(6, 5, 0, 0f, 0L);
                            }
                            Singleton<DnmAIModule>.Instance.m_nDeadPlayer = deadPlayer + 1;
                            Singleton<BattleUIController>.Instance.TwAlphaActorUI(this.m_MyAI.MyCreatureID, false);
                        }
                    }
                    // A final kill that is also a cut kill plays with the screen show.
                    if (this.m_MyAI.MyCreature.IsFinalKill() && this.m_MyAI.MyCreature.IsCutKill())
                    {
                        this.m_bScreenShow = true;
                    }
                    // The command carries the screen-show choice and OnDeadFinish as its OnFinish
                    // callback, so the second phase runs when the behaviour completes the dead
                    // command.
                    ActorDeadCommand command1 = new ActorDeadCommand {
                        commandType = ActorCommandType.Dead,
                        ScreenShow = this.m_bScreenShow,
                        OnFinish = new Action(this.OnDeadFinish)
                    };
                    // Because the flag is set before DoCmd, a command that finishes at once and
                    // calls OnDeadFinish leaves the flag reset to false and not overwritten.
                    this.m_bSendCommand = true;
                    this.m_MyAI.m_Behaviour.DoCmd(command1);
                }
            }
        }

        public override void Start()
        {
            base.Status = StateCreator.CState.StateStatus.e_RUN;
        }

        /// <summary>
        /// Unlike Init, this never fails; it always moves the status to e_START.
        /// </summary>
        public override bool Prepare()
        {
            base.Status = StateCreator.CState.StateStatus.e_START;
            return true;
        }

        /// <summary>
        /// Logs only when a non-null tweener is not a TweenZ; a null tweener or a TweenZ does
        /// nothing.
        /// </summary>
        public void TwCurveEnd(UITweener GetTw)
        {
            if (GetTw != null)
            {
                if (!(GetTw is TweenZ))
                {
                    Debug.Log("TwCurveEnd = null");
                    return;
                }
            }
        }

        /// <summary>
        /// UITweener.current is the tweener whose finish callback is running; its GameObject is
        /// hidden and the top UI refreshed, and nothing happens when it is null.
        /// </summary>
        public static void TwFinish()
        {
            UITweener current = UITweener.current;
            if (current != null)
            {
                current.gameObject.SetActive(false);
                Singleton<BattleUIController>.Instance.UpdateTopUI();
            }
        }

        /// <summary>
        /// Nothing happens here; the cleanup lives in OnDeadFinish, and this state does not call
        /// ToNextState.
        /// </summary>
        public override void End()
        {
        }

        public void HpTextObjMoveToPool()
        {
            // Each link from the machine to m_HurtTextObj is checked, so a missing behaviour or
            // text object skips the pool return.
            if (((this.m_MyAI != null) && (this.m_MyAI.m_Behaviour != null)) && ((this.m_MyAI.m_Behaviour.m_Behaviour != null) && (this.m_MyAI.m_Behaviour.m_Behaviour.m_HurtTextObj != null)))
            {
                Singleton<ObjectPoolManager>.Instance.RetrieveObject(this.m_MyAI.m_Behaviour.m_Behaviour.m_HurtTextObj);
            }
        }

        public override int StateID
        {
            // The getter always returns 8, whatever the setter has stored in m_nStateID.
            get => 
                8;
            set => 
                base.m_nStateID = value;
        }
    }
}
