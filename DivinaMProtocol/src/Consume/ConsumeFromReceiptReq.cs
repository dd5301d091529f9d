/*
 * Receipt request derived from eGameServerReq, not GameServerReq, sending store type, receipt,
 * signature, price and currency as keys "a" to "e"; price is a string here.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Consume
{
    public class ConsumeFromReceiptReq : eGameServerReq
    {
        [JsonName("a"), DefaultValue(0)]
        public StoreType type; //平台类型，取值为StoreType

        //注意，由于thrift不支持byteArray类型(更严格的说法是Json无法表达此种类型).
        //单单在客户端即可进行base64编码
        [JsonName("b")]
        public string Receipt;

        [JsonName("c")]
        public string Signture;

        [JsonName("d")]
        public string price;

        [JsonName("e")]
        public string currency;

        /// <summary>
        /// Implicit numbering gives TEST 0, APP_STORE 1 and ANDROID 2, so the type field defaults
        /// to TEST.
        /// </summary>
        public enum StoreType : Int16
        {
            TEST = 0,
            APP_STORE,
            ANDROID
        };

        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 289721313919080L;
            return DbFlag;
        }
    }
}
