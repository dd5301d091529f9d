/*
 * Sends a device token and its DevicePlatform under keys a and b. The response carries nothing
 * further.
 */
using JsonFx.Json;

using DivinaMProtocol.Common;


namespace DivinaMProtocol.Push
{
	///<summary>
	///要求設定玩家device token
	///</summary>
	public class RegisterDeviceTokenReq : GameServerReq
	{
		[JsonName("a")]
		public string deviceToken;

		[JsonName("b")]
		public DevicePlatform platform;
	}

	public class RegisterDeviceTokenRes : GameServerRes
	{

	}
}
