// Stand-in for the Unity engine (not rebuilt): what Unity's serialisation gives scripts, i.e. default instances for
// serialised fields of new components, and Instantiate's deep copy of serialised fields with references into the
// cloned hierarchy remapped. Written from how the game's scripts rely on it.
using System;
#pragma warning disable SYSLIB0050
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> _fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> _serializable = new Dictionary<Type, bool>();

        static bool IsCoreBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);
        }

        /// <summary>The fields Unity serialises: public or [SerializeField], not [NonSerialized], static, readonly or const.</summary>
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (_fields.TryGetValue(type, out result))
            {
                return result;
            }
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !IsCoreBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
                    {
                        continue;
                    }
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), true))
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            _fields[type] = result;
            return result;
        }

        /// <summary>A [Serializable] class that Unity would serialise inline (not an engine object, not from System).</summary>
        internal static bool IsSerializableClass(Type t)
        {
            bool r;
            if (_serializable.TryGetValue(t, out r))
            {
                return r;
            }
            r = t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !t.IsArray && t != typeof(string)
                && (t.Namespace == null || (t.Namespace != "System" && !t.Namespace.StartsWith("System.")))
                && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
            _serializable[t] = r;
            return r;
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static object NewDefault(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (depth < MaxDepth && IsSerializableClass(t))
            {
                var o = Activator.CreateInstance(t, true);
                Fill(o, depth + 1);
                return o;
            }
            return null;
        }

        /// <summary>Gives null serialised fields of a new component / scriptable object the value Unity's deserialisation would.</summary>
        internal static void FillDefaults(object obj)
        {
            Fill(obj, 0);
        }

        static void Fill(object obj, int depth)
        {
            foreach (var f in Fields(obj.GetType()))
            {
                if (f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType) || f.GetValue(obj) != null)
                {
                    continue;
                }
                try
                {
                    var v = NewDefault(f.FieldType, depth);
                    if (v != null)
                    {
                        f.SetValue(obj, v);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        /// <summary>Copies the serialised fields of src into dst (same type), deep, remapping engine objects through map.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(src.GetType()))
            {
                bool ok;
                var v = CopyValue(f.GetValue(src), f.FieldType, map, depth, out ok);
                if (ok)
                {
                    f.SetValue(dst, v);
                }
            }
        }

        static object CopyValue(object v, Type declared, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null)
            {
                if (typeof(Object).IsAssignableFrom(declared))
                {
                    return null;
                }
                var d = declared.IsValueType ? null : NewDefault(declared, depth);
                ok = d != null;
                return d;
            }
            if (v is Object)
            {
                Object mapped;
                if (map != null && map.TryGetValue((Object)v, out mapped))
                {
                    return mapped;
                }
                return v;
            }
            var t = v.GetType();
            // Every value type is returned as it is. A struct without [Serializable] is therefore
            // copied here, where Unity's Instantiate would leave the clone's own field value. A
            // struct's List or class fields also stay shared with the original, where Unity's
            // serialisation would copy them deeply.
            if (t.IsValueType || v is string)
            {
                return v;
            }
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var src = (Array)v;
                var et = t.GetElementType();
                var arr = Array.CreateInstance(et, src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    bool eok;
                    var e = CopyValue(src.GetValue(i), et, map, depth, out eok);
                    arr.SetValue(eok ? e : src.GetValue(i), i);
                }
                return arr;
            }
            if (IsList(t))
            {
                var src = (IList)v;
                var et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in src)
                {
                    bool eok;
                    var e = CopyValue(item, et, map, depth, out eok);
                    list.Add(eok ? e : item);
                }
                return list;
            }
            if (depth < 10 && IsSerializableClass(t))
            {
                // The copy is built from the value's runtime type. Unity, without
                // SerializeReference, rebuilds a field from its declared type, so a subclass
                // instance held in a base-typed field stays a subclass here but not in Unity.
                var copy = Activator.CreateInstance(t, true);
                CopyFields(v, copy, map, depth + 1);
                var ev = v as UnityEventBase;
                if (ev != null)
                {
                    ((UnityEventBase)copy).CopyPersistentFrom(ev, map);
                }
                return copy;
            }
            ok = false;
            return null;
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original)
        {
            if ((object)original == null || original._destroyed)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                return CloneAsset(original);
            }
            var scene = Engine.SceneForNewObject();
            var map = new Dictionary<Object, Object>();
            var clone = Shell(srcGo, null, scene, map);
            clone._name = srcGo._name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                {
                    Serializer.CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            clone._transform.position = srcGo._transform.position;
            clone._transform.rotation = srcGo._transform.rotation;
            if (clone.activeInHierarchy && Engine.IsLive(clone))
            {
                Engine.Refresh(clone);
            }
            return map[original];
        }

        static GameObject Shell(GameObject src, Transform parent, SceneData scene, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src._name, scene, src._transform is RectTransform);
            go._activeSelf = src._activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            go._transform.CopyFrom(src._transform);
            if (parent != null)
            {
                go._transform._parent = parent;
                parent._children.Add(go._transform);
            }
            map[src] = go;
            map[src._transform] = go._transform;
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed)
                {
                    continue;
                }
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc._gameObject = go;
                go._components.Add(nc);
                map[c] = nc;
                var b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)nc)._enabled = b._enabled;
                }
                var mb = nc as MonoBehaviour;
                if (mb != null)
                {
                    Engine.Behaviours.Add(mb);
                }
            }
            foreach (var ch in src._transform._children)
            {
                Shell(ch._gameObject, go._transform, scene, map);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            var so = original as ScriptableObject;
            if (so != null)
            {
                // The copy gets no Awake or OnEnable call here, unlike Unity, where an
                // instantiated ScriptableObject receives both.
                var copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                Serializer.CopyFields(original, copy, null, 0);
                copy._name = original._name + "(Clone)";
                Engine.ScriptableObjects.Add(copy);
                return copy;
            }
            // MemberwiseClone is shallow, so the clone's reference fields point at the original's
            // objects. Unity's Instantiate gives an independent copy of the asset's data.
            var mc = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            var c = (Object)mc.Invoke(original, null);
            c._name = original._name + "(Clone)";
            return c;
        }
    }
}
