/*
 * Describes one card as a JSON record: a unique id, a card id, experience, eight equipment slots,
 * two leader abilities, a rarity byte, three enhance experience counters and a cheer card id. The
 * two part methods map a single-bit part code to one slot field, and GetEnhanceExpByType picks a
 * counter by CardEnhanceType.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
   [System.Serializable]
   public class CardInfo
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_iUniqueID;	

		[JsonName("b")]
		[DefaultValue(0)]
		public int m_iCardID;
	   
		[JsonName("c")]			
		[DefaultValue(0)]
		public int m_iEXP;
		/// <summary>
		/// Part must be exactly one of the eight single-bit codes 0x1 to 0x80. Combined bits such
		/// as 0x3, zero, or any other value fall through and return 0, which looks the same to a
		/// caller as an unset slot, since unset slots also hold 0.
		/// </summary>
		public int GetEquipmentByPart(int Part)
		{
            switch(Part)
            {
            case 0x1:
                return m_iSlotHead;
            case 0x2:
                return m_iSlotBody;
            case 0x4:
                return m_iSlotArm;
            case 0x8:
                return m_iSlotFeet;                
            case 0x10:
                return m_iSlotRing;
            case 0x20:
                return m_iSlotWeapon;
            case 0x40:
                return m_iSlotAbility1;
            case 0x80:
                return m_iSlotAbility2;
            }            
			return (0);
		}

		/// <summary>
		/// Uses the same code-to-slot mapping as GetEquipmentByPart, so the two switches must
		/// change together. An unknown Part writes nothing and reports no error. The equipment id
		/// comes first and the part code second: SetEquipmentByPart(5, 0x20) followed by
		/// GetEquipmentByPart(0x20) returns 5.
		/// </summary>
		public void SetEquipmentByPart(int equipmentID, int Part)
		{
		    switch(Part)
            {
            case 0x1:
                m_iSlotHead = equipmentID; break;
            case 0x2:
                m_iSlotBody = equipmentID; break;
            case 0x4:
                m_iSlotArm = equipmentID; break;
            case 0x8:
                m_iSlotFeet = equipmentID; break;                
            case 0x10:
                m_iSlotRing = equipmentID; break;
            case 0x20:
                m_iSlotWeapon = equipmentID; break;
            case 0x40:
                m_iSlotAbility1 = equipmentID; break;
            case 0x80:
                m_iSlotAbility2 = equipmentID; break;
            }   
		}

		[DefaultValue(0)]
		[JsonName("d")]	
		public int m_iSlotHead; //CharacterEquipment.Head

		[DefaultValue(0)]
		[JsonName("e")]
		public int m_iSlotBody; //CharacterEquipment.Body		
		[DefaultValue(0)]
		[JsonName("f")]
		public int m_iSlotArm; //CharacterEquipment.Arm
		[DefaultValue(0)]
		[JsonName("g")]
		public int m_iSlotFeet; //CharacterEquipment.Feet
		[DefaultValue(0)]
		[JsonName("h")]
		public int m_iSlotRing; //CharacterEquipment.Ring
		[DefaultValue(0)]
		[JsonName("i")]
		public int m_iSlotWeapon; //CharacterEquipment.Weapon

		[DefaultValue(0)]
		[JsonName("j")]
		public int m_iSlotAbility1; //CharacterEquipment.Ability1

		[DefaultValue(0)]
		[JsonName("k")]
		public int m_iSlotAbility2; //CharacterEquipment.Ability2

		/// <summary>
		/// The two leader ability fields have no part code, so neither part method ever reads or
		/// writes them.
		/// </summary>
		[DefaultValue(0)]
		[JsonName("l")]
		public int m_iLeaderAbility1; //CharacterEquipment.LeaderAbility1
		[DefaultValue(0)]
		[JsonName("m")]
		public int m_iLeaderAbility2; //CharacterEquipment.LeaderAbility2

		[JsonName("n")]
		[DefaultValue((byte)0)]
		public byte m_iRare;
	
		[DefaultValue(0)]
		[JsonName("o")]		
		public int m_iHPEnhanceExp;	
		
		[JsonName("p")]
		[DefaultValue(0)]
		public int m_iAtkEnhanceExp;
		
		[DefaultValue(0)]
		[JsonName("q")]	
		public int m_iDefEnhanceExp; 
		
		[JsonName("r")]
		[DefaultValue(0L)]
		public long m_i64CheerCardUid;
		
		/// <summary>
		/// Any CardEnhanceType value other than HP, ATK or DEF returns 0 instead of throwing.
		/// </summary>
		public int GetEnhanceExpByType(CardEnhanceType type)
		{
			switch(type)
			{
			case CardEnhanceType.HP:
				return m_iHPEnhanceExp;
			case CardEnhanceType.ATK:
				return m_iAtkEnhanceExp;
			case CardEnhanceType.DEF:
				return m_iDefEnhanceExp;		
			}
			
			return 0;
		}
	}
}
