/*
 * Describes one fragment drop: scene and source mob ints and a short amount, under keys a to c.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	[System.Serializable]
	public class DropGalleryFragment
	{
		[JsonName("a")]
		[DefaultValue(0)]
		public int Scene;
		
		[JsonName("b")]
		[DefaultValue(0)]
		public int SourceMob;
		
		[JsonName("c")]
		[DefaultValue(0)]
		public short Amount;		
	}
}
