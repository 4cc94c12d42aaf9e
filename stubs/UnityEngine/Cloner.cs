// Stand-in for UnityEngine's Instantiate: copies the serialized fields of an object graph as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3, Quaternion)? placement)
        {
            if (original is ScriptableObject so)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, new Dictionary<Object, Object>());
                copy.name = so.name + "(Clone)";
                return copy;
            }
            GameObject source = original is Component comp ? comp.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = StandIn.Scene.building;
            StandIn.Scene.building = true;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                    CopyFields(pair.Key, pair.Value, map);
                Vector3 pos = source.transform.localPosition;
                Quaternion rot = source.transform.localRotation;
                if (placement.HasValue) { pos = placement.Value.Item1; rot = placement.Value.Item2; }
                clone.transform.SetParent(parent, false);
                if (placement.HasValue || worldSpace && parent != null)
                {
                    clone.transform.position = placement.HasValue ? pos : source.transform.position;
                    clone.transform.rotation = placement.HasValue ? rot : source.transform.rotation;
                }
            }
            finally
            {
                StandIn.Scene.building = wasBuilding;
            }
            if (!clone.isAsset && !wasBuilding && clone.activeInHierarchy) Lifecycle.HierarchyActiveChanged(clone, true);
            return original is Component ? map[original] : clone;
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var types = source.components.Select(c => c.GetType()).Where(t => t == typeof(RectTransform)).ToArray();
            var go = new GameObject(source.name, types) { tag = source.tag, layer = source.layer };
            if (!source.activeSelf) go.SetActive(false);
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
                ((GameObject)CloneTree(child.gameObject, map)).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Fields the engine serializes: public or [SerializeField], not static, readonly or [NonSerialized].</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => (x.IsPublic || x.IsDefined(typeof(SerializeField), true)) && !x.IsInitOnly && !x.IsDefined(typeof(NonSerializedAttribute), false)
                                    && Serializable(x.FieldType)));
                return fieldCache[type] = list.ToArray();
            }
        }

        internal static bool Serializable(Type t)
        {
            // Unity does not serialize a container of containers such as int[][] or List<int[]>,
            // but here the element check recurses, so such fields count as serialized.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;
            return !t.IsAbstract && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
                f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map));
        }

        static object Copy(object value, Type type, Dictionary<Object, Object> map)
        {
            // In a Unity clone, a null array, list or [Serializable] class field becomes an empty
            // or default instance, but here a null stays null.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType && type.Namespace == "UnityEngine") return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Copy(array.GetValue(i), type.GetElementType(), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                var element = type.GetGenericArguments()[0];
                foreach (var item in list) copy.Add(Copy(item, element, map));
                return copy;
            }
            if (value is Events.UnityEvent e) return e.Remapped(t => t is Object u && map.TryGetValue(u, out var m) ? m : t);
            var obj = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, obj, map);
            return obj;
        }
    }
}
