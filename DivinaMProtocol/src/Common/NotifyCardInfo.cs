using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	/// <summary>
	/// 卡片通知紀錄
	/// </summary>
    [System.Serializable]
	public class NotifyCardInfo : NotifyInfo<long>
	{
        /// <summary>
		/// 通知的卡片uniqueID
		/// </summary>
		[JsonName("a")]
		[DefaultValue(0)]
		public long CardUniqueID;
  
		/// <summary>
		/// 卡片通知類型
		/// </summary>		
		public enum NotifyType : short
		{
			/// <summary>
			/// Members are numbered implicitly from Add = 1, so CheerCardUid is 18; inserting a
			/// member shifts every value after it.
			/// </summary>
			Add = 1,					//新增卡片
			EXP,						//卡片經驗
			Rare,						//卡片專值
			SlotHead,					//卡片插槽-頭
			SlotBody,					//卡片插槽-身
			SlotArm,					//卡片插槽-手
			SlotFeet,					//卡片插槽-腳				
			SlotRing,					//卡片插槽-首飾				
			SlotWeapon,					//卡片插槽-武器				
			SlotAbility1,				//卡片插槽-能力1				
			SlotAbility2,				//卡片插槽-能力2				
			LeaderAbility1,				//隊長能力1				
			LeaderAbility2,				//隊長能力2
			Delete,						//卡片移除
			HPEnhanceExp,				//卡片HP強化經驗值
			AtkEnhanceExp,				//卡片Atk強化經驗值			
			DefEnhanceExp,				//卡片Def強化經驗值
			CheerCardUid,				//設定應援卡UID

			// The client's names for the types above.
			CardAdd = Add,
			CardRemove = Delete,
			Exp = EXP,
			ItemEquipment1 = SlotHead,
			ItemEquipment2 = SlotWeapon,
			ItemEquipment3 = SlotBody,
			ItemEquipment4 = SlotRing,
			ItemEquipment5 = SlotArm,
			ItemEquipment6 = SlotFeet,
			ItemEquipment7 = SlotAbility1,
			ItemEquipment8 = SlotAbility2,
			LeaderSkill = LeaderAbility1,
			LeaderSkill2 = LeaderAbility2,
			EnhanceEquipment1 = HPEnhanceExp,
			EnhanceEquipment2 = AtkEnhanceExp,
			EnhanceEquipment3 = DefEnhanceExp,
			ADDENHANCEENERGY_TYPE_HP = HPEnhanceExp,
			ADDENHANCEENERGY_TYPE_ATK = AtkEnhanceExp,
			ADDENHANCEENERGY_TYPE_DFE = DefEnhanceExp,
		}		
	}
}
