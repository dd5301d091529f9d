/*
 * Three Response subclasses whose constructors only preset iResultValue to a fixed Response_Result
 * code. A new instance therefore reports that result with nothing else to set.
 */
namespace DivinaMProtocol
{
	/// <summary>
	/// 提供來自SERVER的暫時不處理的回應。
	/// </summary>
	public class RetryResponse : Response
	{
		public RetryResponse()
		{
			iResultValue = Response_Result.err_DBConnection;
		}
	}

	/// <summary>
	/// 定義超出預期的回應訊息。
	/// </summary>
	public class AbortResponse : Response
	{
		public AbortResponse()
		{
			iResultValue = Response_Result.err_DBQuery;
		}
	}




	/// <summary>
	/// 要求重新登入
	/// </summary>
	public class ReloginResponse : Response
	{
		public ReloginResponse()
		{
			iResultValue = Response_Result.err_InvalidToken;
		}
	}
}
