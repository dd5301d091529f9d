/*
 * Field-less request that only overrides GetDBflag with a fixed constant.
 */
using System;
using Galnevia.Common;

namespace DivinaMProtocol.Consume
{
    public class UpdateDiamondReq : GameServerReq
    {
        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 289721313919072L;
            return DbFlag;
        }
    }
}
