/*
 * NotifyGalleryInfo is an Int32 NotifyInfo whose only kind is Stack; MutipleNotifyInfo groups
 * NotifyInfo objects in a dictionary keyed by a 64-bit identify's decimal string.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using JsonFx.Json;

namespace DivinaMProtocol.Common
{
    #region NotifyInfo
    [Serializable]
    public class NotifyGalleryInfo : NotifyInfo<Int32>
    {
        public enum NotifyType : Int16
        {
            /// <summary>
            /// 图鉴碎片堆叠
            /// </summary>
            Stack = 0
        };
    }
    #endregion

    #region MutipleNotifyInfo
    [Serializable]
    public class MutipleNotifyInfo<T, U> : IDisposable where T : NotifyInfo<U>
    {
        [DefaultValue(null), JsonName("_b")]
        public Dictionary<string, T> dicMultipleNotifyInfo;

        /// <summary>
        /// The dictionary is created on first use; Add(7, t, 1) then Add(7, t2, 2) sends both
        /// values to the same T instance stored under key "7".
        /// </summary>
        public void Add(Int64 identify, object type, U value)
        {
            if (null == dicMultipleNotifyInfo)
                dicMultipleNotifyInfo = new Dictionary<string, T>();

            T notifyInfo = null;
            if (dicMultipleNotifyInfo.ContainsKey(identify.ToString()))
            {
                notifyInfo = dicMultipleNotifyInfo[identify.ToString()];
                notifyInfo.Add(type, value);
                return;
            }

            // T must have a public parameterless constructor, otherwise CreateInstance throws.
            notifyInfo = Activator.CreateInstance(typeof(T)) as T;

            notifyInfo.Add(type, value);
            dicMultipleNotifyInfo.Add(identify.ToString(), notifyInfo);
        }

        /// <summary>
        /// Clears the entries but keeps the dictionary allocated, so a later Add reuses it.
        /// </summary>
        public void Dispose()
        {
            if (null != dicMultipleNotifyInfo)
                dicMultipleNotifyInfo.Clear();
        }
    }
    #endregion
}
