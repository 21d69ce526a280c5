// Stand-in for the Unity engine's serializer: which fields a script serializes (public ones and
// [SerializeField] ones of serializable types), the defaults a loaded scene gives them (empty
// strings and lists, new instances of [Serializable] classes, blank placeholders for missing
// art), and Instantiate's clone of a hierarchy whose references inside it point at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Serialization
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        static bool IsEngineField(FieldInfo f) { return f.DeclaringType.Assembly == engine; }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
            return t.IsValueType && t.Assembly == engine || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static IEnumerable<FieldInfo> Fields(Type type, Type stopAt)
        {
            for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (IsEngineField(f) ? !typeof(Delegate).IsAssignableFrom(f.FieldType)
                        : (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        yield return f;
                }
        }

        static object New(Type t)
        {
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        /// <summary>What a loaded scene gives a script's unset serialized fields.</summary>
        internal static void Fill(object target, Type type, int depth = 0)
        {
            // Filling stops below eight nested levels here, whereas Unity's serializer allows ten
            // levels of nesting.
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(type, typeof(MonoBehaviour)).Where(f => !IsEngineField(f)))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    // Unset Sprite and AudioClip fields get a blank placeholder instance here,
                    // named after the field by the next step, whereas Unity leaves an unassigned
                    // asset reference null.
                    if (t == typeof(string)) value = "";
                    else if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t.IsGenericType) value = Activator.CreateInstance(t);
                    else if (t == typeof(Sprite) || t == typeof(AudioClip)) value = Activator.CreateInstance(t);
                    else if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t)) value = New(t);
                    if (value is Object asset) asset.name = f.Name;
                    f.SetValue(target, value);
                }
                if (value == null || value is string || value is Object || t.IsValueType) continue;
                if (value is IList list)
                {
                    foreach (object item in list)
                        if (item != null && !(item is string) && !(item is Object) && !item.GetType().IsValueType) Fill(item, item.GetType(), depth + 1);
                }
                else Fill(value, t, depth + 1);
            }
        }

        internal static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object u) return map.TryGetValue(u, out Object m) ? m : u;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            if (!Serializable(value.GetType())) return value;
            object clone = New(value.GetType());
            foreach (FieldInfo f in Fields(value.GetType(), null)) f.SetValue(clone, Map(f.GetValue(value), map));
            return clone;
        }
    }

    internal static class Cloner
    {
        internal static T Instantiate<T>(T original, Transform parent, Vector3? position, Quaternion? rotation) where T : Object
        {
            GameObject source = original is GameObject g ? g : original is Component c ? c.go : null;
            // Anything that is neither a GameObject nor a Component comes back as the original
            // itself here, whereas Unity's Instantiate returns a new copy of any Object, such as a
            // ScriptableObject.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject copy = CloneTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs)
                foreach (FieldInfo f in Serialization.Fields(from.GetType(), typeof(Component)))
                    f.SetValue(to, Serialization.Map(f.GetValue(from), map));
            Transform t = copy.transform;
            if (parent != null)
            {
                t.parentT = parent;
                parent.children.Add(t);
            }
            else PlayerLoop.AddRoot(copy);
            if (position.HasValue) t.position = position.Value;
            if (rotation.HasValue) t.rotation = rotation.Value;
            foreach (var (_, to) in pairs)
                if (to is MonoBehaviour mb) PlayerLoop.Registered(mb);
            foreach (GameObject s in copy.Subtree().ToList())
                if (s.activeInHierarchy) PlayerLoop.ActivationChanged(s, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            GameObject copy = GameObject.CopyOf(source);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.AttachComponent(clone);
                map[c] = clone;
                pairs.Add((c, clone));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.go, map, pairs);
                childCopy.transform.parentT = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }
    }
}
