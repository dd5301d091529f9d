/*
 * Request with no fields of its own and no GetDBflag override.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Bulletin
{
	public class BulletinListReq : GameServerReq
	{
	}
}
