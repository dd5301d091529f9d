/*
 * Field-less request whose only addition is a fixed GetDBflag constant.
 */
using System;
using Galnevia.Common;

namespace DivinaMProtocol.Consume
{
    public class UpdateAddedServiceReq : GameServerReq
    {
        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 5497558138944L;
            return DbFlag;
        }
    }
}
