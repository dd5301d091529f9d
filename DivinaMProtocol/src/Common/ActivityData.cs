/*
 * Activity record that adds an id, a type byte, a stage id and a push flag to ActivityBase,
 * serialized under keys a to d.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	[System.Serializable]
	public class ActivityData : ActivityBase
	{
		public ActivityData()
		{
			
		}
		
		/// <summary>
		/// Base fields are copied through ActivityBase's copy constructor and then these four; a
		/// field added to this class must also be copied here.
		/// </summary>
		public ActivityData(ActivityData data)
		 : base(data)
		{
			m_iActivityID = data.m_iActivityID;
			m_iActivityType = data.m_iActivityType;
			m_iStageID = data.m_iStageID;
			m_bPush = data.m_bPush;
		}
		[JsonName("a")]    
		[DefaultValue(0)]
		public int m_iActivityID;
		
		[JsonName("b")]       
		[DefaultValue(0)]
		public byte m_iActivityType;

		[JsonName("c")]       
		[DefaultValue(0)]
		public int m_iStageID;
		
		[JsonName("d")]
		[DefaultValue(false)]
		public bool m_bPush;//開始時發送Push
	}
}
