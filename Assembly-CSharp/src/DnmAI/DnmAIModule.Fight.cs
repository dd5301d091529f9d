using System.Collections.Generic;
using System.IO;
using UnityEngine;
using DivinaMProtocol.Assist;
using DivinaMProtocol.PVP;
using Creature;

namespace DnmAI
{
    /// <summary>
    /// Running the battle: loading the models, notifying the machines, the frame step and the
    /// battle clock, win and loss, the end requests, the next scene, and leaving the battle.
    /// </summary>
    public partial class DnmAIModule : Singleton<DnmAIModule>
    {
        public static T GetComponent<T>(string sObjectName) where T : Component
        {
            GameObject obj = GameObject.Find(sObjectName);
            return obj == null ? null : obj.GetComponent<T>();
        }

        private List<DnmAIStateMachine> Machines()
        {
            return m_dicAIMap == null ? new List<DnmAIStateMachine>() : new List<DnmAIStateMachine>(m_dicAIMap.Values);
        }

        /// <summary>Loads the models, effects and sounds gathered while building the battle, and the effects of the cached skills (SKILL_DATA s_FX).</summary>
        protected void PreLoadSkillFx()
        {
            List<int> listSkillID = new List<int>(m_ListPreCacheSkID);
            foreach (CCreature cre in m_ListInitCre)
            {
                listSkillID.AddRange(cre.m_Attribute.m_listCacheSkillID);
            }
            foreach (int nSkillID in listSkillID)
            {
                SKILL_DATA skill = LoadSkillData(nSkillID);
                if (skill != null && !string.IsNullOrEmpty(skill.Field<string>("s_FX")))
                {
                    m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", skill.Field<string>("s_FX")));
                }
            }
            List<string> listPath = new List<string>();
            foreach (string sPath in m_ListPrefabPath)
            {
                if (!string.IsNullOrEmpty(sPath) && !listPath.Contains(sPath))
                {
                    listPath.Add(sPath);
                }
            }
            m_PrefabLoader.OnComplete += OnCompletePrefab;
            m_PrefabLoader.OnError += OnErrorPrefab;
            m_PrefabLoader.OnItemComplete += OnGetAssetToken;
            if (listPath.Count == 0)
            {
                OnCompletePrefab();
                return;
            }
            foreach (string sPath in listPath)
            {
                m_PrefabLoader.AddRelativePath(sPath);
            }
            m_PrefabLoader.Start(4);
        }

        /// <summary>A loaded prefab goes into the pool under its file name (the model or effect name).</summary>
        protected void OnGetAssetToken(IAssetToken token)
        {
            GameObject prefab = token.Content as GameObject;
            if (prefab != null)
            {
                Singleton<ObjectPoolManager>.Instance.AddPrefab(Path.GetFileNameWithoutExtension(token.Path), prefab);
            }
        }

        public void EnableCollider(bool bEnable, int nLayer)
        {
            foreach (DnmAIStateMachine ai in Machines())
            {
                Collider col = ai.m_ActorObj == null ? null : ai.m_ActorObj.GetComponent<Collider>();
                if (col != null && ai.m_ActorObj.layer == nLayer)
                {
                    col.enabled = bEnable;
                }
            }
        }

        /// <summary>The client has no drama player: no drama plays and the caller goes on.</summary>
        public bool OpenDrama(BattleDramaType eType, System.Action onEnd)
        {
            return false;
        }

        public void NotifyMachine(int nNotifyType, int nParamX, int nParamY, float ParamF = 0f, long nTargetID = 0L)
        {
            foreach (DnmAIStateMachine ai in Machines())
            {
                if (ai != null && (nTargetID == 0L || ai.MyCreatureID == nTargetID))
                {
                    ai.OnNotify(nNotifyType, nParamX, nParamY, ParamF);
                }
            }
        }

        public void NotifyActorClick(long nActorID, int nClick)
        {
            if (GetAIMachine(nActorID) != null)
            {
                Singleton<BattleUIController>.Instance.ClickActorModel(nActorID);
            }
        }

        public void StartMachine()
        {
            NotifyMachine((int)NOTIFY.e_StartMachine, 0, 0);
        }

        public void SetActiveMoveObj(bool bActive)
        {
            NGUITools.SetActive(Singleton<PlayCtrller>.Instance.m_DragMoveTarget, bActive);
        }

        /// <summary>
        /// Each frame: the battle clock runs while the fight is on and the UI does not pause it,
        /// the machines step unless paused, the end timer counts, and a loss is looked for: the
        /// whole party down, or the time limit reached.
        /// </summary>
        void Update()
        {
            if (!m_bPreLoadEnd || m_dicAIMap == null)
            {
                return;
            }
            float fSec = Time.deltaTime;
            m_fLastFrameSec = fSec;
            bool bFighting = m_RunGameTimer.IsEnable() && m_nFightResult == FightResult.eUnknow;
            if (bFighting && (m_n64PauseType & (ulong)PauseType.eUI) == 0)
            {
                m_fRunGameSec += fSec;
            }
            if ((m_n64PauseType & (ulong)PauseType.eMachine) == 0)
            {
                foreach (DnmAIStateMachine ai in Machines())
                {
                    if (ai != null)
                    {
                        ai.UpdateMachine(fSec);
                    }
                }
            }
            m_EndGameTimer.Update(-1f);
            if (bFighting && ((m_PlayerNum > 0 && m_nDeadPlayer >= m_PlayerNum) || ModuleBase<BattleModule>.Instance.IsBattleTimeOver()))
            {
                EndFight(FightResult.eLose);
            }
        }

        /// <summary>The winners take their win pose, the losers still up stand; the game is over after the end timer.</summary>
        private void EndFight(FightResult eResult)
        {
            m_nFightResult = eResult;
            foreach (DnmAIStateMachine ai in Machines())
            {
                CCreature cre = ai.MyCreature;
                if (cre != null && cre.IsAlive)
                {
                    bool bWinner = ((cre.Faction & (int)FACTION.eFriend) != 0) == (eResult == FightResult.eWin);
                    ai.SwitchState(bWinner ? DnmAISTATE.e_STATE_WIN : DnmAISTATE.e_STATE_START);
                }
            }
            m_EndGameTimer.Reset();
            m_EndGameTimer.IsStop = false;
        }

        /// <summary>Called a second after the last enemy fell.</summary>
        private void TimeToWin()
        {
            if (m_nFightResult == FightResult.eUnknow)
            {
                EndFight(FightResult.eWin);
            }
        }

        /// <summary>
        /// The end of a fight: a won scene with a next scene in the stage goes on there, with the
        /// party's HP and SP; otherwise the battle's end request is sent and the result shown.
        /// A lost normal battle shows the result (revive or give up) without a request.
        /// </summary>
        private void NotifyOnGameOver()
        {
            m_EndGameTimer.IsStop = true;
            m_RunGameTimer.Stop();
            bool bWin = m_nFightResult == FightResult.eWin;
            BattleModule battle = ModuleBase<BattleModule>.Instance;
            BattleType eType = battle.GetBattleType();
            SaveDataMgr save = ModuleBase<SaveDataMgr>.Instance;
            if (bWin)
            {
                save.OnSceneClear();
            }
            if (bWin && eType != BattleType.PVP && eType != BattleType.GVG && save.GoNextScene())
            {
                SaveParty();
                Singleton<UIManager>.Instance.LoadScene("6Battle3DScene", true);
                return;
            }
            switch (eType)
            {
                case BattleType.GVG:
                    ModuleBase<GuildWarModule>.Instance.SendGVGBattleEndToServer(bWin, (short)Mathf.Max(0, battle.BattleLimitTime - (int)m_fRunGameSec));
                    break;
                case BattleType.PVP:
                    PVPEndReq pvpReq = new PVPEndReq { m_rivalIdentify = battle.CurrentBattleInfo.PVPUniqueID, m_bWinTheMatch = bWin };
                    ModuleBase<PVPModule>.Instance.SendCommand(pvpReq, evt => ShowResult(new BattleResultUIData { bWin = bWin }));
                    break;
                case BattleType.ASSIST:
                    CCreature boss = GetBoss();
                    AssistBattleEndReq assistReq = new AssistBattleEndReq
                    {
                        m_AssistOwner = battle.CurrentBattleInfo.AssistOwnerID,
                        m_DealHP = boss == null ? 0 : Mathf.Max(0, AssistBossHP() - boss.HP),
                        m_bWinTheMatch = bWin,
                        m_iCooPointUP = PartyBuff(EffectKeep.eCooPointUP)
                    };
                    ModuleBase<AssistModule>.Instance.SendCommand(assistReq, evt =>
                    {
                        AssistBattleEndRes res = evt.data as AssistBattleEndRes;
                        ShowResult(res == null ? new BattleResultUIData { bWin = bWin }
                            : new BattleResultUIData { bWin = bWin, hurtPoints = res.m_iDamagePoint, killPoints = res.m_iKillPoint, findPoints = res.m_iFoundPoint });
                    });
                    break;
                default:
                    if (bWin || eType == BattleType.Living)
                    {
                        bool bInTime = battle.BattleLimitTime > 0 && m_fRunGameSec < battle.BattleLimitTime;
                        battle.SendBattleEndToServer(bWin, bInTime, bReceive => ShowResult(new BattleResultUIData { bWin = bWin }));
                    }
                    else
                    {
                        ShowResult(new BattleResultUIData { bWin = false });
                    }
                    break;
            }
        }

        private void ShowResult(BattleResultUIData data)
        {
            Singleton<UIManager>.Instance.Popup(UIName.Battle_Result, data, false, false);
        }

        private int PartyBuff(EffectKeep eKeep)
        {
            int nValue = 0;
            foreach (CCreature cre in m_ListInitCre)
            {
                nValue += cre.ID > 0 ? cre.m_BuffSet.GetValue(eKeep) : 0;
            }
            return nValue;
        }

        /// <summary>The party's HP and SP go on to the stage's next scene.</summary>
        private void SaveParty()
        {
            foreach (CCreature cre in m_ListInitCre)
            {
                if (cre.ID <= 0 || cre.IsCloneModel)
                {
                    continue;
                }
                ActorUIObj ui = Singleton<BattleUIController>.Instance.GetActorUIObj(cre.ID);
                int nSP = ui == null || ui.m_SpSkillData == null ? 0 : ui.m_SpSkillData.m_nCurSPPoints;
                ModuleBase<SaveDataMgr>.Instance.SaveActorData(cre.ID, cre.IsDead() ? 0 : cre.HP, nSP);
            }
        }

        /// <summary>Leaves the battle for the lobby.</summary>
        public void DoGameOver()
        {
            Time.timeScale = 1f;
            ModuleBase<SaveDataMgr>.Instance.SwitchScene = false;
            DNMTools.LoadLevel("4Main", UIName.Main, null);
        }

        /// <summary>Leaving the battle scene ends the battle's helpers too, so the next battle starts clean.</summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            OnClear();
            DestroyBattleObject<BattleUIController>();
            DestroyBattleObject<PlayCtrller>();
            DestroyBattleObject<BattleSceneLoader>();
            DestroyBattleObject<BossCutInController>();
            DestroyBattleObject<DropItemManager>();
            DestroyBattleObject<ObjectPoolManager>();
            DestroyBattleObject<DnmFightModule>();
        }

        private static void DestroyBattleObject<T>() where T : MonoBehaviour
        {
            T obj = FindObjectOfType<T>();
            if (obj != null)
            {
                DestroyImmediate(obj.gameObject);
            }
        }
    }
}
