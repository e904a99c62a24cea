// Stand-in for UnityEngine.Object: names, the destroyed-is-false test, Instantiate (a copy of the
// whole object tree, as the engine's serializer makes it) and deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static void Destroy(Object obj) => Destroy(obj, 0f);

        public static void Destroy(Object obj, float t)
        {
            if (obj) PlayerLoop.pendingDestroys.Add((obj, Time.time + t));
        }

        /// <summary>
        /// Does nothing here; Unity keeps the object across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        public static Object[] FindObjectsOfType(Type type) =>
            PlayerLoop.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            Dictionary<object, object> copies = Copy(original);
            ((GameObject)copies[Root(original)]).transform.AttachTo(parent);
            return (T)copies[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original, (Transform)null);
            Transform t = Root(copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        static GameObject Root(Object o) => o as GameObject ?? ((Component)o).gameObject;

        /// <summary>
        /// Copies the tree of the original's object; the map leads from each original part to its copy.
        /// </summary>
        static Dictionary<object, object> Copy(Object original)
        {
            var map = new Dictionary<object, object>();
            CopyTree(Root(original), map);
            foreach (var pair in map.ToArray())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    for (Type type = c.GetType(); type != typeof(Component); type = type.BaseType)
                    {
                        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            // Unity's serializer skips public fields marked NonSerialized,
                            // readonly fields and types it cannot serialize such as Dictionary;
                            // this sets them all on the copy, dictionaries as the same instance.
                            if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                                f.SetValue(pair.Value, Remap(f.GetValue(c), map));
                        }
                    }
                }
            }
            return map;
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform)
            {
                CopyTree(child.gameObject, map).transform.AttachTo(copy.transform);
            }
            return copy;
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o && map.TryGetValue(o, out object mapped))
                return mapped;
            if (value is UnityEvent e)
                return e.CopyWith(target => map.TryGetValue(target, out object t) ? t : target);
            if (value is IList list && value.GetType().IsGenericType)
            {
                var newList = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) newList.Add(Remap(item, map));
                return newList;
            }
            // Other values pass by reference: Unity gives the copy fresh arrays and fresh
            // instances of serializable plain classes such as Vector3i, but here both objects
            // share them.
            return value;
        }
    }
}
