/*
 * Assist constants; MinimumLv can be changed at runtime, unlike the two readonly intervals.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
	public static class AssistCommonData
	{
		public static int MinimumLv = 40;
		public static readonly int ListRequestTimeInterval = 180;
		public static readonly int ShuffleHelpListTimeInterval = 180;
	}
}
