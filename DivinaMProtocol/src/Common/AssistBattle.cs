/*
 * Holds one assist battle: owner id, id, level, remaining HP, expire time and two flags, under
 * keys a to g.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
	[System.Serializable]
	public class AssistBattle
	{
		[JsonName("a")]
		[DefaultValue(0L)]
		public long m_Owner;
		
		[JsonName("b")]
		[DefaultValue(0)]
		public int m_ID;

		[JsonName("c")]
		[DefaultValue(0)]
		public int m_Level;

 		/// <summary>
 		/// The initializer and DefaultValue both use 99999999, so a new instance does not start at
 		/// zero HP.
 		/// </summary>
 		[JsonName("d")]
		[DefaultValue(99999999)]
		public int m_RemainHP = 99999999;

		[JsonName("e")]
		[DefaultValue(0)]
		public int m_ExpireTime;
		
		[JsonName("f")]
		[DefaultValue(false)]
		public bool m_RequiredHelp;

		[JsonName("g")]
		[DefaultValue(false)]
		public bool m_IamOwner;
	}
}
