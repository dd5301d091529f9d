using System;
using System.Collections.Generic;
using UnityEngine;
using DivinaMProtocol.Common;
using Creature;

/// <summary>
/// What the battle of one stage keeps across its scenes: the server's drop pack, the scene list
/// and the current scene, the scene's mobs and their drops, the party's HP and SP between
/// scenes, sudden events, bonuses, and the rewards of the end response with the values before it.
/// </summary>
public class SaveDataMgr : ModuleBase<SaveDataMgr>
{
    public class BossInfo
    {
        public int m_nBornArea;
        public int FullID;
    }

    public class AssistInfo
    {
        public int m_nBossID;
        public int m_nRemainHP;
    }

    public bool SwitchScene = false;
    public BossInfo m_Boss = null;
    public AssistInfo m_AssistInfo = null;
    public int GetItem = 0;
    public int SurvivalPoints { get; set; }
    public int SurvivalStageNumber { get; private set; }
    public int TimeBonusMoney { get; private set; }
    public int OldEXP { get; private set; }
    public int OldGold { get; private set; }
    public int CurrentStageSceneListIndex { get; private set; }
    public Dictionary<string, NotifyItemInfo> DropItem { get; set; }
    public Dictionary<string, NotifyCardInfo> DropCard { get; set; }

    private StageDisplayPack m_Pack = null;
    private int m_nMobIndex = 0;
    private List<int> m_listScene = new List<int>();
    private List<int> m_listUsedEvent = new List<int>();
    private Dictionary<long, CCreature> m_dicMob = new Dictionary<long, CCreature>();
    private Dictionary<long, ActorSaveData> m_dicActorSave = new Dictionary<long, ActorSaveData>();
    private Dictionary<long, ActorLevelUpData> m_dicLevelUp = new Dictionary<long, ActorLevelUpData>();

    public int BonusMoney { get { return m_Pack == null ? 0 : m_Pack.m_iGoldBonus; } }
    public int GetEXP { get { return m_Pack == null ? 0 : m_Pack.m_iIncreaseEXP; } }
    public int SceneListCount { get { return m_listScene.Count; } }
    public int CurrentSceneID { get { return NextStageSceneID(0); } }

    /// <summary>
    /// A new battle starts from its first scene. The pack of an accepted sudden event only
    /// replaces the drops: the battle goes on in the same scene.
    /// </summary>
    public void InitSaveData(StageDisplayPack pack)
    {
        m_Pack = pack;
        m_AssistInfo = pack == null || pack.m_AssistBattle == null ? null
            : new AssistInfo { m_nBossID = pack.m_AssistBattle.m_ID, m_nRemainHP = pack.m_AssistBattle.m_RemainHP };
        if (ModuleBase<BattleModule>.Instance.IsSuddenEventBattle)
        {
            return;
        }
        m_Boss = null;
        GetItem = 0;
        SurvivalPoints = 0;
        SurvivalStageNumber = 0;
        TimeBonusMoney = 0;
        DropItem = null;
        DropCard = null;
        CurrentStageSceneListIndex = 0;
        m_listUsedEvent.Clear();
        m_dicActorSave.Clear();
        m_listScene.Clear();
        STAGE stage = pack == null ? null : ConstDataUtil.GetRowData<STAGE>(ConstDataTables.STAGE, ConstDataUtil.FullToHalf(pack.m_iStageID));
        for (int i = 1; stage != null && i <= Mathf.Max(1, stage.n_STAGE_NUM); i++)
        {
            int nSceneID = stage.Field<int>("n_SCENE_ID_" + i);
            if (nSceneID > 0)
            {
                m_listScene.Add(nSceneID);
            }
        }
    }

    public void EnterBattleScene()
    {
        m_nMobIndex = 0;
        m_dicMob.Clear();
    }

    /// <summary>Moves on to the stage's next scene; false on the last one.</summary>
    public bool GoNextScene()
    {
        if (CurrentStageSceneListIndex + 1 >= m_listScene.Count)
        {
            return false;
        }
        CurrentStageSceneListIndex++;
        SwitchScene = true;
        return true;
    }

    public void OnSceneClear()
    {
        SurvivalStageNumber++;
    }

    public int NextStageSceneID(int nOffset)
    {
        int nIdx = CurrentStageSceneListIndex + nOffset;
        return nIdx >= 0 && nIdx < m_listScene.Count ? m_listScene[nIdx] : 0;
    }

    public SceneDisplayPack GetScenePack(int nSceneID)
    {
        SceneDisplayPack pack = null;
        if (m_Pack != null && m_Pack.dicSceneTreasure != null)
        {
            m_Pack.dicSceneTreasure.TryGetValue(nSceneID.ToString(), out pack);
        }
        return pack;
    }

    public int GetBossID()
    {
        SceneDisplayPack pack = GetScenePack(CurrentSceneID);
        return pack == null ? 0 : pack.m_iBossID;
    }

    /// <summary>The scene's mobs as the server chose them, one after the other; 0 when used up.</summary>
    public int GetNextMobID()
    {
        SceneDisplayPack pack = GetScenePack(CurrentSceneID);
        return pack != null && m_nMobIndex < pack.listMobID.Count ? pack.listMobID[m_nMobIndex++] : 0;
    }

    /// <summary>The stage's sudden event of a kind (SuddenType, the row's n_TYPE); an accepted surprise mob is not offered again.</summary>
    public SUDDEN GetSuddenData(int nSuddenType)
    {
        int nID;
        return FindSudden(nSuddenType, out nID);
    }

    private SUDDEN FindSudden(int nSuddenType, out int nEventID)
    {
        nEventID = 0;
        if (m_Pack == null || m_Pack.m_listSuddenEvent == null)
        {
            return null;
        }
        foreach (int nID in m_Pack.m_listSuddenEvent)
        {
            SUDDEN row = ConstDataUtil.GetRowData<SUDDEN>(ConstDataTables.SUDDEN, ConstDataUtil.FullToHalf(nID));
            if (row != null && row.Field<int>("n_TYPE") == nSuddenType && !m_listUsedEvent.Contains(nID))
            {
                nEventID = nID;
                return row;
            }
        }
        return null;
    }

    public void SaveEventIDToTempList()
    {
        int nID;
        if (FindSudden((int)SuddenType.EventMob, out nID) != null)
        {
            m_listUsedEvent.Add(nID);
        }
    }

    public void SetTimeEventBonusMoney(int nMoney)
    {
        TimeBonusMoney = nMoney;
    }

    /// <summary>The stage's story scenes are not played.</summary>
    public void AddBattleDramaID(int nDramaID)
    {
    }

    public void AddMob(long nSeqID, CCreature cre)
    {
        m_dicMob[nSeqID] = cre;
    }

    /// <summary>
    /// Hands the scene's drops to its mobs: the gold shared out evenly, each card and fragment to
    /// the mob it comes from (else the boss, else the first mob), the stage's item to the boss of
    /// the last scene.
    /// </summary>
    public void AssignDrop()
    {
        SceneDisplayPack pack = GetScenePack(CurrentSceneID);
        List<CCreature> listMob = new List<CCreature>(m_dicMob.Values);
        if (pack == null || listMob.Count == 0)
        {
            return;
        }
        CCreature boss = listMob.Find(c => c.IsBoss) ?? listMob[0];
        for (int i = 0; i < listMob.Count; i++)
        {
            CCreature.CDropAttr drop = listMob[i].m_DropAttr;
            drop.m_nDropMoney = pack.m_iDropGold / listMob.Count + (i == 0 ? pack.m_iDropGold % listMob.Count : 0);
            drop.m_nDropItemNumber = drop.m_nDropCardNumber = drop.m_nDropFragmentNumber = 0;
        }
        foreach (DropCardInfo card in pack.listDropCard)
        {
            (FindMob(listMob, card.SourceMob) ?? boss).m_DropAttr.m_nDropCardNumber++;
        }
        foreach (DropGalleryFragment fragment in pack.listDropFragment)
        {
            (FindMob(listMob, fragment.SourceMob) ?? boss).m_DropAttr.m_nDropFragmentNumber++;
        }
        if (m_Pack.m_iNormalDrop > 0 && m_Pack.m_iNormalID > 0 && CurrentStageSceneListIndex + 1 >= m_listScene.Count)
        {
            boss.m_DropAttr.m_nDropItemNumber++;
        }
    }

    private static CCreature FindMob(List<CCreature> listMob, int nMobID)
    {
        return listMob.Find(c => ConstDataUtil.FullToHalf(c.FullID) == ConstDataUtil.FullToHalf(nMobID));
    }

    public ActorSaveData GetActorSaveData(long nActorID)
    {
        ActorSaveData data = null;
        m_dicActorSave.TryGetValue(nActorID, out data);
        return data;
    }

    public void SaveActorData(long nActorID, int nHP, int nSpPoints)
    {
        m_dicActorSave[nActorID] = new ActorSaveData { m_nHP = nHP, m_nSpPoints = nSpPoints };
    }

    /// <summary>The player's full-auto and fast-forward choices, kept in the player prefs.</summary>
    public void DoLoadBattleSetting()
    {
        BattleUIController.Instance.m_bFullAuto = PlayerPrefs.GetInt("BattleFullAuto", 1) == 1;
        BattleUIController.Instance.FastMultiple = PlayerPrefs.GetInt("BattleFastMultiple", 0);
    }

    /// <summary>The player's exp and gold and the party cards' stats before the end response changes them.</summary>
    public void SaveOldExpAndGold()
    {
        OldEXP = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Exp;
        OldGold = ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Gold;
        m_dicLevelUp.Clear();
        PartyItem party = ModuleBase<BattleModule>.Instance.GetParty();
        if (party == null)
        {
            return;
        }
        foreach (CardItem card in party.ListCardItem())
        {
            ActorLevelUpData data = new ActorLevelUpData();
            data.m_nUniqueID = card.UniqueID;
            data.m_BeforeData.SetData(card);
            m_dicLevelUp[card.UniqueID] = data;
        }
    }

    public ActorLevelUpData GetActorLevelUpData(long nUniqueID)
    {
        ActorLevelUpData data = null;
        m_dicLevelUp.TryGetValue(nUniqueID, out data);
        return data;
    }

    public List<int> GetDropItemIDList()
    {
        return ListAdded(DropItem, typeof(NotifyItemInfo.NotifyType), (int)NotifyItemInfo.NotifyType.Add);
    }

    public List<int> GetDropCardIDList()
    {
        return ListAdded(DropCard, typeof(NotifyCardInfo.NotifyType), (int)NotifyCardInfo.NotifyType.CardAdd);
    }

    /// <summary>The IDs the end response added (its "add" notifies carry the item or card ID).</summary>
    private static List<int> ListAdded<T>(Dictionary<string, T> dic, Type typeNotify, int nAdd) where T : NotifyInfo<long>
    {
        List<int> list = new List<int>();
        if (dic == null)
        {
            return list;
        }
        foreach (T info in dic.Values)
        {
            if (info == null || info.dicNotifyInfo == null)
            {
                continue;
            }
            foreach (KeyValuePair<string, long> kvp in info.dicNotifyInfo)
            {
                if (Convert.ToInt32(Enum.Parse(typeNotify, kvp.Key)) == nAdd)
                {
                    list.Add((int)kvp.Value);
                }
            }
        }
        return list;
    }

    /// <summary>The fragments of the scenes played so far.</summary>
    public List<DropGalleryFragment> GetDropFragmentList()
    {
        List<DropGalleryFragment> list = new List<DropGalleryFragment>();
        for (int i = 0; i <= CurrentStageSceneListIndex; i++)
        {
            SceneDisplayPack pack = GetScenePack(NextStageSceneID(i - CurrentStageSceneListIndex));
            if (pack != null)
            {
                list.AddRange(pack.listDropFragment);
            }
        }
        return list;
    }
}
