// Stand-in for Unity's Object.Instantiate: copies serialized fields as the engine's serializer would; not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            var map = new Dictionary<Object, Object>();
            var asset = original as ScriptableObject;
            if (asset != null)
            {
                var copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                map.Add(original, copy);
                CopyFields(original, copy, map);
                copy.name = original.name + "(Clone)";
                copy.Load();
                return copy;
            }

            var component = original as Component;
            GameObject root = component != null ? component.gameObject : (GameObject)original;
            GameObject rootCopy = CloneHierarchy(root, null, map);
            rootCopy.name = root.name + "(Clone)";
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            if (rootCopy.activeInHierarchy)
            {
                rootCopy.HierarchyChanged(true);
            }
            return component != null ? map[component] : rootCopy;
        }

        private static GameObject CloneHierarchy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name);
            copy.SetActiveSilently(original.activeSelf);
            copy.layer = original.layer;
            copy.tag = original.tag;
            map.Add(original, copy);
            map.Add(original.transform, copy.transform);
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            foreach (var component in original.components)
            {
                if (!(component is Transform))
                {
                    var componentCopy = (Component)Activator.CreateInstance(component.GetType(), true);
                    copy.Attach(componentCopy);
                    var behaviour = component as Behaviour;
                    if (behaviour != null)
                    {
                        ((Behaviour)componentCopy)._enabled = behaviour._enabled;
                    }
                    map.Add(component, componentCopy);
                }
            }
            foreach (var child in original.transform.children)
            {
                CloneHierarchy(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        internal static bool IsSerialized(FieldInfo field)
        {
            return !field.IsStatic && !field.IsInitOnly && (field.Attributes & FieldAttributes.NotSerialized) == 0
                && (field.IsPublic || field.IsDefined(typeof(SerializeField), true));
        }

        private static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (; type != null && type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (IsSerialized(field))
                    {
                        yield return field;
                    }
                }
            }
        }

        private static void CopyFields(object original, object copy, Dictionary<Object, Object> map)
        {
            foreach (var field in SerializedFields(original.GetType()))
            {
                field.SetValue(copy, CopyValue(field.GetValue(original), map));
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null)
            {
                return null;
            }
            var reference = value as Object;
            if (reference != null)
            {
                Object copy;
                return map.TryGetValue(reference, out copy) ? copy : reference;
            }
            Type type = value.GetType();
            var array = value as Array;
            if (array != null)
            {
                var arrayCopy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return arrayCopy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var listCopy = (IList)Activator.CreateInstance(type);
                foreach (var item in (IList)value)
                {
                    listCopy.Add(CopyValue(item, map));
                }
                return listCopy;
            }
            if ((type.Attributes & TypeAttributes.Serializable) != 0 && !type.IsEnum && type.Assembly != typeof(object).Assembly)
            {
                object copy = type.IsValueType ? value : RuntimeHelpers.GetUninitializedObject(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
