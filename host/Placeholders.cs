// Host: fills the serialized slots that a Unity scene or prefab would wire with blank placeholders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Placeholders
{
    // Fills every null serialized slot of c with a blank placeholder; arrays and lists get the
    // length named in sizes ("field" or "Nested.field"), else 0. Placeholder components of the
    // game's own types are filled the same way.
    public static void Fill(Component c, params (string field, int size)[] sizes)
    {
        // A repeated field name keeps its last size.
        var table = new Dictionary<string, int>();
        foreach (var (field, size) in sizes) table[field] = size;
        FillObject(c, c.gameObject, table, "", 0);
    }

    public static T Child<T>(GameObject parent, string name) where T : Component
    {
        // Under a RectTransform parent the child is made as a UI object, so placeholders inside UI
        // prefabs get a RectTransform.
        var go = parent.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // A Transform cannot be added, so the existing one is returned.
        return typeof(T) == typeof(Transform) ? (T)(Component)go.transform : go.AddComponent<T>();
    }

    /// <summary>
    /// A field counts if it is public or marked SerializeField. Static, readonly and constant
    /// fields, and those marked HideInInspector or NonSerialized, do not.
    /// </summary>
    static bool Serialized(FieldInfo f)
    {
        if (f.IsStatic || f.IsInitOnly || f.IsLiteral) return false;
        if (f.IsDefined(typeof(HideInInspector), true) || f.IsDefined(typeof(NonSerializedAttribute), true)) return false;
        return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
    }

    static void FillObject(object target, GameObject owner, Dictionary<string, int> sizes, string prefix, int depth)
    {
        // Caps recursion at depth 4, so types that hold each other stop being filled instead of
        // nesting without end.
        if (depth > 4) return;
        // Walks each base type below MonoBehaviour with DeclaredOnly, so private fields of base
        // classes are filled too.
        for (var t = target.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!Serialized(f)) continue;
                string key = prefix + f.Name;
                object value = f.GetValue(target);
                Type ft = f.FieldType;
                // A null or empty array is replaced with the configured length, or 0, and then
                // each null element is filled. With ("RewardImages", 8) the elements are named
                // RewardImages_0 to RewardImages_7.
                if (ft.IsArray)
                {
                    var arr = value as Array;
                    if (arr == null || arr.Length == 0)
                    {
                        sizes.TryGetValue(key, out int n);
                        arr = Array.CreateInstance(ft.GetElementType(), n);
                        f.SetValue(target, arr);
                    }
                    for (int i = 0; i < arr.Length; i++)
                        if (IsNull(arr.GetValue(i)))
                            arr.SetValue(Make(ft.GetElementType(), owner, f.Name + "_" + i, sizes, f.Name + ".", depth), i);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    // An existing list is kept and topped up to n. One already n long or longer
                    // gets nothing.
                    var list = (IList)value ?? (IList)Activator.CreateInstance(ft);
                    f.SetValue(target, list);
                    sizes.TryGetValue(key, out int n);
                    for (int i = list.Count; i < n; i++)
                        list.Add(Make(ft.GetGenericArguments()[0], owner, f.Name + "_" + i, sizes, f.Name + ".", depth));
                }
                else if (IsNull(value) && (typeof(Object).IsAssignableFrom(ft) || IsSerializableClass(ft)))
                {
                    f.SetValue(target, Make(ft, owner, f.Name, sizes, f.Name + ".", depth));
                }
            }
        }
    }

    /// <summary>
    /// Unity's overloaded equality makes destroyed objects compare equal to null, so they are
    /// refilled too.
    /// </summary>
    static bool IsNull(object value) { return value == null || (value is Object o && o == null); }

    static bool IsSerializableClass(Type t)
    {
        return t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
    }

    static object Make(Type type, GameObject owner, string name, Dictionary<string, int> sizes, string prefix, int depth)
    {
        if (type == typeof(GameObject))
            return Child<Transform>(owner, name).gameObject;
        if (typeof(Component).IsAssignableFrom(type))
        {
            // Abstract components cannot be added, so the slot stays null.
            if (type.IsAbstract) return null;
            // Each placeholder sits in a group of its own, as UI widgets do, so that code reaching
            // for a widget's parent touches only that group.
            GameObject go = type == typeof(Transform) ? Child<Transform>(owner, name).gameObject
                : Child<Transform>(Child<Transform>(owner, name + "Group").gameObject, name).gameObject;
            var c = type == typeof(Transform) ? go.transform : go.AddComponent(type);
            // Only the game's own component types are filled in turn, with an empty prefix, so
            // their fields use bare names in sizes. Unity's built-in components are left as added.
            if (type.Assembly != typeof(Object).Assembly) FillObject(c, go, sizes, "", depth + 1);
            return c;
        }
        if (typeof(ScriptableObject).IsAssignableFrom(type))
            return ScriptableObject.CreateInstance(type);
        if (typeof(Object).IsAssignableFrom(type))
        {
            // Other Unity objects are made through their constructor, non-public included, and
            // named after the slot.
            var asset = (Object)Activator.CreateInstance(type, true);
            asset.name = name;
            return asset;
        }
        if (IsSerializableClass(type))
        {
            // A nested Serializable object keeps the owner, so its component placeholders become
            // children of the owner. Its fields are sized under the "field." prefix.
            object nested = Activator.CreateInstance(type, true);
            FillObject(nested, owner, sizes, prefix, depth + 1);
            return nested;
        }
        // Anything else, such as a string, gets no placeholder.
        return null;
    }
}
