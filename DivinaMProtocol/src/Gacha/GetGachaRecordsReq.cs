/*
 * The group field starts at -1, not 0, and its own name is its key.
 */
using System;

namespace DivinaMProtocol.Gacha
{
    public class GetGachaRecordsReq : GameServerReq
    {
        public Int32 group = -1;
    }
}
