/*
 * Serializable NotifyInfo specialized to int values, adding no members of its own.
 */
using System;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    #region NotifyInfo
    [Serializable]
    public class GoodsPrice : NotifyInfo<int>
    {
    }
    #endregion
}
