// Stand-in for the game engine (Unity): the base engine object (null when destroyed, Destroy, Instantiate, find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        int _id = ++s_nextId;
        string _name = "";
        internal bool _destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value ?? "";
        public int GetInstanceID() => _id;

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o._destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            if (!la || !lb) return la == lb;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;
        public override int GetHashCode() => _id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        // Destroy is deferred to the end of the frame (or t seconds of game time later).
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            World.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj) => World.DestroyNow(obj);
        /// <summary>
        /// The allowDestroyingAssets flag is ignored here, unlike Unity, which refuses to destroy
        /// an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => World.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // A component or child object here marks the root of its hierarchy to survive scene
            // loads, unlike Unity, which warns that DontDestroyOnLoad only works for root objects
            // and leaves the object as it is.
            if (go != null) go.transform.root.gameObject._dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => World.FindAll(type, false).FirstOrDefault();

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone(original, parent, worldPositionStays, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, false, position, rotation);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                Object copy;
                if (original is ScriptableObject)
                {
                    copy = ScriptableObject.CreateInstance(original.GetType());
                    Serialization.CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                }
                else { copy = (Object)original.MemberwiseClone(); copy._id = ++s_nextId; }
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root;
            World.Suspend();
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component sc && !(sc is Transform)) Serialization.CopyFields(sc, pair.Value, map);
                root.name = srcGo.name + "(Clone)";
                Transform st = srcGo.transform, t = root.transform;
                if (pos.HasValue)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = pos.Value; t.rotation = rot.Value;
                }
                else if (parent != null)
                {
                    if (worldStays) { t.position = st.position; t.rotation = st.rotation; }
                    t.SetParent(parent, worldStays);
                }
                else if (st.parent != null) { t.position = st.position; t.rotation = st.rotation; }
            }
            finally { World.Resume(); }
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { _activeSelf = src._activeSelf, tag = src.tag, layer = src.layer };
            map[src] = go;
            Transform st = src.transform;
            if (st is RectTransform) go.AddComponent<RectTransform>();
            var t = go.transform;
            map[st] = t;
            st.CopyLocalTo(t);
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                var nc = go.AddComponentRaw(c.GetType());
                if (c is Behaviour b) ((Behaviour)nc)._enabled = b._enabled;
                map[c] = nc;
            }
            foreach (Transform child in st)
                CloneTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }
    }

    // The engine's serialization rules, used by Instantiate (copy of serialized fields).
    internal static class Serialization
    {
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Assembly s_engine = typeof(Object).Assembly;

        static bool IsEngineBase(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
            || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(object) || t == typeof(ValueType);

        // Serialized fields of t: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable
        // type. Classes of the engine stand-in itself keep all their non-delegate fields unless [NonSerialized].
        internal static FieldInfo[] Fields(Type t)
        {
            lock (s_fields)
            {
                if (s_fields.TryGetValue(t, out var r)) return r;
                var list = new List<FieldInfo>();
                for (var k = t; k != null && !IsEngineBase(k); k = k.BaseType)
                    foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
#pragma warning disable SYSLIB0050 // [NonSerialized] is the engine's own marker here
                        if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
#pragma warning restore SYSLIB0050
                        if (k.Assembly == s_engine || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)) list.Add(f);
                    }
                return s_fields[t] = list.ToArray();
            }
        }

        // The engine never leaves a serialized string, list, array or plain serializable class null.
        internal static void InitNulls(object obj, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.GetValue(obj) != null || typeof(Object).IsAssignableFrom(t)
                    || !IsSerializable(t) || t.IsValueType) continue;
                object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t);
                if (v == null) continue;
                if (!(v is string || v is IList)) InitNulls(v, depth + 1);
                f.SetValue(obj, v);
            }
        }

        static object New(Type t) => t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
            ? Activator.CreateInstance(t, true) : t.IsAbstract ? null : RuntimeHelpers.GetUninitializedObject(t);

        internal static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && !IsList(t.GetElementType()) && IsSerializable(t.GetElementType());
            if (IsList(t)) { var e = t.GetGenericArguments()[0]; return !e.IsArray && !IsList(e) && IsSerializable(e); }
            if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t) || t.IsPointer) return false;
            if (t.Assembly == s_engine) return true;
            if (t.Namespace != null && t.Namespace.StartsWith("System")) return false;   // Dictionary, HashSet, DateTime, ...
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(IDictionary).IsAssignableFrom(t);
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType()))
            {
                var v = CopyValue(f.GetValue(src), f.FieldType, map, depth);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static readonly object Skip = new object();
        static object Elem(object e, Dictionary<Object, Object> map, int depth)
        {
            var r = CopyValue(e, e?.GetType(), map, depth + 1);
            return r == Skip ? e : r;
        }

        static object CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            var t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate || depth > 10) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Elem(a.GetValue(i), map, depth), i);
                return na;
            }
            if (v is IList list && t.IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in list) nl.Add(Elem(e, map, depth));
                return nl;
            }
            if (v is IDictionary d)
            {
                var nd = (IDictionary)New(t);
                foreach (DictionaryEntry e in d) nd[e.Key] = Elem(e.Value, map, depth);
                return nd;
            }
            if (!IsSerializable(t)) return t.IsValueType ? v : Skip;   // not serialized: the copy keeps its own
            object copy = t.IsValueType ? CloneBox(v) : New(t);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }

        static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object CloneBox(object boxed) => s_memberwise.Invoke(boxed, null);
    }
}
