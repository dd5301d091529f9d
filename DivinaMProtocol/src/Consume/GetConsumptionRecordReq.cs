/*
 * Field-less request; GetDBflag comes from GameServerReq unchanged.
 */
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Consume
{
    public class GetConsumptionRecordReq : GameServerReq
    {
    }

}
