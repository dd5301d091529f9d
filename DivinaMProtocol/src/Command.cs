using System;
using System.ComponentModel;
using DivinaMProtocol.Achievement;
using DivinaMProtocol.Common;
using JsonFx.Json;

namespace DivinaMProtocol
{
	/// <summary>
	/// Every message the client and the servers exchange; the serializer registers the concrete
	/// classes under this type.
	/// </summary>
	public interface ICommand
	{
	}

	/// <summary>
	/// Root of every request.
	/// </summary>
	public abstract class Request : ICommand
	{
	}

	/// <summary>
	/// Root of every reply. Base classes keep "_"-prefixed keys so they never clash with the
	/// letter keys of the subclasses.
	/// </summary>
	public class Response : ICommand
	{
		[DefaultValue(Response_Result.Default)]
		[JsonName("_a")]
		public Response_Result iResultValue;
	}

	/// <summary>
	/// Root of every request to the game server.
	/// </summary>
	public abstract class GameServerReq : Request
	{
		/// <summary>
		/// The PLAYER_DB_COLUMN bits of the player record the server must load for this request.
		/// </summary>
		public virtual long GetDBflag()
		{
			return 0;
		}
	}

	/// <summary>
	/// Root of every reply from the game server; carries the change notices every module applies.
	/// </summary>
	public abstract class GameServerRes : Response
	{
		[DefaultValue(null), JsonName("_c")]
		public MutipleNotifyInfo<NotifyCardInfo, long> CardNotifyInfo;

		[DefaultValue(null), JsonName("_d")]
		public MutipleNotifyInfo<NotifyItemInfo, long> ItemNotifyInfo;

		[DefaultValue(null), JsonName("_e")]
		public MutipleNotifyInfo<NotifyAchievementInfo, int> AchievementNotifyInfo;

		[DefaultValue(null), JsonName("_f")]
		public MutipleNotifyInfo<NotifyAchievementCounter, int> AchievementCounterNotifyInfo;

		[DefaultValue(null), JsonName("_g")]
		public NotifyBranchInfo BranchNotifyInfo;

		[DefaultValue(null), JsonName("_h")]
		public NotifyPlayInfo PlayerNotifyInfo;

		[DefaultValue(null), JsonName("_i")]
		public NotifyPlayPVPInfo PVPNotifyInfo;

		[DefaultValue(null), JsonName("_j")]
		public NotifyPlayGVGInfo GVGNotifyInfo;
	}
}
