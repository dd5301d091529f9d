/*
 * Reply holding the new card's 64-bit unique ID, the gallery ID and a 16-bit remaining count,
 * under keys "a" to "c".
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
    public class GalleryMaterializeRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(0L)]
        public Int64 m_iNewCardUniqueID; 

        [JsonName("b"), DefaultValue(0)]
        public Int32 m_iGalleryID;

        [JsonName("c"), DefaultValue(0)]
        public Int16 m_iRemainScrap;   //对应的卡图鉴剩余的碎片数量
    }
}
