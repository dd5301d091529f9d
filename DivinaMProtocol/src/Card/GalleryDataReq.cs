/*
 * Gallery data request carrying one update time under "a"; GetDBflag keeps the GameServerReq
 * behavior.
 */
using System;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Card
{
    public class GalleryDataReq : GameServerReq
    {
        [DefaultValue(0), JsonName("a")]
        public Int32 m_nUpdateTime;
    }
}
