/*
 * Purchase result with added-service data under "a" and a product sequence number under "b";
 * BiliUOChargeVerifyRes and UpdateDiamondRes inherit both.
 */
using System;
using JsonFx.Json;
using System.ComponentModel;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Consume
{
    public class ConsumeFromReceiptRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public AddedServiceData servicesData; //能够对优惠服务的购买情况进行更新

        [JsonName("b"), DefaultValue(0)]
        public Int64 productSeq; //已经消費成功的商品序列號码
    }
}
