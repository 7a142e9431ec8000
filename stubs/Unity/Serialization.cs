// Stand-in of the Unity engine's serialization as Instantiate and AddComponent use it: which fields are serialized,
// the empty values they start with, and the copy of a hierarchy with references remapped. Not the real engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Auto-property backing fields are skipped even when marked [field:
                    // SerializeField], which Unity does serialize.
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name.Contains("k__BackingField")) continue;
                    if (t.Namespace != null && t.Namespace.StartsWith("UnityEngine") && t.Assembly == typeof(Object).Assembly && !f.IsPublic) continue;
                    if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null) yield return f;
                }
            }
        }

        // On AddComponent, serialized lists, arrays, strings and events start empty, not null.
        internal static void FillEmpty(Component c)
        {
            // Only null strings, arrays, lists and events are filled; a serialized field of a
            // [Serializable] class stays null here, whereas Unity gives it a new instance.
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
                else if (typeof(UnityEventBase).IsAssignableFrom(t) && !t.IsAbstract) f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }

    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Only GameObjects and Components can be instantiated here.");

            var map = new Dictionary<Object, Object>();
            bool asset = PlayerLoop.buildingAsset;
            GameObject copy = CopyObjects(source, map, asset);
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
            }
            copy.name = source.name + "(Clone)";

            bool rootActive = copy.activeSelfValue;
            copy.activeSelfValue = false;
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            else if (!asset) PlayerLoop.AddRoot(copy);
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            copy.SetActive(rootActive);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CopyObjects(GameObject source, Dictionary<Object, Object> map, bool asset)
        {
            var copy = new GameObject(source.name, true);
            copy.isAsset = asset;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.activeSelfValue = source.activeSelfValue;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObjectRef = copy;
                if (c is Behaviour b) ((Behaviour)cc).enabledValue = b.enabledValue;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyObjects(child.gameObject, map, asset);
                childCopy.transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Serialization.Fields(source.GetType()))
            {
                object value = f.GetValue(source);
                if (IsCopied(f.FieldType, value)) f.SetValue(target, Map(value, f.FieldType, map));
            }
        }

        static bool IsCopied(Type t, object value)
        {
            if (typeof(IDictionary).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            // Interface-typed fields that hold a UnityEngine.Object are copied here, although
            // Unity's serializer does not serialize plain interface-typed fields.
            if (t.IsInterface) return value is Object;
            return true;
        }

        static object Map(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is UnityEventBase ev)
            {
                var copy = (UnityEventBase)Activator.CreateInstance(t);
                copy.CopyFrom(ev, target => target is Object to && map.TryGetValue(to, out Object m) ? m : target);
                return copy;
            }
            if (value is Array array)
            {
                Type et = t.GetElementType();
                Array copy = Array.CreateInstance(et, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), et, map), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                Type et = t.GetGenericArguments()[0];
                foreach (object item in (IList)value) copy.Add(Map(item, et, map));
                return copy;
            }
            if (t.GetCustomAttribute<SerializableAttribute>() != null && t.GetConstructor(Type.EmptyTypes) != null)
            {
                object copy = Activator.CreateInstance(t);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other reference, such as an instance of a class not marked [Serializable], is
            // shared with the clone here; Unity does not serialize such fields, so its clone does
            // not get the original's object.
            return value;
        }
    }
}
