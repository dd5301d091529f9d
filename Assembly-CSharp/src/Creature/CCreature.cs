/*
 * Keeps one fighter's state in four nested records (attribute, avatar, base stats, drops) plus a
 * buff module and skill cooldowns, with properties reading through those records. MaxHP combines
 * base HP with buff values, and IsAlive needs the creature to have joined, not be flagged dead and
 * have HP above zero. The constructor builds the buff module around this creature, so MaxHP can
 * read it on any constructed instance. Subclasses change the side in their constructors and may
 * override Name and MoveEffect.
 */
using System.Collections.Generic;
using UnityEngine;
using Module_Syntax;

namespace Creature
{
    /// <summary>
    /// A fighter of the battle: attributes, look, combat stats, drops, buffs and skill cooldowns.
    /// IDs are positive for the player's side and negative for spawned mobs.
    /// </summary>
    public class CCreature
    {
        public class CAttribute
        {
            public long m_nIdentify;
            public Vector3 m_vCurPos;
            public int m_nIndex;
            public int m_nLevel;
            public int m_nTeam;
            public int m_nJoinType;
            public float m_fWaitBornSec;
            public List<string> m_listVoice;
            public SKILL_DATA m_NormalAtk;
            public SKILL_DATA m_LeadAtk;
            public SKILL_DATA m_SpecialAtk;
            public List<SKILL_DATA> m_listSkillData = new List<SKILL_DATA>();
            public int m_nAtkDistance;
            public List<int> m_listCacheSkillID = new List<int>();
            public int m_nHP;
            public bool m_bDead;
            public bool m_bJoinGame;
            public bool m_bFinalKill;
            public bool m_bCutKill;
            public List<CSyntax_Action> m_listAutoAction;
            public Dictionary<long, int> m_dicHate = new Dictionary<long, int>();
        }

        public class CAvatar
        {
            public int m_nFullID;
            public string m_sAtlasName;
            public int m_nWeaponID;
            public int m_nGrade;
            public int m_nGender;
        }

        public class CBaseData
        {
            public float f_MODEL_RATE = 1f, f_SPEED = 1f, f_ACT_SPEED = 1f;
            public int n_MaxHP, n_ROLE_TYPE, n_MAGICAREA, n_HITRATE, n_CRI, n_CRI_PROPORTION, n_ANTICRTHIT, n_DODGE, n_ATK, n_DEF;
        }

        public class CDropAttr
        {
            public int m_nDropMoney;
            public int m_nDropPoint;
            public int m_nDropItemNumber;
            public int m_nDropCardNumber;
            public int m_nDropFragmentNumber;
        }

        /// <summary>Cooldowns of the slot skills, in the order the non-null skills were added.</summary>
        public class CSkillCD
        {
            private List<float> m_listCD = new List<float>();
            private List<float> m_listRemain = new List<float>();

            /// <summary>
            /// The remaining time starts at the full cooldown, so a newly added skill is not ready
            /// until Update has counted down nCooldown seconds.
            /// </summary>
            public void AddCD(int nCooldown) { m_listCD.Add(nCooldown); m_listRemain.Add(nCooldown); }
            /// <summary>
            /// Only the remaining times are zeroed, so every slot becomes ready and keeps its
            /// cooldown length for the next Use.
            /// </summary>
            public void ClearAllCD() { for (int i = 0; i < m_listRemain.Count; i++) m_listRemain[i] = 0f; }
            /// <summary>
            /// An index at or past the number of added skills is never ready.
            /// </summary>
            public bool IsReady(int nIdx) { return nIdx < m_listRemain.Count && m_listRemain[nIdx] <= 0f; }
            /// <summary>
            /// Restarts the slot at its full cooldown; an index past the list is ignored.
            /// </summary>
            public void Use(int nIdx) { if (nIdx < m_listRemain.Count) m_listRemain[nIdx] = m_listCD[nIdx]; }
            /// <summary>
            /// Remaining times keep falling below zero, and IsReady accepts any value up to 0: a
            /// cooldown of 3 after Update(2) twice is -1 and ready.
            /// </summary>
            public void Update(float fSec) { for (int i = 0; i < m_listRemain.Count; i++) m_listRemain[i] -= fSec; }
        }

        public CAttribute m_Attribute = new CAttribute();
        public CAvatar m_Avatar = new CAvatar();
        public CBaseData m_BaseData = new CBaseData();
        public CDropAttr m_DropAttr = new CDropAttr();
        public CBuffModule m_BuffSet;
        public CSkillCD m_SkillCD = new CSkillCD();
        public List<int> PassiveSkillList = new List<int>();
        public bool AutoAI;
        public bool IsBoss;
        public bool IsCloneModel;
        public string m_sMoveFx;
        public float RadiusScan = 30f;
        /// <summary>
        /// Enemy unless a subclass constructor changes it, as CActor does with friend.
        /// </summary>
        protected int m_nFaction = (int)FACTION.eEnemy;

        public CCreature()
        {
            m_BuffSet = new CBuffModule(this);
        }

        public long ID { get { return m_Attribute.m_nIdentify; } }
        public int FullID { get { return m_Avatar.m_nFullID; } }
        public int Faction { get { return m_nFaction; } }
        public bool JoinGame { get { return m_Attribute.m_bJoinGame; } set { m_Attribute.m_bJoinGame = value; } }
        public int HP { get { return m_Attribute.m_nHP; } set { m_Attribute.m_nHP = value; } }
        /// <summary>
        /// Buff values add to base HP, then the percent applies with integer division: base 1000,
        /// eMaxHP +200, ePerMaxHP +10 gives 1200 * 110 / 100 = 1320. The floor of 1 keeps the
        /// result positive when buffs bring it to zero or below.
        /// </summary>
        public int MaxHP { get { return Mathf.Max(1, (m_BaseData.n_MaxHP + m_BuffSet.GetValue(EffectKeep.eMaxHP)) * (100 + m_BuffSet.GetValue(EffectKeep.ePerMaxHP)) / 100); } }
        public float WaitBornSec { get { return m_Attribute.m_fWaitBornSec; } }
        public SKILL_DATA PrepareSkill { get; set; }
        public int DropPoint { get { return m_DropAttr.m_nDropPoint; } }
        /// <summary>
        /// The row id is table 502 times 100000 plus the half id: FullID 1234567 gives half id
        /// 34567 and row 50234567. A missing row gives an empty name.
        /// </summary>
        public virtual string Name { get { MOB_NAME row = ConstDataUtil.GetRowData<MOB_NAME>(50200000 + ConstDataUtil.FullToHalf(FullID)); return row == null ? string.Empty : row.s_NAME; } }
        public virtual string MoveEffect { get { return m_sMoveFx; } }
        /// <summary>
        /// Unlike IsDead, which reads only the flag, this is false at HP 0 even when m_bDead is
        /// still false.
        /// </summary>
        public bool IsAlive { get { return m_Attribute.m_bJoinGame && !m_Attribute.m_bDead && m_Attribute.m_nHP > 0; } }

        public bool IsDead() { return m_Attribute.m_bDead; }
        public bool IsFinalKill() { return m_Attribute.m_bFinalKill; }
        public bool IsCutKill() { return m_Attribute.m_bCutKill; }
        public int DropMoney() { return m_DropAttr.m_nDropMoney; }
        public SKILL_DATA GetNormalSkill() { return m_Attribute.m_NormalAtk; }
    }
}
