/*
 * One gacha outcome plus optional bonus kind, ID and count; without JsonName attributes, the field
 * names serve as keys.
 */
using System;

namespace DivinaMProtocol.Common
{
    public class GachaResult
    {
        public GachaType type;      // 卡・ピース等
        public Int32 id;            // 种类
        public GachaBonusType bonusType;    // 备有:附带物的类型，值为CARD
        public Int32 bonusID;               // 备有:附带物的种类
        public Int32 bonusNum;              // 备有:附带物的数
    }
}
