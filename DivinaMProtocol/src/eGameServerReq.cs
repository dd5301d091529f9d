/*
 * Base for requests such as AssistBattleEndReq and BattleEndReq that adds an encryptedData string,
 * serialized under key _z.
 */
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol
{
	/// <summary>
	/// 需要include JsonEncryptData來對request做加密，用來防止修改客戶端data
	/// </summary>
	public abstract class eGameServerReq : GameServerReq
	{
		[DefaultValue("")]
		[JsonName("_z")]
		public string encryptedData;
	}
}
