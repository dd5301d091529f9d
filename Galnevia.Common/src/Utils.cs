/*
 * Reflection and convenience helpers shared across the library: subtype tests, lazy enumeration of
 * loaded types through a Filter predicate, attribute lookup, and wrappers for pairs and
 * DictionaryAdaptor. DefaultSerializer relies on IsSubClassOf and All to find and check the types
 * it registers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Galnevia.Common
{
    /// <summary>
    /// Predicate that All uses to choose which types to yield.
    /// </summary>
    public delegate bool Filter<T>(T source);

    /// <summary>
    /// 工具集
    /// </summary>
    public static partial class Utils
    {
        #region 型別判斷

        /// <summary>
        /// 判斷類別是否為指定父類別的衍生類別或實作指定介面
        /// </summary>
        /// <typeparam name="T">父類別或介面</typeparam>
        /// <param name="type"></param>
        /// <returns></returns>
        public static bool IsSubClassOf<T>(Type type)
        {
            Type theAncestor = typeof(T);

            // Interfaces need their own path because Type.IsSubclassOf does not consider interface
            // implementation. In the class branch, type equal to T returns false.
            if(theAncestor.IsInterface)
            {
                Type[] interfaces = type.GetInterfaces();
                foreach (Type interfaceType in interfaces)
                {
                    // Exact match only: a generic interface definition does not equal its
                    // constructed forms.
                    if (interfaceType == theAncestor)
                        return true;
                }

                return false;
            }
            else
                return type.IsSubclassOf(theAncestor);
        }

        public static bool IsSubClassOf<T>(object obj)
        {
            if (obj == null)
                return false;

            return IsSubClassOf<T>(obj.GetType());
        }

        #endregion

        #region 類別列舉

        /// <summary>
        /// 取得在目前 Domain 中所有可用的類別
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static IEnumerable<Type> All(Filter<Type> filter)
        {
            // Iterator: nothing runs until enumeration, the assemblies are fetched at that point,
            // and filter runs lazily per type. A GetTypes failure reaches the caller during
            // enumeration.
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (Assembly assembly in assemblies)
            {
                Type[] types = assembly.GetTypes();

                foreach (Type type in types)
                {
                    if (filter(type))
                        yield return type;
                }
            }
        }

        /// <summary>
        /// 取得在指定 Assembly 中所有可用的類別
        /// </summary>
        /// <param name="assembly"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static IEnumerable<Type> All(Assembly assembly, Filter<Type> filter)
        {
            Type[] types = assembly.GetTypes();

            foreach (Type type in types)
            {
                if (filter(type))
                    yield return type;
            }
        }

        #endregion

        /// <summary>
        /// 取得类型为指定特性的自訂義特性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="provider"></param>
        /// <param name="bInherite"></param>
        /// <returns></returns>
        public static T GetCustomAttribute<T>(ICustomAttributeProvider provider, bool bInherite) where T : Attribute
        {
            // Returns the first attribute assignable to T, subclasses of T included, or null if
            // there is none.
            object[] attributes = provider.GetCustomAttributes(bInherite);

            foreach (object attrib in attributes)
            {
                if (attrib is T)
                    return attrib as T;
            }

            return null;
        }

        /// <summary>
        /// The Make Pair
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static KeyValuePair<TKey, TValue> MakePair<TKey, TValue>(TKey key, TValue value)
        {
            return new KeyValuePair<TKey, TValue>(key, value);
        }

        #region 指標封裝

        /// <summary>
        /// The Make Adaptor
        /// </summary>
        /// <typeparam name="TKey"></typeparam>
        /// <typeparam name="TValue"></typeparam>
        /// <param name="data"></param>
        /// <returns></returns>
        public static DictionaryAdaptor<TKey, TValue> MakeAdaptor<TKey, TValue>(Dictionary<TKey, TValue> data)
            where TValue : class
        {
            // Wraps the given dictionary itself, so entries the adaptor creates appear in it.
            return new DictionaryAdaptor<TKey, TValue>(data);
        }

        #endregion
    }
}
