/*
 * Assist activity definition extending ActivityBase with ids for the assist, stage, boss, drop
 * group, gacha and achievement, and max values paired with float curves for HP, attack, defense
 * and points, plus a max level and a point value. It is serialized under keys g to w, with v not
 * used here.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
	[System.Serializable]
	public class AssistActivityData : ActivityBase
	{
		[JsonName("g")]
		[DefaultValue(0)]
		public int m_iAssistID;

 		[JsonName("h")]
		[DefaultValue(0)]
		public int m_iStageID;
 				
		[JsonName("i")]
		[DefaultValue(0)]
		public int m_iBossID;
		
		[JsonName("j")]
		[DefaultValue(0)]
		public int m_iMaxHP;

		[JsonName("k")]
		[DefaultValue(0f)]
		public float m_fHPCurve;

		[JsonName("l")]
		[DefaultValue(0)]
		public int m_iMaxAtk;

		[JsonName("m")]
		[DefaultValue(0f)]
		public float m_fAtkCurve;

		[JsonName("n")]
		[DefaultValue(0)]
		public int m_iMaxDef;

		[JsonName("o")]
		[DefaultValue(0f)]
		public float m_fDefCurve;

		[JsonName("p")]
		[DefaultValue(0)]
		public int m_iMaxPoint;

		[JsonName("q")]
		[DefaultValue(0f)]
		public float m_fPointCurve;

		[JsonName("r")]
		[DefaultValue(0)]
		public int m_iMaxLevel;

		[JsonName("s")]
		[DefaultValue(0)]
		public int m_iDropGroup;

		[JsonName("t")]
		[DefaultValue(0)]
		public int m_iPoint;
		
		[JsonName("u")]
		[DefaultValue(0)]
		public int m_iGacha;

 		[JsonName("w")]
		[DefaultValue(0)]
		public int m_iAchievement;

		/// <summary>
		/// Any instance built through this parameterless constructor, including one a deserializer
		/// creates, starts with the inherited m_iStartType set to 2 until a JSON value replaces it.
		/// </summary>
		public AssistActivityData()
		{
			m_iStartType = 2;
		}
	}
}
