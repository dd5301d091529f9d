/*
 * Bonus area record that extends ActivityBase with an area id, a bonus type byte, a name text id
 * and a bonus value, serialized under keys a to d.
 */
using JsonFx.Json;
using System.ComponentModel;
namespace DivinaMProtocol.Common
{
	/// <summary>
	/// {活動期間/活動發生地 活動類型標示名稱(MstText)} 下的{ 活動類型名稱/活動提升名稱(MstText),  提昇活動額}
	/// ex : 周年祭:三倍經驗合作城市。事件內容:危险的王都，经验值3倍。
	/// </summary>
   	[System.Serializable]
    public class BonusAreaData : ActivityBase
	{
		public BonusAreaData()
		{
			
		}
		
		/// <summary>
		/// Base fields are copied through ActivityBase, then the four fields here; a field added to
		/// this class must also be copied here, or copies lose it.
		/// </summary>
		public BonusAreaData(BonusAreaData data)
		 : base(data)
		{
			m_iBonusAreaID = data.m_iBonusAreaID;    	
			m_iBonusType = data.m_iBonusType;       
			m_iBonusNameID = data.m_iBonusNameID;
			m_iBonusValue = data.m_iBonusValue;
		}		
		[JsonName("a")]    
		[DefaultValue(0)]
		public int m_iBonusAreaID;
		
		[JsonName("b")]
		[DefaultValue(0)]
		public byte m_iBonusType;

 		[JsonName("c")]
		[DefaultValue(0)]
		public int m_iBonusNameID;

 		[JsonName("d")]
		[DefaultValue(0)]
		public int m_iBonusValue;
		
	}
}
