/*
 * Wraps one GUILD_TALENT table row as a talent node for the guild talent screens. The constructor
 * stores the row and resolves its display text: either a SKILL_TIPS row reached through the effect
 * value, or the talent's own GUILD_TALENT_TEXT row. Every data getter falls back to zero or an
 * empty value when no row was given. The enabled and next-grow flags are plain state written by
 * GuildTalentModule, while marking goes through the module so that only one item holds the mark.
 * The prerequisite and limit text are read live from the module, so they follow its current list
 * and remaining points.
 */
using UnityEngine;
using DivinaMProtocol;

public class GuildTalentItem
{
    public const string ENABLED_TRUE = "U_MAIN_010_BUTTON_05";
    public const string ENABLED_FALSE = "U_MAIN_010_BUTTON_06";
    private const string COLOR_LIMITION_PASS = "FF0000";

    private const int TEXT_GUILD_TALENT_PREREQUISITE = 1249;
    private const int TEXT_GUILD_TALENT_TYPE_AMOUNT = 1250;
    private const int TEXT_GUILD_TALENT_NEED_POINT = 1251;

    /// <summary>
    /// Source row, which may be null; id, type, coordinates and cost then read as their defaults.
    /// </summary>
    private GUILD_TALENT m_dataRef;

    private GUILD_TALENT_TEXT m_dataTextRef;

    /// <summary>
    /// Set only when the effect type is one of the skill-backed cases in LinkTextRef and the effect
    /// value resolves to a SKILL_DATA row. When set, it takes priority over the talent text for
    /// both name and description.
    /// </summary>
    private SKILL_TIPS m_dataSkillTipRef;

    private bool m_enable;

    private bool m_mark;

    /// <summary>
    /// EnableCurrent sets this to true right after a talent is enabled locally; nothing in this
    /// class reads it.
    /// </summary>
    private bool m_activeNextGrow;

    public GuildTalentItem(GUILD_TALENT a_data)
    {
        m_dataRef = a_data;

        LinkTextRef();
    }

    private void LinkTextRef()
    {
        if(m_dataRef != null)
        {
            // The text row is keyed by the same id as the talent row. A missing text row leaves
            // m_dataTextRef null, and name and description then fall back to empty.
            m_dataTextRef = ConstDataUtil.GetRowData<GUILD_TALENT_TEXT>(ConstDataTables.GUILD_TALENT_TEXT, m_dataRef.n_ID);

            switch (m_dataRef.n_EFFECT_TYPE)
            {
                case 101:
                case 102:
                case 103:
                case 104:
                case 105:
                case 106:
                case 107:
                case 108:
                case 202:
                case 203:
                case 204:
                case 207:
                case 6:
                case 7:
                    // For these effect types the effect value is a row id. The as-cast leaves
                    // dataSkill null when that row is not SKILL_DATA, and then no tip is linked.
                    SKILL_DATA dataSkill = ConstDataUtil.GetRowData(m_dataRef.n_EFFECT_VALUE) as SKILL_DATA;
                    if (dataSkill != null)
                    {
                        m_dataSkillTipRef = ConstDataUtil.GetRowData<SKILL_TIPS>(ConstDataTables.SKILL_TIPS, dataSkill.n_ID);
                    }
                    break;

                default:
                    m_dataSkillTipRef = null;
                    break;
            }
        }
    }

    public int id
    {
        get
        {
            if (m_dataRef != null)
            {
                return m_dataRef.n_ID;
            }
            return 0;
        }
    }

    public GuildTalentListType type
    {
        get
        {
            if (m_dataRef != null)
            {
                // The raw n_TYPE is cast, which matches the list LoadList put this row into. A
                // null row reports TYPE_ALL, which matches no single list.
                return (GuildTalentListType)m_dataRef.n_TYPE;
            }
            return GuildTalentListType.TYPE_ALL;
        }
    }

    public GuildSkillFunction effectType
    {
        get
        {
            if (m_dataRef != null)
            {
                return (GuildSkillFunction)m_dataRef.n_EFFECT_TYPE;
            }
            return default(GuildSkillFunction);
        }
    }

    public int effectValue
    {
        get
        {
            if (m_dataRef != null)
            {
                return m_dataRef.n_EFFECT_VALUE;
            }
            return 0;
        }
    }

    public int x
    {
        get
        {
            if (m_dataRef != null)
            {
                return m_dataRef.n_COORDINATE_X;
            }
            return 0;
        }
    }

    public int y
    {
        get
        {
            if (m_dataRef != null)
            {
                return m_dataRef.n_COORDINATE_Y;
            }
            return 0;
        }
    }

    /// <summary>
    /// This is the threshold that CheckTypeAmountEnough compares against the points already spent
    /// in this talent's own list.
    /// </summary>
    public int typeAmount
    {
        get
        {
            if (m_dataRef != null)
            {
                return m_dataRef.n_TALENT_AMOUNT;
            }
            return 0;
        }
    }

    public int cost
    {
        get
        {
            if (m_dataRef != null)
            {
                return m_dataRef.n_NEED_POINTS;
            }
            return 0;
        }
    }

    public bool isEnabled
    {
        set
        {
            m_enable = value;
        }
        get
        {
            return m_enable;
        }
    }

    public bool isMarked
    {
        set
        {
            // Setting true makes this the module's single marked item, clearing the previous
            // one; setting false on the marked item clears the module's selection.
            if (value)
            {
                GuildTalentModule.Instance.Mark(this);
            }
            else if (m_mark)
            {
                GuildTalentModule.Instance.Unmark();
            }
        }
        get
        {
            return m_mark;
        }
    }

    public bool activeNextGrow
    {
        get
        {
            return m_activeNextGrow;
        }

        set
        {
            m_activeNextGrow = value;
        }
    }

    public string name
    {
        get
        {
            if (m_dataSkillTipRef != null)
            {
                return m_dataSkillTipRef.s_NAME;
            }

            if (m_dataTextRef != null)
            {
                return m_dataTextRef.s_TALENT_TITLE;
            }
            
            return string.Empty;
        }
    }

    public string description
    {
        get
        {
            if (m_dataSkillTipRef != null)
            {
                return m_dataSkillTipRef.s_CONTENT;
            }

            if (m_dataTextRef != null)
            {
                // Talent content is a template filled with the effect value, whereas skill tips
                // are returned as stored with no such formatting.
                return StringParseUtil.Parse(m_dataTextRef.s_TALENT_CONTENT, m_dataRef.n_EFFECT_VALUE);
            }

            return string.Empty;
        }
    }

    public string limit
    {
        get
        {
            if (m_dataRef != null)
            {
                // Builds three '#'-separated segments: prerequisite, type amount and cost. Each
                // segment whose check passes is wrapped in [COLOR_LIMITION_PASS]...[-]. With no
                // prerequisite the first segment is empty, so the string starts with '#'. For
                // example, with no prerequisite, the type amount met and the cost not affordable,
                // the result is '#[color]typeText[-]#costText'.
                return (prerequisiteTalent == null ? "#" : ((prerequisiteTalent.isEnabled ? "[" + COLOR_LIMITION_PASS + "]" : string.Empty) + ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_PREREQUISITE, prerequisiteTalent.name) + (prerequisiteTalent.isEnabled ? "[-]#" : "#"))) +
                    ((GuildTalentModule.Instance.CheckTypeAmountEnough(this) ? "[" + COLOR_LIMITION_PASS + "]" : string.Empty) + ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_TYPE_AMOUNT, typeAmount) + (GuildTalentModule.Instance.CheckTypeAmountEnough(this) ? "[-]#" : "#")) +
                    ((GuildTalentModule.Instance.CheckCostEnough(this) ? "[" + COLOR_LIMITION_PASS + "]" : string.Empty) + ConstDataUtil.GetUIText(TEXT_GUILD_TALENT_NEED_POINT, cost) + (GuildTalentModule.Instance.CheckCostEnough(this) ? "[-]" : string.Empty));
            }
            // With no row, this still returns two separators, so the string keeps the layout of
            // three segments.
            return "##";
        }
    }

    /// <summary>
    /// Writes the flag only. GuildTalentModule.Mark and Unmark call this, which keeps the module's
    /// selection and the item flag in step.
    /// </summary>
    public void SetMark(bool a_mark)
    {
        m_mark = a_mark;
    }

    public GuildTalentItem prerequisiteTalent
    {
        get
        {
            // Looks up n_FRONT_1 in the module's current list only. A prerequisite in another
            // list, or an id with no matching item, reads as no prerequisite.
            return GuildTalentModule.Instance.FindGuildTalent(m_dataRef.n_FRONT_1, GuildTalentListType.TYPE_CURRENT);
        }
    }
}
