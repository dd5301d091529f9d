/*
 * Holds the battle screen's state in plain fields and hands timed steps back through coroutines.
 * AddActorUIObj stores each actor's UI record in a dictionary and adds its id to an ordered list.
 * GetNextActor walks that list in circle order to move the focus, and ClickActorModel focuses only
 * actors that were added first. The fades and the start banner wait a fixed number of seconds
 * before they call back. Fast forward cycles a multiplier that sets Unity's global time scale, so
 * every scaled wait, these callbacks included, runs faster with it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Creature;
using DnmAI;

/// <summary>
/// The battle screen, as plain state: the party circles and their SP, the focused actor, full
/// auto and fast forward. Its fades and the start banner take their time and
/// then call back.
/// </summary>
public class BattleUIController : Singleton<BattleUIController>
{
    public const float FADE_SEC = 0.5f;
    public const float START_SEC = 1f;

    public bool m_bFullAuto = true;
    public GameObject m_BottomRight = null;
    public GameObject MainChar = null;
    private Dictionary<long, ActorUIObj> m_dicActorUI = new Dictionary<long, ActorUIObj>();
    private List<long> m_listActorID = new List<long>();

    public int FastMultiple { get; set; }
    public float FastTimeScale { get { return 1f + 0.5f * FastMultiple; } }
    public long FocusActorID { get; private set; }

    void Awake()
    {
        // It is created hidden here, and OnBattleUISetting shows it.
        m_BottomRight = new GameObject("BottomRight");
        m_BottomRight.transform.parent = transform;
        NGUITools.SetActive(m_BottomRight, false);
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so fast forward shortens these waits.
    /// </summary>
    private IEnumerator CallLater(float fSec, Action cb)
    {
        yield return new WaitForSeconds(fSec);
        cb();
    }

    public void DarkBackgroundFade(EventDelegate.Callback onFinish)
    {
        StartCoroutine(CallLater(FADE_SEC, () => onFinish()));
    }

    public void ShowBattleStart(bool bWaitBossCutIn, Action<IOperation> onFinish)
    {
        // After START_SEC the callback is given null as its IOperation.
        StartCoroutine(CallLater(START_SEC, () => onFinish(null)));
    }

    public void RefreshFullAutoUI(bool bFullAuto)
    {
        m_bFullAuto = bFullAuto;
    }

    /// <summary>Each step speeds the battle up by half; after the fastest it goes back to normal.</summary>
    public void OnRefreshFastForward(int nStep)
    {
        // The modulo wraps the multiplier: with steps of 1 it goes 0, 1, 2, then 3 % 3 = 0 again.
        FastMultiple = (FastMultiple + nStep) % 3;
        // FastTimeScale gives 1, 1.5 or 2 for multipliers 0, 1 and 2. Time.timeScale is global, so
        // every scaled timer follows it.
        Time.timeScale = FastTimeScale;
    }

    public void AddActorUIObj(long nActorID, Vector3 vPos, bool bActive)
    {
        ActorUIObj obj = new ActorUIObj { m_bInitActive = bActive };
        DnmAIStateMachine ai = Singleton<DnmAIModule>.Instance.GetAIMachine(nActorID);
        // An actor with no AI machine or no creature gets no SP data. Otherwise the cost of its
        // special attack is its SP ceiling.
        SKILL_DATA special = ai == null || ai.MyCreature == null ? null : ai.MyCreature.m_Attribute.m_SpecialAtk;
        if (special != null)
        {
            // A cost of zero or less falls back to a ceiling of 100 SP.
            obj.m_SpSkillData = new ActorUIObj.SpSkillData { m_nMaxSPPoints = special.n_COST > 0 ? special.n_COST : 100 };
        }
        // Adding an id again replaces its record but keeps its first place in the list, so the
        // circle order is the order of first adding.
        m_dicActorUI[nActorID] = obj;
        if (!m_listActorID.Contains(nActorID))
        {
            m_listActorID.Add(nActorID);
        }
    }

    public ActorUIObj GetActorUIObj(long nActorID)
    {
        ActorUIObj obj = null;
        m_dicActorUI.TryGetValue(nActorID, out obj);
        return obj;
    }

    public void ResetActorUI()
    {
    }

    public void ShowUIObject(long nActorID, bool bShow)
    {
    }

    public void TwAlphaActorUI(long nActorID, bool bShow)
    {
    }

    public void TwAlphaGVGActorUI(long nActorID, bool bShow, GVG_SHOWSUPPORT eSupport)
    {
    }

    /// <summary>The next party member on the field after the focused one, in circle order; 0 when none.</summary>
    public long GetNextActor()
    {
        // IndexOf gives -1 when the focus is 0 or not in the list, so the search then starts at
        // index 0.
        int nStart = m_listActorID.IndexOf(FocusActorID);
        for (int i = 1; i <= m_listActorID.Count; i++)
        {
            // Adding Count keeps the index non-negative. With four actors and the focus at index
            // 2, i = 1..4 visits 3, 0, 1, 2, so the focused actor is tried last and is picked
            // again if it is the only one alive.
            long nID = m_listActorID[(nStart + i + m_listActorID.Count) % m_listActorID.Count];
            DnmAIStateMachine ai = Singleton<DnmAIModule>.Instance.GetAIMachine(nID);
            if (ai != null && ai.MyCreature != null && ai.MyCreature.IsAlive)
            {
                return nID;
            }
        }
        // This is reached when the list is empty or nobody in it is alive.
        return 0;
    }

    public void ActorSeclectNext()
    {
        // When nobody is alive this selects id 0, which leaves the focus at 0.
        ActorSelected(GetNextActor(), true);
    }

    public void ActorSelected(long nActorID, bool bSelect)
    {
        if (bSelect)
        {
            FocusActorID = nActorID;
        }
        else if (FocusActorID == nActorID)
        {
            // Deselecting clears the focus only when that actor is the one focused.
            FocusActorID = 0;
        }
    }

    public void ClickActorModel(long nActorID)
    {
        if (GetActorUIObj(nActorID) != null)
        {
            ActorSelected(nActorID, true);
        }
    }

    public void OnTweenYGroupActorUI()
    {
    }

    public void OnNotifyCheck()
    {
    }

    public void OnBattleUISetting()
    {
        NGUITools.SetActive(m_BottomRight, true);
    }

    public void LoadBattleItem()
    {
    }

    public void UpdateTopUI()
    {
    }

    public void AddPvPSkillValue(CCreature cre)
    {
    }

    public void AddSurvivalPoints(int nPoints)
    {
        // The points are added straight onto the saved survival total.
        ModuleBase<SaveDataMgr>.Instance.SurvivalPoints += nPoints;
    }
}
