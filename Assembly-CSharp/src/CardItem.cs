#if !_SERVER
using UnityEngine;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using DivinaMProtocol;

public class CardItem : BaseCard
{
    public enum AttributeModify : byte
    {
        HEALTHPOINT = 0, HP = HEALTHPOINT,
        ATTACK,
        DEFENCE,
        HITRATE,
        CRITICALRATE,
        CRITICALDAMAGE,
        RESISTCRITICAL,
        DODGE,
    }

    private DivinaMProtocol.Common.CardInfo cardSyncInfo = null;
    private long BattleUid = 0;
    private bool isProtected = false;

    private SkillItem mainSlotSkill = null;
    private SkillItem subSlotSkill = null;

    protected Dictionary<ItemType, int> equipments = new Dictionary<ItemType, int>();

    private CardState state;

    private STRENGTHEN_INFO limitedEnhanceInfo;
    private STRENGTHEN_INFO currentEnhanceHPInfo;
    private STRENGTHEN_INFO currentEnhanceAtkInfo;
    private STRENGTHEN_INFO currentEnhanceDefInfo;

    private bool longPressToShowPlayerInfo = true;

    public event Action OnVariablesChanged;

    public CardItem(DivinaMProtocol.Common.CardInfo cardInfo, CARD_DATA cardData) : base(cardData)
    {
        this.cardSyncInfo = cardInfo;
        this.CardType = eCardType.PLAYERCARD;
        this.UpdateEnhanceInfo();
    }
		
    public DivinaMProtocol.Common.CardInfo CardInfo
    {
        get { return cardSyncInfo; }
    }
    public virtual long UniqueID
	{
		get{return cardSyncInfo.m_iUniqueID;}
	}	
		
	public virtual long BattleGameUniqueID
	{
		get{ return BattleUid;}
		set{ BattleUid = value; }
	}
		
	public override int Level
	{
		get { return ConstDataUtil.GetCardLevel(Exp, Rare); }
	}
		
	public override int Rare
	{
		get { return System.Math.Max(cardSyncInfo.m_iRare, (byte)1); }
	}
		
	public virtual int Exp
	{
		get{return cardSyncInfo.m_iEXP;}
	}
		
	public virtual int FusionExp
	{
		get{return (int)(cardBaseData.n_COMPOSE_EXP + Exp * cardBaseData.f_COMPOSE_BONUS);}
	}
		
	public virtual int FusionCost
	{
		get{ return ConstDataUtil.GetCardFusionCostForLevel(this.Level);}
	}
		
	public override int Cost
	{
		get { return base.Cost + ModuleBase<CardModule>.Instance.GetCheerCardCost(this); }
	}
		
	public override int Price
	{
		get{return this.Level * base.Price;}
	}
		
	public override int LeadSkill1ID
	{
		get
		{
			return (LeaderSkill1 != null) ? LeaderSkill1.SkillID : 0;
		}
	}
		
	public override int LeadSkill2ID
	{
		get
		{
			return (LeaderSkill2 != null) ? LeaderSkill2.SkillID : 0;
		}
	}
		
	public override int HealthPoint
	{
		get 
		{
			return base.HealthPoint + currentEnhanceHPInfo.n_STRENGTHE_HP + EquipmentExtend(CardItem.AttributeModify.HEALTHPOINT)
                + ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(this, CardItem.AttributeModify.HEALTHPOINT);
		}
	}
		
	public override int Attack
	{
		get 
		{
			return base.Attack + currentEnhanceAtkInfo.n_STRENGTHE_ATK + EquipmentExtend(CardItem.AttributeModify.ATTACK)
                + ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(this, CardItem.AttributeModify.ATTACK);
		}
	}
		
	public override int Defence
	{	
		get 
		{
			return base.Defence + currentEnhanceDefInfo.n_STRENGTHE_DEF + EquipmentExtend(CardItem.AttributeModify.DEFENCE)
                + ModuleBase<CardModule>.Instance.GetExtendCheerCardValue(this, CardItem.AttributeModify.DEFENCE);
		}
	}
		
	public override int HitRate
	{
		get
		{
            return base.HitRate + EquipmentExtend(CardItem.AttributeModify.HITRATE);
		}
	}
		
	public override int CriticalRate
	{
		get
		{
            return base.CriticalRate + EquipmentExtend(CardItem.AttributeModify.CRITICALRATE);
		}
	}
		
	public override int CriticalDamage
	{
		get
		{
            return base.CriticalDamage + EquipmentExtend(CardItem.AttributeModify.CRITICALDAMAGE);
		}
	}
		
	public override int ResistCritical
	{
		get
		{
            return base.ResistCritical + EquipmentExtend(CardItem.AttributeModify.RESISTCRITICAL);
		}
	}
		
	public override int Dodge
	{
		get
		{
            return base.Dodge + EquipmentExtend(CardItem.AttributeModify.DODGE);
		}
	}
		
	public virtual int EquipmentExtend(CardItem.AttributeModify modifyType)
	{
		int iExtendValue = 0;
			
		foreach(var equipItemID in equipments)
		{
			BaseItem item = BaseItem.CreateBaseItem(equipItemID.Value);
			if (null == item){continue;}
				
			switch(modifyType)
			{
				case CardItem.AttributeModify.HEALTHPOINT: iExtendValue += item.FinalHealthPoint;	break;
				case CardItem.AttributeModify.ATTACK:	   iExtendValue += item.FinalAttack;		break;
				case CardItem.AttributeModify.DEFENCE:	   iExtendValue += item.FinalDefence;		break;
				case CardItem.AttributeModify.HITRATE: 	   iExtendValue += item.HitRate;			break;
				case CardItem.AttributeModify.CRITICALRATE:iExtendValue += item.CriticalRate;		break;
				case CardItem.AttributeModify.CRITICALDAMAGE: iExtendValue += item.CriticalDamage;	break;
				case CardItem.AttributeModify.RESISTCRITICAL: iExtendValue += item.ResistCritical;	break;
				case CardItem.AttributeModify.DODGE:	   iExtendValue += item.Dodge;				break;
			}
		}
		return iExtendValue;
	}
	
	// Façades of equipment extending effect ID.
	public virtual List<int> GetEQEffectList(ItemType eType)
	{
		List<int> eqEIDList = new List<int>();
		foreach(var equipItemID in equipments)
		{
			BaseItem item = BaseItem.CreateBaseItem(equipItemID.Value);
			if(item==null) continue;
			if( (item.Type & eType) <= 0 )continue;
			if(item.EquipEffect <= 0) continue;
			int iTableID = ConstDataUtil.GetTableID(item.EquipEffect);
			if(iTableID != 3) continue;
			
			eqEIDList.Add(item.EquipEffect);
		}
		return eqEIDList;
	}
	
	/// <summary>
	/// 卡牌事件，卡片攻击时使用的武器攻击特效编号
	/// </summary>
	public override int WeaponID {
		get
		{
			if (equipments.ContainsKey(ItemType.Weapon) && equipments[ItemType.Weapon] != 0)
			{
				return equipments[ItemType.Weapon];
			}
			return Data.n_DF_WEAPON;
		}
	}
		
	public virtual int Weapon
	{
		get{ return cardSyncInfo.m_iSlotWeapon;}
	}
		
	public virtual int Head
	{
		get{return cardSyncInfo.m_iSlotHead;}
	}
		
	public virtual int Body
	{
		get{return cardSyncInfo.m_iSlotBody;}
	}
		
	public virtual int Hand
	{
		get{return cardSyncInfo.m_iSlotArm;}
	}
		
	public virtual int Feet
	{
		get{return cardSyncInfo.m_iSlotFeet;}
	}
		
	public virtual int Ring
	{
		get{return cardSyncInfo.m_iSlotRing;}
	}
		
	public virtual int MainSkill
	{
		get{return cardSyncInfo.m_iSlotAbility1;}
	}
		
	public virtual int SubSkill
	{
		get{return cardSyncInfo.m_iSlotAbility2;}
	}

	public virtual void UpdateRare(int rare)
	{
		if(cardSyncInfo.m_iRare == rare) return;
		cardSyncInfo.m_iRare = (byte)rare;	
		//发送通知
		if(null != OnVariablesChanged)
		{
			OnVariablesChanged();
		}
	}

	/// <summary>
	/// 更新卡片经验
	/// </summary>
	/// <param name="exp">Exp.</param>
	public virtual void UpdateExp(int exp)
	{
		if(cardSyncInfo.m_iEXP == exp) return;
		cardSyncInfo.m_iEXP = exp;
		//发送通知
		if(null != OnVariablesChanged)
		{
			OnVariablesChanged();
		}
		
		UpdateEnhanceInfo();
	}
	
	/// <summary>
	/// 更新装备
	/// </summary>
	public virtual void UpdateEquipment(int itemID, ItemType partType)
	{
		if(cardSyncInfo.GetEquipmentByPart((int)partType) == itemID) return;
		
		cardSyncInfo.SetEquipmentByPart(itemID, (int)partType);
		
		if(equipments.ContainsKey(partType))
		{
			equipments[partType] = itemID;
		}
		else
		{
			equipments.Add(partType, itemID);
		}
			
		//发送通知
		if(null != OnVariablesChanged)
		{
			OnVariablesChanged();
		}
		BaseItem item = BaseItem.CreateBaseItem(itemID);
		if(partType == ItemType.MainSlot)
		{
			this.UpdateMainSlotSkill(item);
		}
		else if(partType == ItemType.SubSlot)
		{
			this.UpdateSubSlotSkill(item);
		}
	}
	
	public virtual void RestructureEquipments()
	{
		equipments.Clear();
		equipments.Add(ItemType.Weapon, cardSyncInfo.m_iSlotWeapon);
		equipments.Add(ItemType.Head, cardSyncInfo.m_iSlotHead);
		equipments.Add(ItemType.Hand, cardSyncInfo.m_iSlotArm);
		equipments.Add(ItemType.Body, cardSyncInfo.m_iSlotBody);
		equipments.Add(ItemType.Feet, cardSyncInfo.m_iSlotFeet);
		equipments.Add(ItemType.Ring, cardSyncInfo.m_iSlotRing);
		equipments.Add(ItemType.MainSlot, cardSyncInfo.m_iSlotAbility1);
		equipments.Add(ItemType.SubSlot, cardSyncInfo.m_iSlotAbility2);
	}

	public bool CardProtected
	{
		get { return isProtected; }
	}
	/// <summary>
	/// 更新卡片保护状态
	/// </summary>
	public void UpdateProtected(bool bProtected)
	{
		if (isProtected == bProtected) return;
		
		isProtected = bProtected;
		//发送通知
		if(null != OnVariablesChanged)
		{
			OnVariablesChanged();
		}
	}
		    
	public override void CreateSkillItem()
	{
		UpdateActiveSkill(this.ActiveSkillID);
		UpdateLeaderSkill(cardSyncInfo.m_iLeaderAbility1);
		UpdateLeaderSkil2(cardSyncInfo.m_iLeaderAbility2);
		
		BaseItem item = BaseItem.CreateBaseItem(cardSyncInfo.m_iSlotAbility1);
		UpdateMainSlotSkill(item);
		
		item = BaseItem.CreateBaseItem(cardSyncInfo.m_iSlotAbility2);
		UpdateSubSlotSkill(item);
	}
		
	public void UpdateMainSlotSkill(BaseItem item)
	{
		if (null != item)
		{
			int skillID = ConstDataUtil.GetSkillIDBySkillGroupAndLv(item.Data.n_USE_EFFECT, 1);
			mainSlotSkill = SkillItem.Create(skillID, false);
		}
		else
		{
			mainSlotSkill = null;	
		}
	}
		
	public void UpdateSubSlotSkill(BaseItem item)
	{
		if (null != item)
		{
			int skillID = ConstDataUtil.GetSkillIDBySkillGroupAndLv(item.Data.n_USE_EFFECT, 1);
			subSlotSkill = SkillItem.Create(skillID, false);
		}
		else
		{
			subSlotSkill = null;	
		}
	}
		
    /// <summary>
    /// 卡牌事件，卡片所装备的武器的普攻技能
    /// </summary>
	public override int NormalAttackSkillID
	{
		get
		{
			BaseItem item = BaseItem.CreateBaseItem(Weapon);
			if (null != item)
			{
				if(item.NormalAttackSkillID != 0)
				{
					return item.NormalAttackSkillID;
				}
			}
			return base.NormalAttackSkillID;
		}
	}

	public virtual int LeaderSkillNow(bool bUse2nd)
	{
		return bUse2nd == true ? LeadSkill2ID : LeadSkill1ID;
	}

	public SkillItem MainSlotSkill
	{
		get {return mainSlotSkill;}
	}

	public SkillItem SubSlotSkill
	{
		get {return subSlotSkill;}
	}
		
	public CardState State 
	{ 
		get { return state; } 
	}
		
	public void ChangeState(CardState state)
	{
		if (this.state == state) return;
		this.state = state;  
		//发送通知
		if (null != OnVariablesChanged)
		{
			OnVariablesChanged();
		}
	}
		
	public virtual bool IsPlayerAgent()
	{ 
		return this.UniqueID == ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.AgentUID; 
	}
		
	public void UpdateEnhanceExp(DivinaMProtocol.Common.NotifyCardInfo.NotifyType type, int exp)
	{
		if (type == DivinaMProtocol.Common.NotifyCardInfo.NotifyType.ADDENHANCEENERGY_TYPE_HP)
		{
			cardSyncInfo.m_iHPEnhanceExp = exp;
		}
		else if (type == DivinaMProtocol.Common.NotifyCardInfo.NotifyType.ADDENHANCEENERGY_TYPE_ATK)
		{
			cardSyncInfo.m_iAtkEnhanceExp = exp;
		}
		else if (type == DivinaMProtocol.Common.NotifyCardInfo.NotifyType.ADDENHANCEENERGY_TYPE_DFE)
		{
			cardSyncInfo.m_iDefEnhanceExp = exp;
		}
		UpdateEnhanceInfo();
			
		//发送通知
		if (null != OnVariablesChanged)
		{
			OnVariablesChanged();
		}
	}
		
	public STRENGTHEN_INFO EnhanceHPInfo
	{
		get {return currentEnhanceHPInfo;}
	}
		
	public STRENGTHEN_INFO EnhanceAtkInfo
	{
		get{return currentEnhanceAtkInfo;}
	}
		
	public STRENGTHEN_INFO EnhanceDefInfo
	{
		get{return currentEnhanceDefInfo;} 
	}
		
	public void UpdateEnhanceInfo()
	{
		limitedEnhanceInfo = ConstDataUtil.GetEnhanceLimitRowByCardLv(this.Level);
		currentEnhanceHPInfo = ConstDataUtil.GetEnhanceLevelByExp(GetEnhanceHPExp());
		currentEnhanceAtkInfo = ConstDataUtil.GetEnhanceLevelByExp(GetEnhanceAtkExp());
		currentEnhanceDefInfo = ConstDataUtil.GetEnhanceLevelByExp(GetEnhanceDefExp());
			
		if (currentEnhanceHPInfo.n_EXPERIENCE_MAX > limitedEnhanceInfo.n_EXPERIENCE_MAX)
		{
			currentEnhanceHPInfo = limitedEnhanceInfo;
		}
		if (currentEnhanceAtkInfo.n_EXPERIENCE_MAX > limitedEnhanceInfo.n_EXPERIENCE_MAX)
		{
			currentEnhanceAtkInfo = limitedEnhanceInfo;
		}
		if (currentEnhanceDefInfo.n_EXPERIENCE_MAX > limitedEnhanceInfo.n_EXPERIENCE_MAX)
		{
			currentEnhanceDefInfo = limitedEnhanceInfo;
		}
	}
		
	public int GetEnhanceHPExp()
	{
		return (int)cardSyncInfo.m_iHPEnhanceExp;
	}
		
	public int GetEnhanceAtkExp()
	{
		return (int)cardSyncInfo.m_iAtkEnhanceExp;
	}
		
	public int GetEnhanceDefExp()
	{
		return (int)cardSyncInfo.m_iDefEnhanceExp;
	}
		
	public static CardItem CreateCardItem(DivinaMProtocol.Common.CardInfo cardInfo, CardItem.eCardType type = CardItem.eCardType.PLAYERCARD)
	{
		int nRealCardID = ConstDataUtil.FullToHalf(cardInfo.m_iCardID);
		CARD_DATA cardData =  ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, nRealCardID);
        if (null == cardData)
        {
#if !_SERVER
            Debug.LogWarning("Create card fail, const data not found, id=" + nRealCardID);
#endif
            cardData = new CARD_DATA() { n_ID = nRealCardID };
        }
		CardItem item = new CardItem(cardInfo, cardData);
		item.CardType = type;
		item.RestructureEquipments();
		item.CreateSkillItem();
		return item;
	}

	public bool LongPressToShowPlayerInfo
	{
		get { return longPressToShowPlayerInfo; }
		set { longPressToShowPlayerInfo = value; }
	}

	public int GetCheerHP(bool sameMagicArea, bool sameType, ref int bonus)
	{
		return (int)_computeCheerBonus(base.HealthPoint + currentEnhanceHPInfo.n_STRENGTHE_HP, Data.n_INTENSITY, sameMagicArea, sameType, out bonus);
	}

	public int GetCheerAtk(bool sameMagicArea, bool sameType, ref int bonus)
	{
		return (int)_computeCheerBonus(base.Attack + currentEnhanceAtkInfo.n_STRENGTHE_ATK, Data.n_INTENSITY, sameMagicArea, sameType, out bonus);
	}

	public int GetCheerDef(bool sameMagicArea, bool sameType, ref int bonus)
	{
		return (int)_computeCheerBonus(base.Defence + currentEnhanceDefInfo.n_STRENGTHE_DEF, Data.n_INTENSITY, sameMagicArea, sameType, out bonus);
	}

	public long CheerCardUid
	{
		get { return CardInfo.m_i64CheerCardUid; }
		set { CardInfo.m_i64CheerCardUid = value; }
	}
	
	public bool CheckCheerSkillCondition()
	{
		for (int i = 0; i < 3; ++i)
		{
			if (!CheckCheerSkillCondition(i))
				return false;
		}
		return true;
	}

	public bool CheckCheerSkillCondition(int conditionNumber)
	{
		if (null == this.SupportSkillData)
			return false;
			
		if (0 == conditionNumber)
			return _checkCheerSkillCondition((CheerLockCondition)SupportSkillData.n_LIMIT_TYPE1, SupportSkillData.n_LIMIT_VALUE1);
		if (1 == conditionNumber)
			return _checkCheerSkillCondition((CheerLockCondition)SupportSkillData.n_LIMIT_TYPE2, SupportSkillData.n_LIMIT_VALUE2);
		if (2 == conditionNumber)
			return _checkCheerSkillCondition((CheerLockCondition)SupportSkillData.n_LIMIT_TYPE3, SupportSkillData.n_LIMIT_VALUE3);
		return false;
	}

	public string GetCheerSkillLockText(int conditionNumber)
	{
		if (null == this.SupportSkillData)
			return string.Empty;
		
		switch(conditionNumber)
		{
		case 0:
			return GetCheerSkillLockText((CheerLockCondition)SupportSkillData.n_LIMIT_TYPE1, SupportSkillData.n_LIMIT_VALUE1);
		case 1:
			return GetCheerSkillLockText((CheerLockCondition)SupportSkillData.n_LIMIT_TYPE2, SupportSkillData.n_LIMIT_VALUE2);
		case 2:
			return GetCheerSkillLockText((CheerLockCondition)SupportSkillData.n_LIMIT_TYPE3, SupportSkillData.n_LIMIT_VALUE3);
		default:
			return  string.Empty;
		}
	}

	private string GetCheerSkillLockText(CheerLockCondition condition, int value)
	{
		switch(condition)
		{
		case CheerLockCondition.Level:          return ConstDataUtil.GetUIText(1237, value);
		case CheerLockCondition.NromalStage:    return ConstDataUtil.GetUIText(1238, ConstDataUtil.GetStageName((int)value));
		case CheerLockCondition.EliteStage:     return ConstDataUtil.GetUIText(1239, ConstDataUtil.GetStageName((int)value));
        case CheerLockCondition.BranchStage:    return ConstDataUtil.GetUIText(1247, ConstDataUtil.GetStageName((int)value));
		case CheerLockCondition.NotYetOpen:     return ConstDataUtil.GetUIText(1337);
		default:
			return string.Empty;
		}	
	}

	private bool _checkCheerSkillCondition(CheerLockCondition condition, int value)
	{
		switch(condition)
		{
		case CheerLockCondition.None: return true;
		case CheerLockCondition.Level: return this.Level >= value;
		case CheerLockCondition.NromalStage: return ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.Progress >= (value % 100000);
		case CheerLockCondition.EliteStage: return ModuleBase<PlayerDataModule>.Instance.PlayerInfoData.ProgressElite >= (value % 100000);
        case CheerLockCondition.BranchStage: return ModuleBase<BranchModule>.Instance.CheckStageIsClear(value % 100000);
		case CheerLockCondition.NotYetOpen: return false;
		default:
			return false;
		}	
	}

	private float _computeCheerBonus(int baseValue, int intensity, bool sameMagicArea, bool sameType, out int bonus)
	{
		float intensityBonus = 0;
		switch(intensity)
		{
		case 1: intensityBonus = ConstDataUtil.GetIVariable("SUPPORTED_E_ADDITION")/100.0f; break;
		case 2: intensityBonus = ConstDataUtil.GetIVariable("SUPPORTED_D_ADDITION")/100.0f; break;
		case 3: intensityBonus = ConstDataUtil.GetIVariable("SUPPORTED_C_ADDITION")/100.0f; break;
		case 4: intensityBonus = ConstDataUtil.GetIVariable("SUPPORTED_B_ADDITION")/100.0f; break;
		case 5: intensityBonus = ConstDataUtil.GetIVariable("SUPPORTED_A_ADDITION")/100.0f; break;
		case 6: intensityBonus = ConstDataUtil.GetIVariable("SUPPORTED_S_ADDITION")/100.0f; break;
		default:intensityBonus = 0; break;
		}

		float magicAreaBonus = (sameMagicArea ? ConstDataUtil.GetIVariable("SUPPORTED_ATTRIBUTE_ADDITION")/100.0f : 0);
		float typeBonus = (sameType ? ConstDataUtil.GetIVariable("SUPPORTED_PROFESSION_ADDITION")/100.0f : 0);
		float basic = ConstDataUtil.GetFVariable("SUPPORT_BASIC");
		if (basic < 0)
			basic = 1;

		float value = baseValue * (basic + intensityBonus + magicAreaBonus + typeBonus);
		int result = (int)(value + 0.5f);
		bonus = (int)(baseValue * (magicAreaBonus + typeBonus));
		return result;
	}
}
