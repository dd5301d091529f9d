/*
 * Serializable product entry for the list in GetDiamondGoodsRes; productSeq uses key "z", the
 * other fields "a" to "g", and none has a DefaultValue attribute.
 */
using System;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class DiamondGoodsData
    {
        [JsonName("z")]
        public Int64 productSeq;//商品的全域流水号，被用来用作唯一性的判断.

        [JsonName("a")]
        public string productID;//商品的分类码

        [JsonName("b")]
        public int cunsumeNum;//回數凍結的數量

        [JsonName("c")]
        public int freeNum;//過數凍結的數量

        [JsonName("d")]
        public int price;//价格

        [JsonName("e")]
        public byte productType;//判断该商品是否进行凍結的過數分類方式

        [JsonName("f")]
        public byte addedProductType;//商品也包含继续的服务，可以根据该类型来判断是属于哪个服务    

        [JsonName("g")]
        public byte addedProductLimitOnce;//商品只能购买一次，在第一次之后将会从列表中去除

        /// <summary>
        /// Computed on each read as freeNum + cunsumeNum, so freeNum 3 and cunsumeNum 2 give 5; it
        /// has no setter and no JsonName.
        /// </summary>
        public int currentNum//凍結的數量，用作判断可购买性
        {
            get
            {
                return (freeNum + cunsumeNum);
            }
        }
    }
}
