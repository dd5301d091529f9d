using System.Collections.Generic;
using Creature;

/// <summary>
/// The buffs on one creature: stat changes (EffectKeep) for some seconds, or for the whole battle
/// when their time is negative (passive and leader skills). m_BuffSeqID numbers every buff given
/// in the battle.
/// </summary>
public class CBuffModule
{
    private class CBuff
    {
        public int m_nSeqID;
        public int m_nSkillID;
        public EffectKeep m_Keep;
        public int m_nValue;
        public float m_fSec;
        public bool m_bKeep;
    }

    public static int m_BuffSeqID = 0;
    public bool m_bPassiveOn = false;
    private CCreature m_Owner;
    private List<CBuff> m_listBuff = new List<CBuff>();

    public CBuffModule(CCreature owner)
    {
        m_Owner = owner;
    }

    /// <summary>The same skill's buff of the same kind is renewed, not stacked.</summary>
    public void AddBuff(int nSkillID, EffectKeep keep, int nValue, float fSec)
    {
        CBuff buff = m_listBuff.Find(b => b.m_nSkillID == nSkillID && b.m_Keep == keep);
        if (buff == null)
        {
            buff = new CBuff { m_nSkillID = nSkillID, m_Keep = keep };
            m_listBuff.Add(buff);
        }
        buff.m_nSeqID = ++m_BuffSeqID;
        buff.m_nValue = nValue;
        buff.m_fSec = fSec;
        buff.m_bKeep = fSec < 0f;
        if (m_Owner.HP > m_Owner.MaxHP)
        {
            m_Owner.HP = m_Owner.MaxHP;
        }
    }

    public int GetValue(EffectKeep keep)
    {
        int nValue = 0;
        foreach (CBuff buff in m_listBuff)
        {
            if (buff.m_Keep == keep)
            {
                nValue += buff.m_nValue;
            }
        }
        return nValue;
    }

    public bool Has(EffectKeep keep)
    {
        return m_listBuff.Exists(b => b.m_Keep == keep);
    }

    /// <summary>A miss-attack buff makes the next attacks on its owner miss, one per point.</summary>
    public bool UseMissAtk()
    {
        CBuff buff = m_listBuff.Find(b => b.m_Keep == EffectKeep.eMissAtkTimes && b.m_nValue > 0);
        if (buff == null)
        {
            return false;
        }
        if (--buff.m_nValue <= 0)
        {
            m_listBuff.Remove(buff);
        }
        return true;
    }

    public void Update(float fSec)
    {
        foreach (CBuff buff in m_listBuff)
        {
            buff.m_fSec -= fSec;
        }
        if (m_listBuff.RemoveAll(b => !b.m_bKeep && b.m_fSec <= 0f) > 0 && m_Owner.HP > m_Owner.MaxHP)
        {
            m_Owner.HP = m_Owner.MaxHP;
        }
    }

    public void DelAllBuff()
    {
        m_listBuff.Clear();
        m_bPassiveOn = false;
    }

    /// <summary>Revival drops the timed buffs; the battle-long ones stay.</summary>
    public void DelReliveBuff()
    {
        m_listBuff.RemoveAll(b => !b.m_bKeep);
    }

    /// <summary>Removes the harmful buffs: lowered stats, dizziness and silence.</summary>
    public void DelDebuff()
    {
        m_listBuff.RemoveAll(b => b.m_nValue < 0 || b.m_Keep == EffectKeep.eDizzy || b.m_Keep == EffectKeep.eSilence);
    }
}
