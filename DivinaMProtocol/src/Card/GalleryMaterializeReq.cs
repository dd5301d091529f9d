/*
 * Request to materialize one gallery entry, named by a 32-bit gallery ID under key "a"; GetDBflag
 * returns a fixed constant.
 */
using System;
using System.ComponentModel;
using Galnevia.Common;
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
    public class GalleryMaterializeReq : GameServerReq
    {
        [JsonName("a"), DefaultValue(0)]
        public Int32 m_iGalleryID;

        public override Int64 GetDBflag()
        {
            Int64 DbFlag = 128L;
            return DbFlag;
        }
    }
}
