/*
 * Defines the card event names and the base card model built from a CARD_DATA table row. BaseCard
 * reads fixed values from the row and derives stats, cost, level cap and textures from its mutable
 * level and rarity. Changing rarity therefore also changes cost, level cap and the computed
 * attributes. Skill items are built separately by CreateSkillItem, and CreateBaseItem looks up the
 * row and returns null when none exists.
 */
using System;
using UnityEngine;
using Galnevia.Common;
using DivinaMProtocol;
using DivinaMProtocol.Common;

public class CardEvent : GameEvent
{
	/// <summary>
	/// Event names passed to the CardEvent constructor, with Info carrying an optional payload.
	/// </summary>
	public static string REMOVED = "removedCardEvent";
	public static string ADDED = "addedCardEvent";
	public static string MODIFIED = "modifyedCardEvent";
	public static string LIST_UPDATED = "ListUpdatedCardEvent";

	public object Info;

	public CardEvent(string name,object info = null)
	{
		this.name = name;
		this.Info = info;
	}
}

public class BaseCard
{
	public enum eCardType
	{
		BASE = 0,
		PLAYERCARD,
		AGENTCARD,
		PVPCARD,
	};
	public enum CheerLockCondition
	{
		None = 0,
		Level,
		NromalStage,
		EliteStage,
		BranchStage,
		NotYetOpen = 99
	}

	public BaseCard(CARD_DATA cardData)
	{
		this.cardBaseData = cardData;
		this.CardType = eCardType.BASE;

		// The support skill row is looked up once here and is not refreshed later.
		_supportSkillData = ConstDataUtil.GetRowData<SUPPORT_SKILL>(this.cardBaseData.n_SUPPORT_SKILL);
	}
	
	public eCardType CardType
	{
		get; set;
	}

	public CARD_DATA Data { get { return cardBaseData; } }

	public SUPPORT_SKILL SupportSkillData {get { return _supportSkillData; }}

	public int CardID { get {return cardBaseData.n_ID;} }
	
	public virtual int Level { get { return level; } set { level = value; } }

	public virtual int Rare { get{ return rare; } }

	/// <summary>
	/// Raises rarity by one only while it is below MaxRare, and returns whether it changed.
	/// </summary>
	public bool UpgradeRare()
	{
		if (this.Rare < MaxRare)
		{
			rare++;
			return true;
		}

		return false;
	}

	public bool DowngradeRare()
	{
		if (this.Rare > 1)
		{
			rare--;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only the upper bound is checked, so this can also lower the rarity.
	/// </summary>
	public void UpgradeRareTo(int toRare)
	{
		if(toRare <= MaxRare)
		{
			rare = toRare;
		}
	}

	public virtual int Cost { get{
			return cardBaseData.n_COST + ConstDataUtil.GetExtraRareCost(Rare);
		} }

	public int MaxLevel { get{
			return ConstDataUtil.GetLvCapByRare(Rare);
		} }
	
	public virtual int Price { get{ return cardBaseData.n_SELL;} }
	
	public int MaxRare { get{ return cardBaseData.n_COMPOSE_LIMIT; } }
	
	public RoleType Role { get{ return (RoleType)cardBaseData.n_ROLE_TYPE; } }
	
	public int MagicField { get{ return cardBaseData.n_MAGICAREA; } }

	public ElementType Element { get{ return (ElementType)cardBaseData.n_MAGICAREA; } }
	
	public int SellOmniChip{ get{ return cardBaseData.n_SELL_CHIP; } }
	
	public string GetCardName()
	{
		return ConstDataUtil.GetCardName(CardID);
	}
	
	public int ActiveSkillID{ get { return cardBaseData.n_SPECIAL_ATK; } }
	
	public virtual int LeadSkill1ID{ get { return cardBaseData.n_LEADER_SKILL_1; } }
	
	public virtual int LeadSkill2ID { get { return cardBaseData.n_LEADER_SKILL_2; } }
	
	/// <summary>
	/// Grows linearly from the base, scales by fValue raised to the level and by the rarity's star
	/// bonus, then truncates. With base 100, iValue 2000, fValue 1.0, level 3 and a star bonus of
	/// 1.5: 100 + 2 × 2 = 104, times 1, times 1.5 gives 156.
	/// </summary>
	public int AttributeCalculate(int iBase, int iValue,float fValue, int lv,int rare)
	{
		float fConst = iValue / 1000f;
		float fAttri = iBase + fConst * (lv-1);
		double fPow = Math.Pow(fValue, lv);
		float fStar = ConstDataUtil.GetFVariable(string.Format("STAR_BONUS_{0}",rare));
		float fResult = fAttri * (float)fPow * fStar;
		return (int)fResult;
	}
	
	public virtual int Attack{ get{ return AttributeCalculate(cardBaseData.n_BASIC_ATK, cardBaseData.n_CONSTANT_ATK, cardBaseData.f_GROW_ATK,Level,Rare); } }
	
	public virtual int Defence{ get{ return AttributeCalculate(cardBaseData.n_BASIC_DEF, cardBaseData.n_CONSTANT_DEF, cardBaseData.f_GROW_DEF,Level,Rare); } }
	
	public virtual int HealthPoint{ get{ return AttributeCalculate(cardBaseData.n_BASIC_HP, cardBaseData.n_CONSTANT_HP, cardBaseData.f_GROW_HP,Level,Rare); } }
	
	public virtual int HitRate{ get{ return cardBaseData.n_HITRATE; } }
	
	public virtual int CriticalRate{ get{ return cardBaseData.n_CRI; } }
	
	public virtual int CriticalDamage{ get{ return cardBaseData.n_CRI_PROPORTION; } }
	
	public virtual int ResistCritical{ get{ return cardBaseData.n_ANTICRTHIT; } }
	
	public virtual int Dodge{ get{ return cardBaseData.n_DODGE; } }
	
	public virtual int WeaponID{ get{ return cardBaseData.n_GALLERY_WEAPON; } }
	
	/// <summary>
	/// Skill properties stay null until this runs, and an ID of zero or less leaves that slot null.
	/// </summary>
	public virtual void CreateSkillItem()
	{
		UpdateActiveSkill(this.ActiveSkillID);
		UpdateLeaderSkill(this.LeadSkill1ID);
		UpdateLeaderSkil2(this.LeadSkill2ID);
	}
	
	public void UpdateActiveSkill(int iSkillID)
	{
		if( iSkillID > 0)
			activeSkill = SkillItem.Create(iSkillID,false);
		else
			activeSkill = null;
	}
	
	public void UpdateLeaderSkill(int iSkillID)
	{
		if( iSkillID > 0)
			leaderSkill1 = SkillItem.Create(iSkillID,false);
		else
			leaderSkill1 = null;
	}
	
	public void UpdateLeaderSkil2(int iSkillID)
	{
		if( iSkillID > 0)
			leaderSkill2 = SkillItem.Create(iSkillID,false);
		else
			leaderSkill2 = null;
	}

	public bool CanEvolution
	{
		get
		{
			// Cards whose identity value is 5 never evolve, whatever their rarity.
			if (cardBaseData.n_IDENTITY == 5)
				return false;
			if (this.Rare >= this.MaxRare)
				return false;
			return true;
		}
	}

	public bool CanUpgrade
	{
		get
		{
			// The cap comes from rarity, so raising rarity can make a card at its level cap
			// upgradable again.
			return Level < MaxLevel;
		}
	}

	public int TextureID
	{
		get
		{
			return ConstDataUtil.GetCardTextureID(this.Data.n_ID, this.Rare, true);
		}
	}
	
	public int IconTextureID
	{
		get
		{
			return ConstDataUtil.GetCardTextureID(this.Data.n_ID, this.Rare, false);
		}
	}

	public virtual int NormalAttackSkillID
	{
		get
		{
			int normalAtkId = cardBaseData.n_NORMAL_ATK;//常规指令
			return ConstDataUtil.HalfToFull(normalAtkId, 3);
		}
	}

	public SkillItem ActiveSkill
	{
		get{return activeSkill;}
		
	}
	
	public SkillItem LeaderSkill1
	{
		get{return leaderSkill1;}
	}
	
	public SkillItem LeaderSkill2
	{
		get{return leaderSkill2;}
	}
	
	protected CARD_DATA cardBaseData;
	protected SUPPORT_SKILL _supportSkillData;
	protected SkillItem activeSkill;
	private SkillItem leaderSkill1;
	private SkillItem leaderSkill2;
	
	/// <summary>
	/// Level and rarity both start at 1, and UpgradeRare and DowngradeRare keep rarity between 1
	/// and MaxRare.
	/// </summary>
	private int level = 1;
	private int rare = 1;

	public static BaseCard CreateBaseItem(int cardID)
	{
		// Returns null when no CARD_DATA row matches the converted ID.
		cardID = ConstDataUtil.FullToHalf(cardID);

		CARD_DATA data = ConstDataUtil.GetRowData<CARD_DATA>(ConstDataTables.CARD_DATA, cardID);
		if(data == null)
			return null;
		
		return new BaseCard(data);
	}
}
