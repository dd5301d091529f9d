/*
 * Describes one dropped card: scene and source mob ints, a short level and a byte rarity, under
 * keys a to d.
 */
using System.ComponentModel;
using JsonFx.Json;
namespace DivinaMProtocol.Common
{
	[System.Serializable]
	public class DropCardInfo
	{		
		[JsonName("a")]
		[DefaultValue(0)]
		public int Scene;
		
		[JsonName("b")]
		[DefaultValue(0)]
		public int SourceMob;
		
		[JsonName("c")]
		[DefaultValue(0)]
		public short Level;
		
		[JsonName("d")]
		[DefaultValue(0)]
		public byte Rare;
	}
}
