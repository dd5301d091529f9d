/*
 * Charge query with a product ID under "i" and an integer price under "p"; no GetDBflag override.
 */
using System;
using Galnevia.Common;
using JsonFx.Json;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Consume
{
    public class ChargeQueryReq : GameServerReq
    {
        [JsonName("i")]
        public string productID;
        [JsonName("p")]
        public Int32 price;
    }
}
