// Stand-in for UnityEngine.Object: names, Instantiate that clones a whole object tree, Destroy and Unity's == null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        static int nextId;
        readonly int instanceId = ++nextId;
        internal bool destroyed;
        string objectName = "";

        public HideFlags hideFlags;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public int GetInstanceID() { return instanceId; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object other)
        {
            if (other == null) return IsNull(this);
            return other is Object o && this == o;
        }

        public override int GetHashCode() { return instanceId; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        #region Instantiate
        public static Object Instantiate(Object original) { return Clone(original, null, false, null, null); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, null, null); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent, false, null, null); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Clone(original, parent, worldPositionStays, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Clone(original, null, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Clone(original, parent, true, position, rotation); }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceRoot = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceRoot == null)
            {
                var copy = (Object)CreateInstanceOf(original.GetType());
                var assetMap = new Dictionary<object, object> { { original, copy } };
                CopyFields(original, copy, assetMap, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            GameObject root = CloneTree(sourceRoot, map);
            root.name = sourceRoot.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, pair.Value, map, 0);
            Transform t = root.transform;
            if (parent != null)
            {
                if (position.HasValue)
                {
                    t.SetParentSilently(parent);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (worldStays)
                {
                    Vector3 p = sourceRoot.transform.position; Quaternion r = sourceRoot.transform.rotation;
                    t.SetParentSilently(parent);
                    t.position = p; t.rotation = r;
                }
                else t.SetParentSilently(parent);
            }
            else
            {
                if (position.HasValue) { t.localPosition = position.Value; t.localRotation = rotation.Value; }
                else { t.localPosition = sourceRoot.transform.position; t.localRotation = sourceRoot.transform.rotation; }
            }
            if (root.activeInHierarchy) Host.Activate(root);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true);
            if (src.transform is RectTransform srcRect) { var rect = RectTransform.Replace(go); rect.sizeDelta = srcRect.sizeDelta; rect.pivot = srcRect.pivot; }
            go.activeSelfField = src.activeSelfField;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var clone = (Component)CreateInstanceOf(c.GetType());
                if (c is Behaviour b) ((Behaviour)clone).enabledField = b.enabledField;
                go.AttachSilently(clone);
                map[c] = clone;
            }
            foreach (Transform child in src.transform.children.ToList())
            {
                var childClone = CloneTree(child.gameObject, map);
                childClone.transform.SetParentSilently(go.transform);
            }
            return go;
        }

        internal static object CreateInstanceOf(Type type)
        {
            if (type.IsSubclassOf(typeof(ScriptableObject))) return ScriptableObject.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
        }

        static readonly Assembly engineAssembly = typeof(Object).Assembly;

        /// <summary>Copies what Unity would serialize: public or [SerializeField] fields; the stand-in's own engine components keep all their state.</summary>
        static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                 && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                bool engineType = t.Assembly == engineAssembly && (t.Namespace ?? "").StartsWith("UnityEngine");
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!engineType && !f.IsPublic && !Attribute.IsDefined(f, typeof(SerializeField))) continue;
                    object value = f.GetValue(src);
                    // Any struct, any list or dictionary and any [Serializable] class passes here,
                    // so a Dictionary field or a custom struct without [Serializable] is copied
                    // into the clone. Unity's serializer copies neither, and leaves such a field
                    // as the clone's constructor and initializers set it.
                    if (!engineType && !IsSerializableValue(f.FieldType, value)) continue;
                    f.SetValue(dst, CloneValue(value, map, depth + 1));
                }
            }
        }

        static bool IsSerializableValue(Type declared, object value)
        {
            if (typeof(Delegate).IsAssignableFrom(declared)) return false;
            if (value == null) return true;
            Type t = value.GetType();
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType || value is Object || value is IList
                   || value is IDictionary || t.IsSerializable || Attribute.IsDefined(t, typeof(SerializableAttribute));
        }

        internal static object CloneValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null stays null in the clone, unlike Unity, whose serializer gives a null field of
            // a [Serializable] class type a fresh instance.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || depth > 10) return value;
            if (value is Delegate d)
            {
                var parts = d.GetInvocationList().Select(p => p.Target != null && map.TryGetValue(p.Target, out var target)
                    ? Delegate.CreateDelegate(d.GetType(), target, p.Method) : p).ToArray();
                return Delegate.Combine(parts);
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (value is IList list && t.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (var item in list) copy.Add(CloneValue(item, map, depth + 1));
                return copy;
            }
            if (value is IDictionary dict && t.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) copy[CloneValue(e.Key, map, depth + 1)] = CloneValue(e.Value, map, depth + 1);
                return copy;
            }
            if (t.IsValueType && !t.IsSerializable) return value;
            // A reference to an object whose class isn't [Serializable] is shared with the
            // original, where Unity leaves such a field at the clone's own initial value.
            if (!t.IsSerializable && !t.IsValueType) return value;
            // The copy takes the value's runtime type, so a derived object in a field of a base
            // type stays derived. Without [SerializeReference], Unity rebuilds it as the field's
            // declared type.
            object result = t.IsValueType ? value : CreateInstanceOf(t);
            if (t.IsValueType) { CopyAllFields(value, ref result, map, depth); return result; }
            CopyAllFields(value, ref result, map, depth);
            return result;
        }

        static void CopyAllFields(object src, ref object dst, Dictionary<object, object> map, int depth)
        {
            // Every field of a copied struct or [Serializable] object is copied, private and
            // readonly ones included. Unity applies the same public-or-[SerializeField] rule to
            // nested fields as to the component's own.
            for (Type t = src.GetType(); t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                        f.SetValue(dst, CloneValue(f.GetValue(src), map, depth + 1));
        }
        #endregion

        #region Destroy and find
        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Host.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Host.DestroyNow(obj); }
        /// <summary>
        /// The flag is ignored, so this acts as DestroyImmediate(obj), while Unity refuses to
        /// destroy an asset unless it is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { DestroyImmediate(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (var go in Host.objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
        #endregion
    }
}
