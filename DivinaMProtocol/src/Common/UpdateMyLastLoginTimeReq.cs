/*
 * Carries no fields; GetDBflag returns long.MaxValue, selecting every column bit.
 */
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    public class UpdateMyLastLoginTimeReq : GameServerReq
    {
        public override long GetDBflag()
        {
            return long.MaxValue;
        }
    }
}
