/*
 * Serializable record of one added service: serial, 16-bit kind, start and expiry times as plain
 * ints and a retrieval count, keyed "a" to "e", all defaulting to 0.
 */
using System;
using JsonFx.Json;
using System.ComponentModel;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class AddedServiceData
    {
        [DefaultValue(0), JsonName("a")]
        public int Serial; //服务的流水序列号

        [JsonName("b"), DefaultValue(0)]
        public Int16 ID; //优惠服务商品的类别

        [DefaultValue(0), JsonName("c")]
        public int PurchaseTime; //那种优惠服务的期开始时间    

        [DefaultValue(0), JsonName("d")]
        public int ExpireTime; //那种优惠服务的期失效时间
        
        [DefaultValue(0), JsonName("e")]
        public int Retrieve; //已经领取或使用的優惠服务商品的次数
    }
}
