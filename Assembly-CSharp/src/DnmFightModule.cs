/*
 * Holds the battle's combat arithmetic, called by the AI machines with themselves and a target.
 * FindTarget builds the alive enemy list from the machines' shared creature pool and picks a
 * target by hate, then by the auto-action script, then by distance. DoAction chooses the special
 * attack, a slot skill or the normal attack and hands it to UseSkill. UseSkill reads the skill row
 * into up to three effects, gathers targets by side and area, applies each effect through
 * ApplyEffect to Hit, Damage or Heal, and then adds buffs and knock-back. Damage feeds hate and SP
 * and sends a creature that drops to 0 HP to its End state.
 */
using System.Collections.Generic;
using UnityEngine;
using Creature;
using DnmAI;
using Module_Syntax;

/// <summary>
/// The fight rules: targets, range, the choice of skill, hit, critical, damage and healing, skill
/// effects and buffs, hate and SP. A skill row's effects are read from its columns n_EFFECT_1..3
/// (Effect) with n_VALUE_1..3, its buffs from n_KEEP_1..2 (EffectKeep) with n_KEEP_VALUE_1..2 for
/// n_KEEP_SEC seconds, its side from n_TARGET (ValidTargetFlag) and its knock-back from n_BEATBACK;
/// a skill with no effect is a plain attack at 100 %.
/// </summary>
public class DnmFightModule : Singleton<DnmFightModule>
{
    public const float ACT_SEC = 1.2f;      // seconds between two actions at action speed 1
    public const float MELEE_RANGE = 4f;    // attack distance when the normal attack gives none
    /// <summary>
    /// SP the attacker gains for each Damage call that lands; its target gains SP_PER_HURT.
    /// </summary>
    public const int SP_PER_HIT = 10;
    public const int SP_PER_HURT = 5;
    public int m_nInGameActorMax = 0;

    public void Init()
    {
        m_nInGameActorMax = PartyModule.MAX_MEMBER_NUM;
    }

    public static float Dist(Vector3 a, Vector3 b)
    {
        // Ground distance: y is zeroed on the local copies, so (0,5,0) to (3,0,4) is 5.
        a.y = b.y = 0f;
        return (a - b).magnitude;
    }

    public static Vector3 PosOf(CCreature cre)
    {
        // Prefers the live position of the creature's machine, falling back to its stored position
        // when it has none.
        DnmAIStateMachine ai = Singleton<DnmAIModule>.Instance.GetAIMachine(cre.ID);
        return ai != null ? ai.CurPos : cre.m_Attribute.m_vCurPos;
    }

    public static bool IsEnemy(CCreature a, CCreature b)
    {
        // Enemies when exactly one of the two has the eFriend bit; all other faction bits are
        // ignored.
        return ((a.Faction ^ b.Faction) & (int)FACTION.eFriend) != 0;
    }

    /// <summary>The alive creatures on the field of the other side (bEnemy) or of its own side.</summary>
    public List<CCreature> ListTargets(CCreature me, bool bEnemy)
    {
        List<CCreature> list = new List<CCreature>();
        if (DnmAIStateMachine.m_CreaturePool == null)
        {
            return list;
        }
        // With bEnemy false, the list also holds me itself, since a creature is never its own
        // enemy.
        foreach (CCreature cre in DnmAIStateMachine.m_CreaturePool.Values)
        {
            if (cre != null && cre.IsAlive && IsEnemy(me, cre) == bEnemy)
            {
                list.Add(cre);
            }
        }
        return list;
    }

    public bool InRange(DnmAIStateMachine me, CCreature target, float fRate = 1f)
    {
        int nRange = me.MyCreature.m_Attribute.m_nAtkDistance;
        // A zero or negative attack distance falls back to MELEE_RANGE; with range 6 and fRate 0.5
        // the target must be within 3.
        return Dist(me.CurPos, PosOf(target)) <= (nRange > 0 ? nRange : MELEE_RANGE) * fRate;
    }

    /// <summary>
    /// Mobs turn on whoever hurt them most; otherwise the roaming script picks, command by
    /// command, and the nearest enemy is the fallback.
    /// </summary>
    public CCreature FindTarget(DnmAIStateMachine me)
    {
        CCreature self = me.MyCreature;
        List<CCreature> list = ListTargets(self, true);
        if (list.Count == 0)
        {
            return null;
        }
        CCreature target = null;
        // Only non-CActor creatures use hate. The first creature with the highest positive hate
        // wins, and hate of 0 or less never picks a target.
        if (!(self is CActor))
        {
            int nHate = 0;
            foreach (CCreature cre in list)
            {
                int n;
                if (self.m_Attribute.m_dicHate.TryGetValue(cre.ID, out n) && n > nHate)
                {
                    nHate = n;
                    target = cre;
                }
            }
            if (target != null)
            {
                return target;
            }
        }
        if (self.m_Attribute.m_listAutoAction != null)
        {
            // Scripted commands are tried in order, and the first one that yields a target wins.
            foreach (CSyntax_Action act in self.m_Attribute.m_listAutoAction)
            {
                target = PickTarget(act.Cmd, me, list);
                if (target != null)
                {
                    return target;
                }
            }
        }
        return PickTarget(AutoCmd.NearEnemy, me, list);
    }

    /// <summary>
    /// Returns the first creature with the highest score, so negated scores turn it into a minimum
    /// search; an empty list gives null.
    /// </summary>
    private static CCreature Best(List<CCreature> list, System.Func<CCreature, float> score)
    {
        CCreature best = null;
        float fBest = float.MinValue;
        foreach (CCreature cre in list)
        {
            float f = score(cre);
            if (f > fBest)
            {
                fBest = f;
                best = cre;
            }
        }
        return best;
    }

    private CCreature PickTarget(AutoCmd cmd, DnmAIStateMachine me, List<CCreature> list)
    {
        Vector3 vPos = me.CurPos;
        switch (cmd)
        {
            case AutoCmd.NearEnemy:
            case AutoCmd.FindManyAtk:
                return Best(list, c => -Dist(vPos, PosOf(c)));
            case AutoCmd.FarEnemy:
                return Best(list, c => Dist(vPos, PosOf(c)));
            case AutoCmd.RandomAtkEnemy:
            case AutoCmd.FindRandomEnemy:
            case AutoCmd.Random:
                // Random.Range with int bounds excludes the upper bound, so any index of the
                // non-empty list can come out.
                return list[Random.Range(0, list.Count)];
            case AutoCmd.EnemyTargetHP:
            case AutoCmd.FindEnemyHP:
            case AutoCmd.HPLessFriend:
                // Lowest HP ratio wins: 30/100 scores -0.3 and beats 50/100 at -0.5.
                return Best(list, c => -(float)c.HP / c.MaxHP);
            case AutoCmd.FindBoss:
            case AutoCmd.BossTarget:
                // First boss in the list, or null, so FindTarget moves on to the next scripted
                // command.
                return list.Find(c => c.IsBoss);
            case AutoCmd.FindKnight:
            case AutoCmd.FindFighter:
            case AutoCmd.FindMaster:
            case AutoCmd.FindPriest:
                // The role bit is 1 shifted by the command's distance from FindKnight: FindKnight
                // tests 1, and a command one value above it tests 2.
                int nRole = 1 << (cmd - AutoCmd.FindKnight);
                return list.Find(c => (c.m_BaseData.n_ROLE_TYPE & nRole) != 0);
            case AutoCmd.FindMagicArea:
                // Takes the first enemy that shares any magic area bit with the acting creature.
                return list.Find(c => (c.m_BaseData.n_MAGICAREA & me.MyCreature.m_BaseData.n_MAGICAREA) != 0);
            case AutoCmd.LowLV:
                return Best(list, c => -c.m_Attribute.m_nLevel);
        }
        return null;
    }

    /// <summary>
    /// One action: the special attack when a party member's SP is full (and the battle is on full
    /// auto), else the first slot skill off cooldown, else the normal attack.
    /// </summary>
    public void DoAction(DnmAIStateMachine me, CCreature target)
    {
        CCreature self = me.MyCreature;
        // Only creatures with a positive ID look up a UI object, and the SP gauge lives there.
        ActorUIObj ui = self.ID > 0 ? Singleton<BattleUIController>.Instance.GetActorUIObj(self.ID) : null;
        if (self.m_Attribute.m_SpecialAtk != null && ui != null && ui.m_SpSkillData != null && ui.m_SpSkillData.IsFull
            && Singleton<BattleUIController>.Instance.m_bFullAuto)
        {
            // The gauge is emptied before the special fires, and the special does not use a
            // cooldown slot.
            ui.m_SpSkillData.m_nCurSPPoints = 0;
            ui.m_SpSkillData.UpdateUIState();
            UseSkill(me, self.m_Attribute.m_SpecialAtk, target, true);
            return;
        }
        // Silence skips the slot skills but still allows the normal attack.
        if (!self.m_BuffSet.Has(EffectKeep.eSilence))
        {
            // The cooldown slot index counts only non-null skills.
            int nIdx = 0;
            foreach (SKILL_DATA skill in self.m_Attribute.m_listSkillData)
            {
                if (skill == null)
                {
                    continue;
                }
                if (self.m_SkillCD.IsReady(nIdx))
                {
                    self.m_SkillCD.Use(nIdx);
                    UseSkill(me, skill, target, false);
                    return;
                }
                nIdx++;
            }
        }
        // A skill queued in PrepareSkill takes the normal attack's place once and is then cleared.
        UseSkill(me, self.PrepareSkill ?? self.GetNormalSkill(), target, false);
        self.PrepareSkill = null;
    }

    private static int Col(SKILL_DATA skill, string sColumn)
    {
        // A null skill row reads 0 for every column, which callers treat as no effect, no target
        // flag and no buff.
        return skill == null ? 0 : skill.Field<int>(sColumn);
    }

    /// <summary>Adds the values the skill gives with an effect (a linked skill, a called mob) to the list, once each.</summary>
    public static void AddEffectValues(SKILL_DATA skill, Effect eff, List<int> list)
    {
        // Only columns of that effect with a positive value count, and values already in the list
        // are skipped.
        for (int i = 1; skill != null && i <= 3; i++)
        {
            int nValue = Col(skill, "n_VALUE_" + i);
            if (Col(skill, "n_EFFECT_" + i) == (int)eff && nValue > 0 && !list.Contains(nValue))
            {
                list.Add(nValue);
            }
        }
    }

    private static bool IsHelp(Effect eff)
    {
        // These effects count as help when the target flag is ePass, and only the skill's first
        // effect decides.
        return eff == Effect.eRECOVER || eff == Effect.eAddHpPer || eff == Effect.eTrgAddHP || eff == Effect.eDelBuffStack || eff == Effect.eSpPoint;
    }

    public void UseSkill(DnmAIStateMachine me, SKILL_DATA skill, CCreature target, bool bCutIn)
    {
        CCreature self = me.MyCreature;
        List<Effect> listEff = new List<Effect>();
        List<int> listValue = new List<int>();
        for (int i = 1; i <= 3; i++)
        {
            int nEff = Col(skill, "n_EFFECT_" + i);
            if (nEff != 0)
            {
                listEff.Add((Effect)nEff);
                listValue.Add(Col(skill, "n_VALUE_" + i));
            }
        }
        // A row with no effect column set becomes a plain 100 % attack.
        if (listEff.Count == 0)
        {
            listEff.Add(Effect.eATK);
            listValue.Add(100);
        }
        ValidTargetFlag flag = (ValidTargetFlag)Col(skill, "n_TARGET");
        // bHelp decides the side: help skills pick allies, all others pick enemies.
        bool bHelp = flag == ValidTargetFlag.eSameSide || flag == ValidTargetFlag.eMyself || (flag == ValidTargetFlag.ePass && IsHelp(listEff[0]));
        List<CCreature> listTarget = new List<CCreature>();
        int nArea = skill == null ? 0 : skill.n_SKILL_RANG;
        if (flag == ValidTargetFlag.eMyself)
        {
            listTarget.Add(self);
        }
        else if (nArea > 0)
        {
            Vector3 vCenter = bHelp ? me.CurPos : PosOf(target);
            // Area skills take every creature of that side within n_SKILL_RANG of the centre,
            // which is the caster for help and the target otherwise; with area 5, a creature 4
            // away is included and one 6 away is not.
            listTarget = ListTargets(self, !bHelp).FindAll(c => Dist(vCenter, PosOf(c)) <= nArea);
        }
        else
        {
            // Single-target help goes to the ally with the lowest HP ratio, caster included; a
            // single attack goes to the given target.
            listTarget.Add(bHelp ? Best(ListTargets(self, false), c => -(float)c.HP / c.MaxHP) : target);
        }
        if (me.m_Behaviour != null)
        {
            me.m_Behaviour.DoCmd(new ActorCommand { commandType = bCutIn ? ActorCommandType.CutInSkill : (skill == self.GetNormalSkill() ? ActorCommandType.NormalAttack : ActorCommandType.SkillAttack) });
        }
        for (int i = 0; i < listEff.Count; i++)
        {
            // Only non-CActor creatures call mobs, once per effect at the caster's position. For a
            // CActor the effect reaches ApplyEffect, which has no case for it.
            if (listEff[i] == Effect.eCallMob && !(self is CActor))
            {
                Singleton<DnmAIModule>.Instance.CallMob(listValue[i], me.CurPos);
                continue;
            }
            foreach (CCreature cre in listTarget)
            {
                // Targets killed by an earlier effect of the same skill are skipped.
                if (cre != null && cre.IsAlive)
                {
                    ApplyEffect(self, cre, listEff[i], listValue[i], bCutIn);
                }
            }
        }
        foreach (CCreature cre in listTarget)
        {
            if (cre == null || !cre.IsAlive)
            {
                continue;
            }
            // Buffs last n_KEEP_SEC seconds, or 10 when that column is 0 or less.
            AddKeep(skill, cre, Col(skill, "n_KEEP_SEC") > 0 ? Col(skill, "n_KEEP_SEC") : 10f);
            // Knock-back applies only to attacks on non-boss targets, with n_BEATBACK as the
            // distance.
            if (!bHelp && !cre.IsBoss && Col(skill, "n_BEATBACK") > 0)
            {
                BeatBack(self, cre, Col(skill, "n_BEATBACK"));
            }
        }
    }

    private void AddKeep(SKILL_DATA skill, CCreature cre, float fSec)
    {
        for (int i = 1; i <= 2; i++)
        {
            int nKeep = Col(skill, "n_KEEP_" + i);
            if (nKeep != 0)
            {
                // Both buffs are tagged with the skill's ID; ApplyPassive passes -1 seconds.
                cre.m_BuffSet.AddBuff(skill.n_ID, (EffectKeep)nKeep, Col(skill, "n_KEEP_VALUE_" + i), fSec);
            }
        }
    }

    private void ApplyEffect(CCreature atk, CCreature cre, Effect eff, int nValue, bool bCutIn)
    {
        switch (eff)
        {
            case Effect.eHP_PH_DT:
            case Effect.eATK:
                Hit(atk, cre, nValue, bCutIn);
                break;
            case Effect.eDecHpPer:
            case Effect.eTrgDecHP:
                // Integer percentage of the target's max HP: 20 % of 5000 is 1000, and fractions
                // round down.
                Damage(atk, cre, cre.MaxHP * nValue / 100, bCutIn);
                break;
            case Effect.eRECOVER:
                // Heals a percentage of the healer's buffed ATK.
                Heal(cre, Stat(atk, atk.m_BaseData.n_ATK, EffectKeep.eATK, EffectKeep.ePerATK) * nValue / 100);
                break;
            case Effect.eAddHpPer:
            case Effect.eTrgAddHP:
                Heal(cre, cre.MaxHP * nValue / 100);
                break;
            case Effect.eAddHate:
                AddHate(cre, atk, nValue);
                break;
            case Effect.eDelBuffStack:
                cre.m_BuffSet.DelDebuff();
                break;
            case Effect.eSpPoint:
                AddSP(cre, nValue);
                break;
        }
    }

    private static int Stat(CCreature cre, int nBase, EffectKeep add, EffectKeep per)
    {
        // Base plus flat buff, scaled by 100 plus the percent buff, never below 0: base 200 with
        // +50 flat and +20 % gives 250 × 120 / 100 = 300.
        return Mathf.Max(0, (nBase + cre.m_BuffSet.GetValue(add)) * (100 + cre.m_BuffSet.GetValue(per)) / 100);
    }

    /// <summary>
    /// Hit chance 90 % moved by (hit rate - dodge) / 10, between 30 and 100; critical chance
    /// (critical - anti-critical) / 10, at most 75, for 150 % plus the critical proportion in
    /// tenths of a percent; damage is power % of ATK less half the DEF, at least 1.
    /// </summary>
    private void Hit(CCreature atk, CCreature cre, int nPower, bool bCutIn)
    {
        // Example: hit rate 100 against dodge 300 gives 90 + (100 - 300) / 10 = 70.
        int nHit = System.Math.Clamp(90 + (atk.m_BaseData.n_HITRATE + atk.m_BuffSet.GetValue(EffectKeep.eHitRate) - cre.m_BaseData.n_DODGE - cre.m_BuffSet.GetValue(EffectKeep.eDodge)) / 10, 30, 100);
        if (cre.m_BuffSet.UseMissAtk() || Random.Range(0, 100) >= nHit)
        {
            ShowHurt(cre, "Miss");
            return;
        }
        // Example: ATK 300 at power 150 against DEF 200 gives 450 - 100 = 350.
        float fDmg = System.Math.Max(1f, Stat(atk, atk.m_BaseData.n_ATK, EffectKeep.eATK, EffectKeep.ePerATK) * nPower / 100f - Stat(cre, cre.m_BaseData.n_DEF, EffectKeep.eDEF, EffectKeep.ePerDEF) * 0.5f);
        int nCri = System.Math.Clamp((atk.m_BaseData.n_CRI + atk.m_BuffSet.GetValue(EffectKeep.ePerCRI) - cre.m_BaseData.n_ANTICRTHIT - cre.m_BuffSet.GetValue(EffectKeep.eAntiCRI)) / 10, 0, 75);
        if (Random.Range(0, 100) < nCri)
        {
            // n_CRI_PROPORTION 200 with no buff multiplies by 1.5 + 0.2 = 1.7.
            fDmg *= 1.5f + (atk.m_BaseData.n_CRI_PROPORTION + atk.m_BuffSet.GetValue(EffectKeep.eCRI)) / 1000f;
        }
        // The attacker's ePerHurt and the target's ePerBeHurt then multiply in, so +10 and -20
        // give 1.1 × 0.8 = 0.88.
        fDmg *= (100 + atk.m_BuffSet.GetValue(EffectKeep.ePerHurt)) / 100f * (100 + cre.m_BuffSet.GetValue(EffectKeep.ePerBeHurt)) / 100f;
        // A random spread of about ±5 % is applied, and the damage stays at least 1.
        Damage(atk, cre, Mathf.Max(1, (int)(fDmg * Random.Range(0.95f, 1.05f))), bCutIn);
    }

    public void Damage(CCreature atk, CCreature cre, int nDmg, bool bCutIn)
    {
        // Zero damage or a dead target changes nothing, so no hate and no SP are given either.
        if (nDmg <= 0 || !cre.IsAlive)
        {
            return;
        }
        cre.HP -= nDmg;
        if (cre.HP <= 0 && cre.m_BuffSet.Has(EffectKeep.eHoldHP))
        {
            // eHoldHP leaves the creature at 1 HP, so the call returns below without killing it.
            cre.HP = 1;
        }
        // The hate added equals the damage dealt.
        AddHate(cre, atk, nDmg);
        AddSP(atk, SP_PER_HIT);
        AddSP(cre, SP_PER_HURT);
        ShowHurt(cre, nDmg.ToString());
        if (cre.HP > 0)
        {
            return;
        }
        // Clamps overkill to 0; m_bCutKill records whether a special landed the final blow.
        cre.HP = 0;
        cre.m_Attribute.m_bCutKill = bCutIn;
        DnmAIStateMachine ai = Singleton<DnmAIModule>.Instance.GetAIMachine(cre.ID);
        if (ai != null)
        {
            ai.SwitchState(DnmAISTATE.e_STATE_END);
        }
    }

    public void Heal(CCreature cre, int nHeal)
    {
        // Capped at max HP, and a negative amount adds nothing; the shown text still uses the raw
        // amount.
        cre.HP = Mathf.Min(cre.MaxHP, cre.HP + Mathf.Max(0, nHeal));
        ShowHurt(cre, "+" + nHeal);
    }

    private static void AddHate(CCreature cre, CCreature atk, int nHate)
    {
        int n;
        cre.m_Attribute.m_dicHate.TryGetValue(atk.ID, out n);
        // Hate accumulates per attacker ID and is read by FindTarget.
        cre.m_Attribute.m_dicHate[atk.ID] = n + nHate;
    }

    public void AddSP(CCreature cre, int nSP)
    {
        ActorUIObj ui = cre.ID > 0 ? Singleton<BattleUIController>.Instance.GetActorUIObj(cre.ID) : null;
        if (ui != null && ui.m_SpSkillData != null)
        {
            // Capped at the gauge maximum.
            ui.m_SpSkillData.m_nCurSPPoints = Mathf.Min(ui.m_SpSkillData.m_nMaxSPPoints, ui.m_SpSkillData.m_nCurSPPoints + nSP);
            ui.m_SpSkillData.UpdateUIState();
        }
    }

    private void ShowHurt(CCreature cre, string sText)
    {
        DnmAIStateMachine ai = Singleton<DnmAIModule>.Instance.GetAIMachine(cre.ID);
        if (ai != null && ai.m_Behaviour != null)
        {
            ai.m_Behaviour.UpdateLifeBar();
            ai.m_Behaviour.m_Behaviour.ShowHurtText(sText);
        }
    }

    private void BeatBack(CCreature atk, CCreature cre, float fDist)
    {
        DnmAIStateMachine ai = Singleton<DnmAIModule>.Instance.GetAIMachine(cre.ID);
        // A creature already in the BeatBack state is not pushed again.
        if (ai == null || ai.IsInState(DnmAISTATE.e_STATE_BEATBACK))
        {
            return;
        }
        Vector3 vDir = PosOf(cre) - PosOf(atk);
        ai.SwitchState(DnmAISTATE.e_STATE_BEATBACK);
        // Sends the attacker-to-target direction on x and z as ints scaled by 100, with the
        // distance as the float; OnNotify passes it to the BeatBack state just entered.
        ai.OnNotify((int)NOTIFY.e_StartBeatBack, (int)(vDir.x * 100f), (int)(vDir.z * 100f), fDist);
    }

    /// <summary>
    /// The creature's passive skills, and the leader skills of its side, held for the whole
    /// battle; applied again after its buffs were cleared.
    /// </summary>
    public void ApplyPassive(CCreature cre)
    {
        // m_bPassiveOn blocks a second application until it is reset.
        if (cre == null || cre.m_BuffSet.m_bPassiveOn)
        {
            return;
        }
        cre.m_BuffSet.m_bPassiveOn = true;
        foreach (int nSkillID in cre.PassiveSkillList)
        {
            AddKeep(Singleton<DnmAIModule>.Instance.LoadSkillData(nSkillID), cre, -1f);
        }
        // Every alive creature on its side, itself included, adds its leader skill's buffs; a null
        // leader skill adds nothing.
        foreach (CCreature leader in ListTargets(cre, false))
        {
            AddKeep(leader.m_Attribute.m_LeadAtk, cre, -1f);
        }
    }
}
