/*
 * Animates one card's experience bar from the level and exp saved before a level-up to the card's
 * current values. SetData reads the earlier values from SaveDataMgr, writes the current ones into
 * the saved after record and starts ExpBarDoStart. When levels were gained, the bar fills,
 * OnLevelUp plays the level-up tween, and OnLevelUpEnd raises the start level by one and calls
 * ExpBarDoStart again. This repeats through Invoke until the start level reaches the target, and
 * then the bar runs to the current exp.
 */
using UnityEngine;

public class ActorExpInfo : MonoBehaviour
{
    public DNMIcon m_Icon;

    public UILabel m_LabLv;

    public UILabel m_LabLvMax;

    public UISlider m_Slider;

    public TweenSlider m_TwSlider;

    public TweenY m_TwLevelUp;

    public CardItem m_RefData;

    /// <summary>
    /// m_nLvFrom and m_nExpFrom advance as each level-up step finishes, while the To values and the
    /// cap keep what SetData set.
    /// </summary>
    protected int m_nLvFrom;

    protected int m_nLvTo;

    protected int m_nLvMax;

    protected int m_nExpFrom;

    protected int m_nExpTo;

    public void Awake()
    {
    }

    public void Start()
    {
        if (!((UnityEngine.Object)m_TwLevelUp == (UnityEngine.Object)null))
        {
            NGUITools.SetActive(((UnityEngine.Component)m_TwLevelUp).gameObject, false);
        }
    }

    /// <summary>
    /// Returns true only when a saved before level above 0 exists and the current level is higher.
    /// With no saved record, the start level and exp are 0 and the bar still animates from there,
    /// but the result is false.
    /// </summary>
    public bool SetData(CardItem RefCard)
    {
        m_RefData = RefCard;
        if (m_RefData == null)
        {
            return false;
        }
        m_nLvFrom = 0;
        m_nLvTo = m_RefData.Level;
        m_nLvMax = m_RefData.MaxLevel;
        m_nExpFrom = 0;
        m_nExpTo = m_RefData.Exp;
        ActorLevelUpData actorLevelUpData = ModuleBase<SaveDataMgr>.Instance.GetActorLevelUpData(RefCard.UniqueID);
        if (actorLevelUpData != null)
        {
            if (actorLevelUpData.m_BeforeData != null)
            {
                m_nLvFrom = actorLevelUpData.m_BeforeData.m_nLV;
                m_nExpFrom = actorLevelUpData.m_BeforeData.m_nExp;
            }
            if (actorLevelUpData.m_AfterData != null)
            {
                actorLevelUpData.m_AfterData.m_nLV = m_nLvTo;
                actorLevelUpData.m_AfterData.m_nExp = m_nExpTo;
            }
        }
        if ((UnityEngine.Object)m_Icon != (UnityEngine.Object)null)
        {
            m_Icon.UpdateValue(m_RefData);
        }
        if ((UnityEngine.Object)m_LabLv != (UnityEngine.Object)null)
        {
            string lvFormat = ConstDataUtil.GetUIText(95);
            if (!string.IsNullOrEmpty(lvFormat))
            {
                // The label shows the starting level in place of $V1 in UI text 95; an empty or
                // null format leaves the label as it was.
                m_LabLv.text = lvFormat.Replace("$V1", m_nLvFrom.ToString());
            }
        }
        bool result = false;
        if (m_nLvFrom > 0 && m_nLvTo > m_nLvFrom)
        {
            result = true;
        }
        ExpBarDoStart(m_nLvFrom, m_nLvTo, m_nLvMax, m_nExpFrom, m_nExpTo);
        return result;
    }

    /// <summary>
    /// Works within the start level only. Both exp values become fractions of the span between that
    /// level's threshold and the next one, clamped to the range 0 to 1. Example: thresholds 100 and
    /// 200 with nExpFrom 150 and nExpTo 250 give a start of 0.5 and an end of 1.
    /// </summary>
    public void ExpBarDoStart(int nLvFrom, int nLvTo, int nLvMax, int nExpFrom, int nExpTo)
    {
        if ((UnityEngine.Object)m_TwSlider == (UnityEngine.Object)null || nExpTo <= 0)
        {
            return;
        }
        // At or above the cap the bar is shown full at once and the max-level label appears.
        if (nLvFrom >= nLvMax)
        {
            if ((UnityEngine.Object)m_LabLvMax != (UnityEngine.Object)null)
            {
                NGUITools.SetActive(((UnityEngine.Component)m_LabLvMax).gameObject, true);
            }
            m_TwSlider.from = 1f;
            m_TwSlider.to = 1f;
            m_TwSlider.duration = 0f;
            m_TwSlider.ResetToBeginning();
            m_TwSlider.PlayForward();
            return;
        }
        int levelExp = ConstDataUtil.GetExpForLevel(nLvFrom, false);
        int nextLevelExp = ConstDataUtil.GetExpForLevel(nLvFrom + 1, false);
        float levelSpan = nextLevelExp - levelExp;
        if (levelSpan <= 0f)
        {
            return;
        }
        float expFromInLevel = nExpFrom - levelExp;
        if (expFromInLevel <= 0f)
        {
            expFromInLevel = 0f;
        }
        float fromRatio = expFromInLevel / levelSpan;
        if (fromRatio >= 1f)
        {
            fromRatio = 1f;
        }
        float expToInLevel = nExpTo - levelExp;
        if (expToInLevel <= 0f)
        {
            expToInLevel = 0f;
        }
        float toRatio = expToInLevel / levelSpan;
        if (toRatio >= 1f)
        {
            toRatio = 1f;
        }
        // Gaining a level fills the bar to 1 and schedules OnLevelUp after the 0.5 s tween.
        // Otherwise the bar runs to the current exp and OnBarEnd follows.
        if (nLvTo > nLvFrom)
        {
            m_TwSlider.from = fromRatio;
            m_TwSlider.to = 1f;
            m_TwSlider.duration = 0.5f;
            Invoke("OnLevelUp", m_TwSlider.duration);
        }
        else
        {
            m_TwSlider.from = fromRatio;
            m_TwSlider.to = toRatio;
            m_TwSlider.duration = 0.5f;
            Invoke("OnBarEnd", m_TwSlider.duration);
        }
        m_TwSlider.ResetToBeginning();
        m_TwSlider.PlayForward();
    }

    public void OnBarEnd()
    {
    }

    public void OnLevelUp()
    {
        if (!((UnityEngine.Object)m_TwLevelUp == (UnityEngine.Object)null))
        {
            NGUITools.SetActive(((UnityEngine.Component)m_TwLevelUp).gameObject, true);
            m_TwLevelUp.from = 0f;
            m_TwLevelUp.to = 45f;
            m_TwLevelUp.duration = 0.5f;
            m_TwLevelUp.ignoreTimeScale = true;
            m_TwLevelUp.ResetToBeginning();
            m_TwLevelUp.PlayForward();
            Invoke("OnLevelUpEnd", m_TwLevelUp.duration);
        }
    }

    public void OnLevelUpEnd()
    {
        // Raises the start level by one, and clamps both ends to the cap once the next level
        // reaches it. The bar then restarts from the new level's threshold exp, so the next pass
        // begins at 0.
        if (m_nLvFrom + 1 >= m_nLvMax)
        {
            m_nLvFrom = m_nLvMax;
            m_nLvTo = m_nLvMax;
        }
        else
        {
            m_nLvFrom++;
            if (m_nLvTo >= m_nLvMax)
            {
                m_nLvTo = m_nLvMax;
            }
        }
        m_nExpFrom = ConstDataUtil.GetExpForLevel(m_nLvFrom, false);
        ExpBarDoStart(m_nLvFrom, m_nLvTo, m_nLvMax, m_nExpFrom, m_nExpTo);
    }
}
