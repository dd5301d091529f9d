using System;
using System.Collections.Generic;

namespace Galnevia.Common
{
    /// <summary>
    /// Dictionary 轉接器
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    /// <typeparam name="TValue"></typeparam>
    public class DictionaryAdaptor<TKey, TValue> where TValue : class
    {
        /// <summary>
        /// When built from an existing dictionary, this field refers to that dictionary, so writes
        /// through the adaptor show up there.
        /// </summary>
        private Dictionary<TKey, TValue> data;

        public DictionaryAdaptor()
        {
            this.data = new Dictionary<TKey, TValue>();
        }

        public DictionaryAdaptor(Dictionary<TKey, TValue> data)
        {
            this.data = data;
        }

        /// <summary>
        /// <para>取得 Dictionary</para>
        /// <para>請於原始碼確認型別是否可用 new TValue() 語法運作</para>
        /// </summary>
        public Dictionary<TKey, TValue> Data
        {
            get { return data; }
        }

        /// <summary>
        /// 存取 Dictionary 進入點
        /// <para>請於原始碼確認型別是否可用 new TValue() 語法運作</para>
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public TValue this[TKey key]
        {
            get
            {
                TValue result;

                if (!this.data.TryGetValue(key, out result))
                {
                    // A read of a missing key has a side effect: it creates a default TValue and
                    // stores it. TValue needs a public parameterless constructor, or this throws.
                    result = Activator.CreateInstance<TValue>();
                    this.data.Add(key, result);
                }

                return result;
            }
            set
            {
                // Adds the key or replaces its value. Assigning null stores null, and later reads
                // return it.
                this.data[key] = value;
            }
        }

    }
}
