/*
 * Reply with a GalleryData list under "a", null by default, and an update time under "b"; the
 * request puts its time under "a".
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;
using Galnevia.Common;
using DivinaMProtocol.Common;

namespace DivinaMProtocol.Card
{
    public class GalleryDataRes : GameServerRes
    {
        [JsonName("a"), DefaultValue(null)]
        public List<GalleryData> m_GalleryList;

        [DefaultValue(0), JsonName("b")]
        public Int32 m_nUpdateTime;
    }
}
