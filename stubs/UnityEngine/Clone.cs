// Engine stand-in: Object.Instantiate, a deep copy of a GameObject hierarchy with references inside it remapped to the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (source == null)
            {
                object copy = New(original.GetType());
                CopyFields(original, copy, map);
                return (Object)copy;
            }
            GameObject clone = Engine.Batch(() =>
            {
                var pairs = new List<Component>();
                GameObject root = CloneTree(source, null, map, pairs);
                foreach (Component c in pairs) CopyFields(c, map[c], map);
                root.name = source.name + "(Clone)";
                return root;
            });
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> pairs)
        {
            var go = new GameObject(source.name) { layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (Component c in source.components)
            {
                Component copy = c is Transform ? go.transform : (Component)New(c.GetType());
                if (!(c is Transform)) { copy.go = go; go.components.Add(copy); }
                map[c] = copy;
                pairs.Add(c);
            }
            foreach (Transform child in source.transform.children) CloneTree(child.gameObject, go.transform, map, pairs);
            return go;
        }

        static object New(Type type)
        {
            return type.GetConstructor(Fields, Type.EmptyTypes) != null ? Activator.CreateInstance(type, true) : RuntimeHelpers.GetUninitializedObject(type);
        }

        // The scripts' serialized fields are copied (public ones and [SerializeField] ones, not [NonSerialized]), as the
        // engine does; the stand-ins' own components keep all their state. Delegates are never copied; the copy keeps
        // its own value where a field is skipped.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                string assembly = t.Assembly.GetName().Name;
                bool standIn = assembly == "UnityEngine" || assembly == "NGUI";
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (!f.IsNotSerialized && (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Copy(f.GetValue(from), map, out object value)) f.SetValue(to, value);
            }
        }

        static bool Copy(object value, Dictionary<object, object> map, out object result)
        {
            result = value;
            if (value == null || value is string || value.GetType().IsValueType) return true;
            if (map.TryGetValue(value, out result)) return true;
            result = value;
            if (value is Object) return true;
            if (value is Delegate) return false;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                // Each object is copied once, and every later reference to it points at that one
                // copy, so two fields sharing one plain serializable instance still share one
                // copy; Unity's serializer stores such classes by value and gives each field its
                // own instance.
                map[value] = result = copy;
                for (int i = 0; i < array.Length; i++) if (Copy(array.GetValue(i), map, out object e)) copy.SetValue(e, i);
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = result = copy;
                foreach (object item in (IList)value) copy.Add(Copy(item, map, out object e) ? e : null);
                return true;
            }
            if (!type.IsSerializable || type.Namespace?.StartsWith("System") == true) return false;
            // The copy takes the value's runtime type, whereas Unity's serializer of this era
            // builds a class field from its declared type, so a derived instance in a base-typed
            // field comes back as the base class there.
            map[value] = result = New(type);
            CopyFields(value, result, map);
            return true;
        }
    }
}
