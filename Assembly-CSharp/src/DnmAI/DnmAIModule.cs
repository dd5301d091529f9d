/*
 * Prepares a battle scene and drives it from loading to the first encounter prompt. Unity's Start
 * calls LoadAwake, which builds the collections in Init, resets every counter and flag, and picks
 * the scene ID. It then places extra party actors and branches on battle type: PVP, GVG, or a
 * regular fight with a boss and a first wave of mobs. Every branch ends in LoadStart, which hands
 * off to BattleSceneLoader. Once prefabs finish, OnCompletePrefab builds actor and mob models into
 * m_CreaturePool and m_dicAIMap; OnLoadSceneOK and OnDarkFadeOK then lead to CheckSuddenEvent,
 * which either asks about the sudden event or goes straight to the boss cut-in.
 */
using UnityEngine;
using System.Collections.Generic;
using DivinaMProtocol;
using Divinia_Packet;
using DnmAI;
using Galnevia.Common;
using Creature;


namespace DnmAI
{
    public partial class DnmAIModule : Singleton<DnmAIModule>
    {
        /// <summary>
        /// Keys are creature IDs: party actors are positive and mobs negative, matching the filters
        /// in MakeActorModel and MakeMobModel. MakeSuddenEventCtrller adds its controller under the
        /// fixed key 999.
        /// </summary>
        public Dictionary< long, DnmAIStateMachine > m_dicAIMap = null;			//所有怪物的AI設定集合
        /// <summary>
        /// MakeMobModel builds models only for entries whose ID is below zero.
        /// </summary>
        public Dictionary< long, CCreature > m_CreaturePool = null;				//怪物與場景設定單位資料集合
        public AICmdFactory m_ActionFactory = null;									//怪物動作指令產生器
        /// <summary>
        /// Scene settings read during LoadAwake; the mob, boss and hide-count fields are
        /// overwritten there for boss encounters, assist info and GVG.
        /// </summary>
        public SCENE m_ConstScene = null;
        /// <summary>
        /// LoadAwake reads key 50 from this map as the supporter's start position, falling back to
        /// (-50, 0, -5) when it is absent.
        /// </summary>
        public Dictionary<long, Vector3> m_mapInitXY = null;
        /// <summary>
        /// LoadAwake overwrites this with the current scene ID from SaveDataMgr, or with the cheat
        /// scene ID when that is positive.
        /// </summary>
        public static int	ms_SelectFullID = 700002;									//現在在的場景號碼
        [HideInInspector]
        public static int	ms_nConstBatch = 2;												//預先load同種類mob數量
        /// <summary>
        /// Incremented once per actor that MakeActorModel creates; if it is still zero or below
        /// after loading, OnCompletePrefab shows a party error popup.
        /// </summary>
        public int m_PlayerNum = 0;
        /// <summary>
        /// Counts only GVG actors whose JoinGame flag is set when their model is made.
        /// </summary>
        public int m_GVGPlayerNum = 0;
        public int m_EnemyNum = 0;
        public int m_nDeadPlayer = 0;
        public int m_nDeadEnemy = 0;
        /// <summary>
        /// Init creates this as a stopped 2-second countdown that calls NotifyOnGameOver when it
        /// runs out.
        /// </summary>
        public CCountDownTimer m_EndGameTimer = null;
        public Galnevia.Common.DataRow m_SceneDataRow = null;
        public NcTimerTool m_RunGameTimer = null;
        public float m_fRunGameSec = 0f;
        public float m_fLastFrameSec = 0f;
        public float m_fModelBaseScale = 0f;
        public int m_nAddSpeed = 0;
        public int m_nCurMobJoin = 0;
        /// <summary>
        /// Set to 1 just before the first wave is created, so those mobs are grouped to appear
        /// together, and reset to 0 when there is no wave or creation fails.
        /// </summary>
        public int m_nAllJoin = 0;
        public FightResult m_nFightResult;
        public bool m_bWaitBossCutIn = false;					//判斷boss是否有cutin事件
        public bool m_bBossEsc = false;
        /// <summary>
        /// Cleared to zero by LoadAwake at the start of every battle.
        /// </summary>
        public ulong m_n64PauseType = 0x00;
        /// <summary>
        /// False from Awake until OnDarkFadeOK, which sets it after the opening drama or
        /// sudden-event check has been started.
        /// </summary>
        public bool m_bLoadStart = false;

        /// <summary>
        /// Stays empty after Init.
        /// </summary>
        protected List<int> m_ListBornInside = null;
        /// <summary>
        /// Init fills this with born-area numbers 7 to 12; both first-wave creations in LoadAwake
        /// use it.
        /// </summary>
        protected List<int> m_ListBornOutside = null;
        /// <summary>
        /// Init fills this in the order 16, 17, 18, 13, 14, 15.
        /// </summary>
        protected List<int> m_ListBornJump = null;
        /// <summary>
        /// Init fills this with four fixed points on the left side of the field.
        /// </summary>
        protected List<Vector3>	m_ListActorBorn = null;							//玩家初始位置集合
        protected List<CardSlot> m_GetMemList = null;
        /// <summary>
        /// Init fills this with the same four points as m_ListActorBorn, but with x negated.
        /// </summary>
        protected List<Vector3>	m_ListPVPRivalBorn = null;					//PVP時敵方隊伍初始位置集合
        [System.NonSerialized]
        [HideInInspector]
        public List<CCreature> m_ListInitCre = null;						//原始站位表中玩家的參戰設定
        [HideInInspector]
        public Dictionary< long, int > m_ListDebugMobID = null;					//Mob記錄表
        public Dictionary< long, CJoinCreature > m_dicJoinMob = null;		//第一波的Join怪物設定集合
        /// <summary>
        /// LoadAwake resets this to 0 and then pre-decrements it for the boss, so the boss gets ID
        /// -1. That value is passed as the starting ID for the first wave.
        /// </summary>
        public static long m_nNewMobID = 0;												//怪物編號遞減器
        /// <summary>
        /// Reset to 0 by LoadAwake together with m_nNewMobID.
        /// </summary>
        public static long m_nNewActorID = 0;											//玩家替身編號遞減器
        protected bool m_bLoading = false;										//場景是否都準備好了可以開始
        
        public SuddenEventCtrller m_EventCtrller = null;				//突發事件編舞怪
        /// <summary>
        /// Set from LoadMobSudden only when the boss was not already placed and there is no assist
        /// info; CheckSuddenEvent reads it to decide whether to show the prompt.
        /// </summary>
        protected bool m_bAskEvent = false;										//事件詢問
        /// <summary>
        /// Set only when the server accepts the sudden event in SuddenEventCallback.
        /// </summary>
        protected bool m_bReceiveEvent = false;								//接受事件
        protected bool m_bEventBuff = false;										//ＢＵＦＦ類型						
        /// <summary>
        /// Loaded from the skill ID in the second value of sudden data type 2.
        /// </summary>
        protected SKILL_DATA m_EventSkill = null;								//有效期限內的 使用技能

        public GameObject PanelGodGift = null;							//神聖大禮
        public GameObject SpriteWin = null;									//除敵音效判定
        public bool m_bDoFinal = false;											//是否處於播放最後必殺技效果的時間
        public bool m_bHaveGodGift = false;									//是否有神聖禮物
        public bool m_bGetGift = false;											//是否有拿到神聖禮物
        public BlurEffect m_BlurEffect = null;								//濾鏡
        public UICamera m_UICamera = null;										//2dCamera
        public Camera m_3DCamera = null;											//3dCamera
        public Camera m_PadCamera = null;										//Pad戰鬥畫面的Camera

        public Vector2 m_ScreenPos;//射線會用到
        /// <summary>
        /// Static, so it outlives the component. Init replaces it with a new loader that has
        /// caching off, and OnClear drops it. OnCompletePrefab does nothing while it is null.
        /// </summary>
        public static MultiLoader m_PrefabLoader = null;
        /// <summary>
        /// Set true in OnCompletePrefab, just before the models are built.
        /// </summary>
        protected bool m_bPreLoadEnd = false;					//預先物件是否讀取完畢
        /// <summary>
        /// The regular-fight path of LoadAwake adds two IDs here; the PVP and GVG paths return
        /// before that step.
        /// </summary>
        public List<int> m_ListPreCacheSkID = null;		//預先載入動畫用的Skill清單
        /// <summary>
        /// Filled in LoadAwake and cleared in OnCompletePrefab after the loader finishes.
        /// </summary>
        public List<string> m_ListPrefabPath = null;	//預先載入物件清單
        private bool m_bGetGuildSkill = false;						//獲取公會技能
        
        [HideInInspector]
        public Dictionary<int, BatchLoader > m_dicBatchMobLoader = null;		//同一種類批次讀取單位

        public static int ms_nSkipSkillRes = 0;		//略過所有技能模型

        private bool m_bDramaShow = false;
        /// <summary>
        /// Set true by LoadAwake and read through UseServerData.
        /// </summary>
        private bool m_bUseServerData = false;
        public UILabel m_LabelLog = null;
        public Vector3 m_PreFixPos;
        public Vector3 m_AftFixPos;
        private List<string> partyAssets = null;

        public bool UseServerData
        {
            get { return m_bUseServerData; }
        }

        public int AliveMobNum
        {
            // Can go negative only if the dead count runs past the enemy count; no clamping is
            // done here.
            get { return m_EnemyNum - m_nDeadEnemy; }
        }
        
        void Awake()
        {
            // Reset here so the flag stays false until OnDarkFadeOK, even if the component is
            // reused.
            m_bLoadStart = false;
            Debug.Log("!!!!!!!!  Awake()  !!!!!!!!!");

        }

		void Start()
		{
			// All battle setup runs from Start through LoadAwake, after every Awake in the scene
			// has run.
			Debug.Log("!!!!!!!!  Start()  !!!!!!!!!");
            
            // This call is the only entry point into the loading chain that ends in LoadStart.
            LoadAwake();
		}
        
        public void Init()
        {
            // Creates every shared collection. Calling Init again replaces them and drops whatever
            // the previous battle stored.
            m_CreaturePool = new Dictionary< long, CCreature >();
            m_dicAIMap = new Dictionary<long, DnmAIStateMachine>();
            m_mapInitXY = new Dictionary<long, Vector3>();
            m_dicJoinMob = new Dictionary<long, CJoinCreature>();
            m_ListInitCre = new List<CCreature>();
            
            m_EndGameTimer = new CCountDownTimer(2.0f);
            // The timer is created stopped, so NotifyOnGameOver fires only after other code
            // restarts it.
            m_EndGameTimer.OnTimeEnd = new CCountDownTimer.CallTimeEnd(NotifyOnGameOver);
            m_EndGameTimer.IsStop = true;
            
            m_RunGameTimer = new NcTimerTool();
            // Replaces the static loader each time, so a loader left from a previous scene is
            // discarded here.
            m_PrefabLoader = new MultiLoader();
            m_PrefabLoader.UseLoaderCache = false;
            
            // The fight module is set up before the action factory and the born lists that the AI
            // uses.
            Singleton<DnmFightModule>.Instance.Init();
            
            m_ListBornInside = new List< int >();
            m_ListBornOutside = new List<int>();
            // Born-area numbers as they stand; they are passed to CreateMobByBornArea as positions
            // for mobs that enter from outside.
            m_ListBornOutside.Add(7);
            m_ListBornOutside.Add(8);
            m_ListBornOutside.Add(9);
            m_ListBornOutside.Add(10);
            m_ListBornOutside.Add(11);
            m_ListBornOutside.Add(12);
            m_ListBornJump = new List< int >();
            m_ListBornJump.Add(16);
            m_ListBornJump.Add(17);
            m_ListBornJump.Add(18);
            m_ListBornJump.Add(13);
            m_ListBornJump.Add(14);
            m_ListBornJump.Add(15);
            //----------------------	== 暫先寫死
            m_ListActorBorn = new List< Vector3 >();
            // Fixed party start points; index order decides which slot each party member uses.
            m_ListActorBorn.Add(new Vector3(-14.0f, 0f, 5.0f));
            m_ListActorBorn.Add( new Vector3( -24.0f, 0f, 10.0f ) );
            m_ListActorBorn.Add( new Vector3( -23.0f, 0f, 22.0f ) );
            m_ListActorBorn.Add( new Vector3( -23.0f, 0f, -8.0f ) );
            //---------------------|||	== 暫先寫死
            m_ListPVPRivalBorn = new List<Vector3>();
            // Mirror of m_ListActorBorn across x = 0. For example, (-14, 0, 5) becomes (14, 0, 5).
            m_ListPVPRivalBorn.Add(new Vector3(14.0f, 0f, 5.0f));
            m_ListPVPRivalBorn.Add(new Vector3(24.0f, 0f, 10.0f));
            m_ListPVPRivalBorn.Add(new Vector3(23.0f, 0f, 22.0f));
            m_ListPVPRivalBorn.Add(new Vector3(23.0f, 0f, -8.0f));
            //-----------------
            m_ListPreCacheSkID = new List<int>();
            m_ListPrefabPath = new List<string>();
            //------------------
            m_ActionFactory = new AICmdFactory();
            partyAssets = new List<string>();
            m_ActionFactory.Init();

            m_ListDebugMobID = new Dictionary<long, int>();
        }
        /// <summary>
        /// Static teardown: drops the shared prefab loader and clears the static state of the
        /// listed AI and drop classes. The mob and actor ID counters are not touched here;
        /// LoadAwake resets those instead.
        /// </summary>
        public static void OnClear()
        {
            if(null != m_PrefabLoader)
            {
                m_PrefabLoader = null;
            }
            SuddenEventCtrller.OnClear();
            DnmAIStateMachine.OnClear();
            AIStateEnd.OnClear();
            AIStateStartJumpJoin.OnClear();
            DropBox.OnClear();
        }
        protected void LoadAwake()
        {
            // Clears the scene-switch flag and forces Time.timeScale back to 1, so the battle runs
            // at normal speed whatever the previous scene left behind.
            ModuleBase<SaveDataMgr>.Instance.SwitchScene = false;
            Actor3DUpgradeInfo.isLegacy = true;
            Time.timeScale = 1f;

            m_fModelBaseScale = 1f;
            
            // The object pool is set up before Init, and later prefab lookups such as
            // CreateSceneFx and MakeSuddenEventCtrller depend on it.
            Singleton<ObjectPoolManager>.Instance.Init();
            Init();

            // Common actor, effect and sound assets queued for preloading; this list is cleared
            // once OnCompletePrefab runs.
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Actor/", "MS001"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Actor/", "MM040"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "FX_JOYIN_SMOKE"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "FX_JOYIN_START"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "FX_BOSS_RUN_1"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "FX_BOSS_EVOLUTION"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "FX_OPEN_GIFT"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "FX_DIE"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "FX_Bstow"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "S_P_B_47"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "S_P_B_48"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "S_P_B_49"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "S_P_B_50"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "U_FIGHT_FX_05"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "U_FIGHT_FX_06"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "U_FIGHT_FX_07"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Effect/", "U_FIGHT_FX_08"));

            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("FX/", "U_MAIN_031_FX_01"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("FX/", "U_MAIN_031_FX_02"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("FX/", "FX_MOBHPDOWN"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Sound/", "Broken_glass"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Sound/", "Broken_glass_poa"));
            m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Sound/", "S_H_BATTLE_CLAIM"));

            // A positive cheat scene ID replaces the saved scene ID.
            ms_SelectFullID = ModuleBase<SaveDataMgr>.Instance.CurrentSceneID;
            if (BattleSceneLoader.m_sCheatCodeSceneID > 0)
            {
                ms_SelectFullID = BattleSceneLoader.m_sCheatCodeSceneID;
            }

            // A failed load is only logged and setup continues; later steps still read
            // m_ConstScene.
            bool bLoad = LoadSceneData(ms_SelectFullID);
            if(!bLoad)
            {
                Debug.Log("!!!!!!!!  Load Scene Fail  !!!!!!!!!");
            }

            // Only these two scene IDs turn on the on-screen log label, which must be assigned in
            // that case.
            if (ms_SelectFullID == 799999 || ms_SelectFullID == 799998)
            {
                NGUITools.SetActive(m_LabelLog.gameObject, true);
                m_LabelLog.text = "Log訊息";
            }
            
            ModuleBase<SaveDataMgr>.Instance.EnterBattleScene();
            
            // Counters, flags and the static ID counters are reset so that a new battle does not
            // inherit the last one's values.
            m_PlayerNum = 0;
            m_EnemyNum = 0;
            m_nDeadPlayer = 0;
            m_nDeadEnemy = 0;
            m_nCurMobJoin = 0;

            m_nNewMobID = 0;
            m_nNewActorID = 0;

            m_nFightResult = FightResult.eUnknow;

            m_bWaitBossCutIn = false;
            m_bDoFinal = false;
            m_bHaveGodGift = false;
            m_bGetGift = false;
            m_n64PauseType = 0x00;

            m_bAskEvent = false;
            m_bReceiveEvent = false;
            m_bEventBuff = false;

            m_bLoading = false;
            
            m_bPreLoadEnd = false;
            m_bGetGuildSkill = false;
                        
            CBuffModule.m_BuffSeqID = 0;
            m_bUseServerData = true;

            // Extra actors are placed only when the party has at least one member.
            PartyItem List = ModuleBase<BattleModule>.Instance.GetParty();
            if ( null != List && List.MemberList.Count > 0 )
            {
                // Born positions are adjusted before any InitActor call, since the supporter
                // position is read from m_mapInitXY.
                AdjustBorn();

                //讀取我方資料				
                if ( ModuleBase<BattleModule>.Instance.GetBattleType() != BattleType.PVP
                     && null != List.Supporter && ModuleBase<BattleModule>.Instance.GetBattleType() != BattleType.GVG )
                {
                    //協助者，位置在場外
                    int nTempID = 50;
                    // In a regular fight the supporter starts at the position stored under key 50,
                    // or at the fixed fallback.
                    Vector3 vPos = Vector3.zero;
                    if (m_mapInitXY.ContainsKey(50))
                    {
                        vPos = m_mapInitXY[nTempID];
                    }
                    else
                    {
                        vPos = new Vector3(-50.0f, 0.0f, -5.0f);

                    }
                    // The supporter is passed with false as the last argument and the same first
                    // argument as the GVG extras.
                    InitActor(5, List.Supporter, vPos, false);
                }
                else if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.GVG )
                {
                    int nTempID = 50;
                    // GVG has no supporter; instead, party members past index 2 start at the same
                    // stored position.
                    Vector3 vPos = Vector3.zero;
                    if (m_mapInitXY.ContainsKey(50))
                    {
                        vPos = m_mapInitXY[nTempID];
                    }
                    else
                    {
                        vPos = new Vector3(-50.0f, 0.0f, -5.0f);

                    }
                    // Example: with 5 members, indices 3 and 4 are both placed at vPos; with 3 or
                    // fewer, nothing happens.
                    if (List.MemberList.Count > 3)
                    {
                        for (int index = 3; index < List.MemberList.Count; ++index)
                        {
                            InitActor(5, List.MemberList[index].CurrentItem, vPos, false);
                        }
                    }
                }
            }

            // PVP hides the event panel, loads the rival party and returns right after LoadStart.
            // It therefore skips mob setup, the panel registration with SuddenEventCtrller and the
            // skill precache entries below.
            if ( ModuleBase< BattleModule >.Instance.GetBattleType() == BattleType.PVP )
            {
                Debug.Log("===== PVP =====");
                GameObject goEvent = GameObject.Find("Panel - Event");
                if( null != goEvent )
                {
                    NGUITools.SetActive(goEvent, false);
                }

                //遊戲內怪物設定
                LoadPVPRivalParty();
                {
                    // This call is the last step of the PVP path.
                    LoadStart();
                }

                return;
            }
            else if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.GVG)
            {
                Debug.Log("===== GVG =====");
                GameObject goEvent = GameObject.Find("Panel - Event");
                if (null != goEvent)
                {
                    NGUITools.SetActive(goEvent, false);
                }
                //將對方隊伍的角色一一出現,目前暫時讀取檔案prefab
                GVGRivalType resultType = ModuleBase<GuildWarModule>.Instance.gvgRivalType;
                // A real rival loads that rival's party. NPC and Empty_Player both load default
                // mobs plus three join entries.
                switch (resultType)
                {
                    case GVGRivalType.Player:
                        LoadGVGRivalParty();
                        break;
                    case GVGRivalType.NPC:
                    case GVGRivalType.Empty_Player:
                        LoadGVGMobDefault();
                        
                        List<MOB_JOYIN> listGVGJoin = new List<MOB_JOYIN>();
                        // The loop runs for i = 3, 4 and 5, so the mob IDs come from constant
                        // variables 371, 372 and 373. Each entry adds one mob with join type 2 and
                        // move time 120.
                        for (int i = 3; i < 6; i++)
                        {
                            int nGVGMobID = ConstDataUtil.GetIVariable(368 + i);
                            MOB_JOYIN GVGMobJoinData = new MOB_JOYIN
                            {
                                n_MOB_ID = nGVGMobID,
                                n_MOB_NUM = 1,
                                n_JOYIN_TYPE = 2,
                                n_MOVE_TIME = 120
                            };
                            listGVGJoin.Add(GVGMobJoinData);
                        }
                        m_nAllJoin = 1;
                        int nGVGMobNum = 3;
                        // The three GVG mobs are created from the next mob ID using the outside
                        // born areas.
                        bool bGVGAllJoined = CreateGVGMobByBornArea(m_nNewMobID, nGVGMobNum, listGVGJoin, m_ListBornOutside, m_nAllJoin, true);
                        if (nGVGMobNum <= 0)
                        {
                            m_nAllJoin = 0;
                            m_ConstScene.n_MOB_HIDE_NUM = 0;
                        }
                        else if (bGVGAllJoined == false)
                        {
                            m_nAllJoin = 0;
                            m_ConstScene.n_MOB_HIDE_NUM = -1;
                            Debug.Log("Error------預定為第一批波次怪 CreateMobByBornArea = false");
                        }
                        m_nAllJoin = 0;
                        m_ConstScene.n_MOB_HIDE_NUM = 0;
               
                        break;
                }

                // Both GVG rival types end here and return before the regular-fight steps.
                LoadStart();
                return;
            }
            else
            {
                //載入怪物(包含Boss)設定
                LoadMobDefault();

                // With a cheat scene, any saved boss encounter is cleared so the scene's own boss
                // is used.
                if (BattleSceneLoader.m_sCheatCodeSceneID > 0)
                {
                    ModuleBase<SaveDataMgr>.Instance.m_Boss = null;
                }

                //預先出現區塊的方式為SceneDB，Boss
                if (null != ModuleBase<SaveDataMgr>.Instance.m_Boss)
                {
                    // A saved boss overrides the scene's born area and boss ID. Otherwise, assist
                    // info supplies the boss ID and sets entry type 2 and value 10.
                    m_ConstScene.n_MOB_BORN_NUM = ModuleBase<SaveDataMgr>.Instance.m_Boss.m_nBornArea;
                    m_ConstScene.n_BOSS_ID = ModuleBase<SaveDataMgr>.Instance.m_Boss.FullID;
                }
                else if (null != ModuleBase<SaveDataMgr>.Instance.m_AssistInfo)
                {
                    m_ConstScene.n_BOSS_ID = ModuleBase<SaveDataMgr>.Instance.m_AssistInfo.m_nBossID;
                    m_ConstScene.n_BOSS_IN_TYPE = 2;
                    m_ConstScene.n_VALUE = 10;
                }

                // Read after the overrides above, so a saved boss's born area is the one used.
                int nBornArea = m_ConstScene.n_MOB_BORN_NUM;

                // A positive boss ID from SaveDataMgr wins; otherwise the scene's boss ID is used.
                int nBossFullID = ModuleBase<SaveDataMgr>.Instance.GetBossID() > 0 ? ModuleBase<SaveDataMgr>.Instance.GetBossID() : m_ConstScene.n_BOSS_ID;


                // Pre-decrement gives the boss the next negative ID, which is -1 right after the
                // reset above.
                --m_nNewMobID;
                bool bPreBossAlready = InitMob(m_nNewMobID, nBossFullID, true, 0, nBornArea);
                // The grade message is sent only when the boss AI has pre-avatar data with a grade
                // above zero.
                DnmMachineBoss BossAI = GetAIMachine(m_nNewMobID) as DnmMachineBoss;
                if( null != BossAI && null != BossAI.m_BossData && null != BossAI.m_BossData.m_PreAvatar && BossAI.m_BossData.m_PreAvatar.m_nGrade > 0 )
                {
                    BossAI.m_Behaviour.m_Behaviour.SendMessage("SetActorGrade", BossAI.m_BossData.m_PreAvatar.m_nGrade, SendMessageOptions.DontRequireReceiver);
                }

                //一開始就需要先動作的怪物是用FirstActionList方式讀入----------------------
                List<MOB_JOYIN> listJoinMob = new List<MOB_JOYIN>();
                // Up to three first-action mobs come from the scene fields. Each has a count of 1,
                // join type 2 and the scene's move time, and IDs of zero or below are skipped.
                if (m_ConstScene.n_MOB_ID_1 > 0)
                {
                    MOB_JOYIN FSMob = new MOB_JOYIN
                        {
                            n_MOB_ID = m_ConstScene.n_MOB_ID_1,
                            n_MOB_NUM = 1,
                            n_JOYIN_TYPE = 2,
                            n_MOVE_TIME = m_ConstScene.n_MOVE_TIME
                        };
                    listJoinMob.Add(FSMob);
                }
                if (m_ConstScene.n_MOB_ID_2 > 0)
                {
                    MOB_JOYIN FSMob = new MOB_JOYIN
                        {
                            n_MOB_ID = m_ConstScene.n_MOB_ID_2,
                            n_MOB_NUM = 1,
                            n_JOYIN_TYPE = 2,
                            n_MOVE_TIME = m_ConstScene.n_MOVE_TIME
                        };
                    listJoinMob.Add(FSMob);
                }
                if (m_ConstScene.n_MOB_ID_3 > 0)
                {
                    MOB_JOYIN FSMob = new MOB_JOYIN
                        {
                            n_MOB_ID = m_ConstScene.n_MOB_ID_3,
                            n_MOB_NUM = 1,
                            n_JOYIN_TYPE = 2,
                            n_MOVE_TIME = m_ConstScene.n_MOVE_TIME
                        };
                    listJoinMob.Add(FSMob);
                }
                
                //配置出現的位置
                m_nAllJoin = 1; //要一起出現的怪物初始化值
                // A hide count of zero or below means no first wave waits, and the count is stored
                // as 0. A failed creation stores -1 and clears m_nAllJoin.
                int nHideMobNum = m_ConstScene.n_MOB_HIDE_NUM;
                bool bAllJoined = CreateMobByBornArea(m_nNewMobID, nHideMobNum, listJoinMob, m_ListBornOutside, m_nAllJoin, true);
                if (nHideMobNum <= 0)
                {
                    m_nAllJoin = 0;
                    m_ConstScene.n_MOB_HIDE_NUM = 0;
                }
                else if (bAllJoined == false)
                {
                    m_nAllJoin = 0;
                    m_ConstScene.n_MOB_HIDE_NUM = -1;
                    Debug.Log("Error------預定為第一批波次怪 CreateMobByBornArea = false");
                }

                // Measures the join-data load time with real time and logs it in seconds.
                float currentTime = Time.realtimeSinceStartup;
                LoadMobJoinData();
                currentTime = Time.realtimeSinceStartup - currentTime;
                Debug.Log(string.Format("fLoadSec = {0}", currentTime));

                if ( !bPreBossAlready && null == ModuleBase<SaveDataMgr>.Instance.m_AssistInfo )
                {
                    // The sudden-event prompt is offered only for fights where the boss was not
                    // pre-placed and there is no assist info.
                    m_bAskEvent = LoadMobSudden();
                }

                // Sudden data type 2 supplies the event skill from its second value and the bonus
                // money from its third.
                SUDDEN suEvent = ModuleBase<SaveDataMgr>.Instance.GetSuddenData(2); //重複相遇
                if (null != suEvent)
                {
                    int nIsUsed = suEvent.n_VALUE_1;
                    int nEventSkillID = suEvent.n_VALUE_2;
                    m_EventSkill = LoadSkillData(nEventSkillID);
                    ModuleBase<SaveDataMgr>.Instance.SetTimeEventBonusMoney(suEvent.n_VALUE_3);
                }
                // Sudden data type 3 queues the MM012 model and texture, which
                // MakeSuddenEventCtrller later takes from the object pool.
                SUDDEN AudEvent = ModuleBase <SaveDataMgr >.Instance.GetSuddenData(3); //Event range delting
                if (null != AudEvent)
                {
                    m_ListPrefabPath.Add(AssetHelper.GetAssetRes("Actor/", "MM012"));
                    m_ListPrefabPath.Add(AssetHelper.GetAssetRes("ActorTexture/", "MM012/MM012_0"));
                }

            }

            // The event panel is handed to SuddenEventCtrller and hidden until needed.
            GameObject goSpriteWin = GameObject.Find("Panel - Event");
            if (null != goSpriteWin)
            {
                SuddenEventCtrller.m_PanelEventObj = goSpriteWin;
                NGUITools.SetActive(goSpriteWin, false);
            }

            // Adds 300000 to the half-width form of the first battle item's skill ID, then also
            // queues the fixed ID 399999.
            int nSkillID = 300000 + ConstDataUtil.FullToHalf(ModuleBase<BattleItemManager>.Instance.GetSkillID(0));
            m_ListPreCacheSkID.Add(nSkillID);
            m_ListPreCacheSkID.Add(399999);


            // This LoadStart call is reached only on the regular-fight path.
            LoadStart();
        }

        protected void LoadStart()
        {
            Debug.Log("StartLoadScene................");
            // The scene to load is named by the scene data's s_MODLE_ID field; PreLoadSkillFx is
            // called when loading completes.
            BattleSceneLoader.SceneName = m_ConstScene.s_MODLE_ID;

            Singleton<BattleSceneLoader>.Instance.StartLoadScene(new EventDelegate.Callback(PreLoadSkillFx));
            // Blur effect and UI camera are looked up in this object's parents right after
            // starting the load.
            m_BlurEffect = NGUITools.FindInParents<BlurEffect>(this.gameObject);
            m_UICamera = NGUITools.FindInParents<UICamera>(this.gameObject);
            Debug.Log("StartLoadScene End................");
        }

        public virtual void CreateSceneFx()
        {
            // Does nothing when the loader has produced no scene effect list.
            if (BattleSceneLoader.ListSceneFx == null)
                return;
            int nCount = BattleSceneLoader.ListSceneFx.Count;
            for (int i = 0; i < nCount; ++i)
            {
                string sFxPath = BattleSceneLoader.ListSceneFx[i];

                // Paths not present in the object pool are skipped, and the remaining effects are
                // played under this object.
                GameObject tmp = Singleton<ObjectPoolManager>.Instance.GetPrefab<GameObject>(sFxPath);

                if(null == tmp )
                {
                    continue;
                }

                FxPlayer.ShowFX(tmp, gameObject, 1.0f, false);
            }

        }

        protected void OnCompletePrefab()
        {
            Debug.Log( "OnCompletePrefab" );
            // The loader is null once OnClear has run; in that case none of the model building
            // below happens.
            if( null == m_PrefabLoader )
            {
                return;
            }

            // Unhooks its own handlers so a later completion cannot rebuild the models a second
            // time.
            m_PrefabLoader.OnComplete -= OnCompletePrefab;
            m_PrefabLoader.OnError -= OnErrorPrefab;
            m_PrefabLoader.OnItemComplete -= OnGetAssetToken;
            m_ListPrefabPath.Clear();

            m_bPreLoadEnd = true;

            //製造人物模型
            MakeActorModel();
            //製造怪物模型
            MakeMobModel();
            //模型準備好就載入戰鬥畫面上的特效
            ModuleBase< BattleModule >.Instance.LoadBattleUIFx();
			// Actor models are made before the mob models and UI calls, so m_PlayerNum is counted
			// before the error check below.
			Singleton<BattleUIController>.Instance.LoadBattleItem();
            //更新戰鬥畫面上的數值
            Singleton<BattleUIController>.Instance.UpdateTopUI();
            //製造突發事件
            MakeSuddenEventCtrller();
            // Runs after MakeSuddenEventCtrller, so the controller is already in m_dicAIMap under
            // key 999 when it exists.
            NotifyMachine( 7, 0, 0, 0 );
			//製造場景並將場景傳送會map物件
            OnLoadSceneOK();
            // 設置背景音樂
            DNMTools.PlayBGM(m_ConstScene.s_MUSIC);
            // A null callback means the popup only informs; loading is not stopped.
            if (m_PlayerNum <= 0)
            {
                string strMsg = "PARTY DATA ERROR!";
                ButtonParam OKCancel;
                OKCancel = new ButtonParam();
                OKCancel.buttonText = ConstDataUtil.GetUIText(285);
                OKCancel.buttonCallback = null;
                Singleton<UIManager>.Instance.Popup(UIName.CheckBox,new MessageBoxShower(strMsg,OKCancel));
            }
            // Called with false and 15 once the scene is set up.
            EnableCollider( false, 15 );
        }
        /// <summary>
        /// 製造角色模型
        /// </summary>
        protected virtual void MakeActorModel()
        {
            // Dead actors are collected here and faded in the UI at the end, but only when a
            // supporter swap hint is returned.
            List<long> listDeadActor = new List<long>();

            //製造玩家模型
            for (int i = 0; i < m_ListInitCre.Count; ++i)
            {
                // Null entries and IDs of zero or below are skipped, but i still advances, so the
                // UI slot stays tied to the list index.
                CCreature TempChar = m_ListInitCre[i];
                if( null == TempChar )
                {
                    continue;
                }
                if (TempChar.ID <= 0) continue;

                // A failed creation skips the actor entirely, so it is not counted in m_PlayerNum.
                bool bOK = CreateActor(0, TempChar, TempChar.JoinGame, true);
                if (false == bOK)
                {
                    continue;
                }
                if (ModuleBase<BattleModule>.Instance.GetBattleType() == BattleType.GVG)
                {
                    if (TempChar.JoinGame)
                    {
                        m_GVGPlayerNum += 1;
                    }
                }
                ++m_PlayerNum;

                // A dead actor still counts as a player and as a dead player; its JoinGame flag is
                // cleared and its model hidden.
                if (TempChar.IsDead())
                {
                    DnmAIStateMachine OwnerMachine = GetAIMachine(TempChar.ID);
                    if (null != OwnerMachine && null != OwnerMachine.MyCreature)
                    {
                        m_nDeadPlayer++;
                        TempChar.JoinGame = false;
                        NGUITools.SetActive(OwnerMachine.m_ActorObj, false);
                        listDeadActor.Add(TempChar.ID);

                    }
                }

                //戰鬥圈位置初始化
                float x = 123f + i * 215f;
                // Ring x position is 123 + i * 215. For example, i = 2 gives 553, all at y = 81.6.
                float y = 81.6f;
                Vector3 v3UIPos = new Vector3(x, y, 0f);
                Singleton<BattleUIController>.Instance.AddActorUIObj(TempChar.ID, v3UIPos, TempChar.JoinGame);
                //SP技能是否要作用
                ActorUIObj obj = Singleton<BattleUIController>.Instance.GetActorUIObj(TempChar.ID);
                if (null != obj)
                {
                    // SP points are restored from save data only when both the UI object's SP data
                    // and the save entry exist.
                    ActorSaveData ActorSave = ModuleBase<SaveDataMgr>.Instance.GetActorSaveData(TempChar.ID);
                    if (null != obj.m_SpSkillData && null != ActorSave)
                    {
                        obj.m_SpSkillData.m_nCurSPPoints = ActorSave.m_nSpPoints;
                        obj.m_SpSkillData.UpdateUIState();
                    }
                }
             
            }
            //替換成援助者的模型
            bool bHint = false;
            //							= 替身 伙伴的資料本是由玩家控制	
            List<CStartPos> TmpList = GetStartActorList(out bHint);
            // The supporter swap runs only when GetStartActorList sets the hint and its list fits
            // within the in-game actor limit.
            if (bHint)
            {
                if (null != TmpList && TmpList.Count <= Singleton<DnmFightModule>.Instance.m_nInGameActorMax)
                {
                    long serverID = 0l;
                    PartyItem List = ModuleBase<BattleModule>.Instance.GetParty();
                    if ( null != List && List.MemberList.Count > 0 && null != List.Supporter )
                    {
                        // The supporter's ID stays 0 when there is no supporter, so the lookup
                        // below then finds it only if ID 0 is mapped.
                        serverID = List.Supporter.UniqueID;
                    }

                    DnmAIStateMachine SupportAI = GetAIMachine(serverID);
                    //判斷援助者是否存在並是活的
                    if (null != SupportAI && null != SupportAI.MyCreature)
                    {
                        // Only a living player-type supporter is swapped in: base update is
                        // enabled, start positions reset and its combat ring shown again.
                        DnmMachinePlayer player = SupportAI as DnmMachinePlayer;
                        if (null != player && false == SupportAI.MyCreature.IsDead())
                        {
                            player.m_bRunBaseUpdate = true;
                            ResetStartPos(TmpList);

                            //恢復援助者戰鬥圈
                            ActorUIObj ExchangeActorUI = Singleton<BattleUIController>.Instance.GetActorUIObj(serverID);
                            if (null != ExchangeActorUI)
                            {
                                ExchangeActorUI.SetActive(true);
                            }
                        }

                    }


                }
                for (int i = 0; i < listDeadActor.Count; i++)
                {
                    Singleton<BattleUIController>.Instance.TwAlphaActorUI(listDeadActor[i], true);
                }
            }


        }
        /// <summary>
        /// 製造怪物模型
        /// </summary>
        protected virtual void MakeMobModel()
        {
            // Keys of the pool are not used; the creature's own ID decides whether it is treated
            // as a mob.
            foreach(KeyValuePair< long, CCreature > itPair in m_CreaturePool)
            {
                CCreature TempChar = itPair.Value;
                if(null == TempChar)
                {
                    continue;
                }
                // Zero and positive IDs belong to party actors, whose models MakeActorModel
                // already builds.
                if (TempChar.ID >= 0) continue;

                // The negative ID is cast to int and JoinGame is passed for both flags.
                bool bOK = CreateActor((int)TempChar.ID, TempChar, TempChar.JoinGame, TempChar.JoinGame);
                if ( false == bOK)
                {
                    string sWarn = "Error!!! MakeMobModel()--CreateActor(ID=" + TempChar.ID;
                    Debug.Log(sWarn);
                    continue;
                }

                // Only PVP mobs register skill values with the battle UI.
                if ( TempChar is CPVPMob )
                {
                    Singleton<BattleUIController>.Instance.AddPvPSkillValue(TempChar);
                }
            }

            //Drop表的紀錄總指
            ModuleBase<SaveDataMgr>.Instance.AssignDrop();
        }

        private void MakeSuddenEventCtrller()
        {
            //=== Evnet range delting
            SUDDEN AudEvent = ModuleBase<SaveDataMgr>.Instance.GetSuddenData(3);
            // The controller is built only when sudden data type 3 exists; any failed step returns
            // without adding it to m_dicAIMap.
            if (null == AudEvent)
            {
                return;
            }
            
            // Depends on the MM012 prefab that LoadAwake queued for the same event type.
            GameObject prefab = Singleton<ObjectPoolManager>.Instance.GetPrefab<GameObject>("MM012");
            if (null == prefab)
            {
                return;
            }
            GameObject obj = NGUITools.AddChild(gameObject, prefab);
            if( null == obj )
            {
                return;
            }
            // Set before the behaviour check, so a failure after this point leaves the field
            // assigned but the AI unregistered.
            m_EventCtrller = obj.AddComponent<SuddenEventCtrller>() as SuddenEventCtrller;
            if(null == m_EventCtrller)
            {
                return;
            }
            Actor3DBehaviour actor = CreateActor3DBehaviour(obj);
            if(null == actor)
            {
                return;
            }
            m_EventCtrller.m_ActorObj = obj;
            if( null != actor.m_shadow )
            {
                NGUITools.SetActive(actor.m_shadow, false);
            }                 

            // Grade 1 and the prefab name are sent without requiring a receiver, so missing
            // handlers are ignored.
            actor.SendMessage("SetModelName", prefab.name, SendMessageOptions.DontRequireReceiver);
            actor.SendMessage("SetActorGrade", 1, SendMessageOptions.DontRequireReceiver);

            
            actor.SetListenEvent(obj);
            ActorBehaviourAdapter TempBehaviour = new ActorBehaviourAdapter();
            TempBehaviour.SetBehaviour(actor);
            m_EventCtrller.m_Behaviour = TempBehaviour;

            m_EventCtrller.MakeUpAI();
            // Dictionary.Add throws if key 999 is already present, so this runs once per battle
            // after Init.
            m_dicAIMap.Add(999, m_EventCtrller);
            
        }
        
        protected void OnErrorPrefab( string sPath, string sMsg )
        {
            // Only logs the error; the load is not stopped and the handlers stay attached.
            if( string.IsNullOrEmpty( sMsg ) )
            {
                sMsg = "Unknow!!!";
            }

            Debug.Log( "OnErrorPrefab = " + sMsg );
        }
        
        public void OnLoadSceneOK()
        {
            // Camera and model are adjusted before the fade, and OnDarkFadeOK continues the chain
            // once the fade ends.
            Singleton<BattleSceneLoader>.Instance.AdjustCameraViewAndModel();
            Singleton<BattleUIController>.Instance.DarkBackgroundFade(new EventDelegate.Callback(OnDarkFadeOK));
            CreateSceneFx();
            Debug.Log("!!!!!!!!  OnLoadSceneOK()  !!!!!!!!!");
        }

        public void OnDarkFadeOK()
        {
            //播放展演
            bool bRet = OpenDrama(BattleDramaType.Opening, CheckSuddenEvent);
            // When no opening drama plays, the sudden-event check runs at once; otherwise the
            // drama calls it at its end.
            if (!bRet)
            {
                CheckSuddenEvent();
            }

            // Set after the drama or check has started, not after it finishes.
            m_bLoadStart = true;
        }

        private void CheckSuddenEvent()
        {
            //播放展演，宣告遇到怪物
            if (m_bAskEvent)
            {
                //突發事件
                ButtonParam Left;
                // Left button accepts the event and right button refuses it.
                Left = new ButtonParam();
                Left.buttonText = ConstDataUtil.GetUIText(627);
                Left.buttonCallback = OnYes;

                ButtonParam Right;
                Right = new ButtonParam();
                Right.buttonText = ConstDataUtil.GetUIText(628);
                Right.buttonCallback = OnNo;

                // The boss name replaces $V1 in the prompt text, and stays empty when no boss is
                // found.
                string sName = string.Empty;
                CCreature obj = GetBoss();
                if (null != obj)
                {
                    sName = obj.Name;
                }

                string sTitleAsk = string.Empty;
                string sAskTemp = ConstDataUtil.GetUIText(626);
                sTitleAsk = sAskTemp.Replace("$V1", sName);

                // The prompt is shown with three false flags; no code path continues until one of
                // the two buttons is pressed.
                Singleton<UIManager>.Instance.Popup(UIName.CheckBox, new MessageBoxShower(sTitleAsk, new ButtonParam[] { Left, Right }), false, false, false);
            }
            else
            {
                // Without a pending event, the boss cut-in plays directly.
                OnPlayCutIn(); //打bossCutIn
            }
        }
        
        /// <summary>
        /// 接受突發事件
        /// </summary>
        /// <param name="go"></param>
        public void OnYes(GameObject go)
        {
            // Acceptance is decided by the server, and its answer arrives in SuddenEventCallback.
            ModuleBase<BattleModule>.Instance.SendAcceptSuddenEventToServer(SuddenEventCallback);
        }
        /// <summary>
        /// 接受突發事件的回送
        /// </summary>
        /// <param name="bSuccess"></param>
        private void SuddenEventCallback( bool bSuccess )
        {
            // A failed server reply is treated exactly like pressing No.
            if( false == bSuccess )
            {
                OnNo( null );
                return ;
            }
            // Flags the boss cut-in as waiting and records the accepted event before the cut-in
            // plays.
            m_bWaitBossCutIn = true;
            m_bReceiveEvent = true;
            OnPlayCutIn();
        }
        /// <summary>
        /// 拒絕突發事件
        /// </summary>
        /// <param name="go"></param>
        public void OnNo(GameObject go)
        {
            // Refusing moves the boss AI to the end state if it exists, and the cut-in still plays
            // either way.
            m_bWaitBossCutIn = false;
            CCreature obj = GetBoss();
            if (null != obj)
            {
                DnmAIStateMachine AI = GetAIMachine(obj.ID);
                if (null != AI)
                {
                    //還原怪物是真的
                    SwitchState(obj.ID, DnmAISTATE.e_STATE_END);
                }
            }

            OnPlayCutIn();
        }
    }
}
