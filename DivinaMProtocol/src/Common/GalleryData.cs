/*
 * Serializable gallery entry pairing a gallery ID under "a" with a 16-bit fragment count under
 * "b", both defaulting to 0.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    [Serializable]
    public class GalleryData
    {
        [DefaultValue(0), JsonName("a")]
        public int m_iGalleryID; //图鉴ID，也是卡表的ID
        [JsonName("b"), DefaultValue(0)]
        public Int16 m_iFragment; //图鉴碎片的数量，数值为1代表完成了50%进度，数值为2代表100%，可以点击复原按钮了
    }
}
