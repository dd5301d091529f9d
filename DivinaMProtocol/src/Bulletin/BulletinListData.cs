/*
 * Holds one bulletin entry: title, icon URL, time text and content strings, plus a short display
 * order, serialized under keys b to f.
 */
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Bulletin
{
	[System.Serializable]
	public class BulletinListData
	{
		[JsonName("b")]
		[DefaultValue(0)]
		public string m_Title;
   		
		[DefaultValue(0)]
		[JsonName("c")]
		public string m_IconURL; 
		
		[JsonName("d")]
		[DefaultValue(0)]
		public string m_TimeInfo;
		
		[JsonName("e")]
		[DefaultValue(0)]
		public string m_ContentInfo;		
		
		[JsonName("f")]
		[DefaultValue(0)]
		public short m_Order;
		
	}
}
