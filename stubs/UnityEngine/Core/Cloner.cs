// Stand-in for the Unity engine's serialization as Instantiate uses it: which fields are serialized (public or
// [SerializeField], of a serializable type), and the deep copy that remaps references into the copied hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Object.Instantiate and the serialized-field rules shared with Resources.
    /// </summary>
    internal static class Cloner
    {
        private const int MaxDepth = 10;
        private static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, bool> s_Plain = new Dictionary<Type, bool>();

        /// <summary>The engine classes whose own fields are bookkeeping, copied by hand.</summary>
        private static readonly HashSet<Type> s_CoreTypes = new HashSet<Type>
        {
            typeof(Object), typeof(GameObject), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour),
            typeof(Transform), typeof(RectTransform), typeof(ScriptableObject)
        };

        #region Serialized fields

        /// <summary>The serialized fields of the type and its bases (private ones of base classes too).</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (!s_Fields.TryGetValue(type, out FieldInfo[] fields))
            {
                List<FieldInfo> list = new List<FieldInfo>();
                for (Type t = type; t != null && !s_CoreTypes.Contains(t); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) &&
                            IsSerializable(f.FieldType))
                        {
                            list.Add(f);
                        }
                    }
                }

                s_Fields[type] = fields = list.ToArray();
            }

            return fields;
        }

        /// <summary>
        /// As Unity's serializer does for a new object: a null serialized string becomes "", a null list or array an
        /// empty one, and a null [Serializable] class a new instance, filled the same way (to a depth of 7).
        /// </summary>
        internal static void FillDefaults(object target, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.GetValue(target) != null || f.FieldType.IsValueType)
                {
                    continue;
                }

                Type t = f.FieldType;
                if (t == typeof(string))
                {
                    f.SetValue(target, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (ElementType(t) != null)
                {
                    f.SetValue(target, Activator.CreateInstance(t));
                }
                else if (depth < 7 && !typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t.IsDefined(typeof(SerializableAttribute), false))
                {
                    object value = Create(t);
                    FillDefaults(value, depth + 1);
                    f.SetValue(target, value);
                }
            }
        }

        /// <summary>Primitives, strings, enums, engine objects, structs, [Serializable] classes, and arrays or lists of them.</summary>
        internal static bool IsSerializable(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }

            Type element = ElementType(t);
            if (element != null)
            {
                return ElementType(element) == null && IsSerializable(element);
            }

            // From this check on, any struct outside the System namespaces counts as serialized,
            // with or without [Serializable]; Unity serializes a custom struct only when it
            // carries [Serializable].
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }

            // Other .NET types (DateTime, Dictionary, object, ...) are not serialized, as in Unity.
            return (t.Namespace == null || !t.Namespace.StartsWith("System")) &&
                (t.IsValueType || (t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)));
        }

        /// <summary>The element type of an array or List, else null.</summary>
        internal static Type ElementType(Type t)
        {
            if (t.IsArray)
            {
                return t.GetElementType();
            }

            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        /// <summary>
        /// A new object of the type: by its parameterless constructor, else the shortest other one given default
        /// arguments, else without a constructor.
        /// </summary>
        internal static object Create(Type type)
        {
            if (type.IsValueType)
            {
                return Activator.CreateInstance(type);
            }

            ConstructorInfo ctor = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(c => !c.GetParameters().Any(p => p.ParameterType == type))
                .OrderBy(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor != null)
            {
                try
                {
                    return ctor.Invoke(ctor.GetParameters().Select(p => p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                }
                catch (TargetInvocationException)
                {
                }
            }

            object made = RuntimeHelpers.GetUninitializedObject(type);
            (made as Object)?.Register();
            return made;
        }

        /// <summary>A type whose values copy as they are: primitives, strings, enums, structs without references.</summary>
        private static bool IsPlain(Type t)
        {
            if (!s_Plain.TryGetValue(t, out bool plain))
            {
                s_Plain[t] = false;
                plain = t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType &&
                    t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).All(f => IsPlain(f.FieldType)));
                s_Plain[t] = plain;
            }

            return plain;
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            if (!(original is GameObject) && !(original is Component))
            {
                // When the asset's type has a constructor taking one argument of its own type,
                // this stub calls it with the original before copying the fields, else it uses
                // Create; Unity's Instantiate does not call such a constructor and fills the copy
                // only through serialization.
                ConstructorInfo copy = original.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { original.GetType() }, null);
                Object asset = copy != null ? (Object)copy.Invoke(new object[] { original }) : (Object)Create(original.GetType());
                map[original] = asset;
                CopyFields(original, asset, map, 0);
                asset.name = original.name + "(Clone)";
                if (asset is ScriptableObject so)
                {
                    Lifecycle.Loaded(so);
                }

                return asset;
            }

            Transform source = original is GameObject g ? g.m_Transform : ((Component)original).transform;
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneTree(source, map, pairs);
            clone.name = source.name + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopyFields(pair.Key, pair.Value, map, 0);
            }

            Transform ct = clone.m_Transform;
            ct.SetParentRaw(parent);
            if (position.HasValue)
            {
                ct.rotation = rotation.Value;
                ct.position = position.Value;
            }
            else if (parent == null || worldPositionStays)
            {
                ct.rotation = source.rotation;
                ct.position = source.position;
                if (parent != null)
                {
                    ct.localScale = Vector3.Scale(source.lossyScale, new Vector3(1f / parent.lossyScale.x, 1f / parent.lossyScale.y, 1f / parent.lossyScale.z));
                }
            }

            if (clone.activeInHierarchy)
            {
                Lifecycle.Activate(Lifecycle.BehavioursIn(Lifecycle.Tree(clone, false)));
            }

            return original is GameObject ? clone : (Object)map[original];
        }

        /// <summary>Copies the objects, transforms and components of the tree; fields are copied afterwards.</summary>
        private static GameObject CloneTree(Transform source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject original = source.m_GameObject;
            GameObject clone = new GameObject(original.name, false);
            clone.m_ActiveSelf = original.m_ActiveSelf;
            clone.layer = original.layer;
            clone.tag = original.tag;
            clone.hideFlags = original.hideFlags;
            if (source is RectTransform sourceRect)
            {
                ((RectTransform)clone.CreateComponent(typeof(RectTransform))).CopyRectFrom(sourceRect);
            }

            Transform ct = clone.m_Transform;
            ct.m_LocalPosition = source.m_LocalPosition;
            ct.m_LocalRotation = source.m_LocalRotation;
            ct.m_LocalScale = source.m_LocalScale;
            map[original] = clone;
            map[source] = ct;
            foreach (Component c in original.m_Components)
            {
                if (c is Transform)
                {
                    continue;
                }

                Component copy = clone.CreateComponent(c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }

                map[c] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(c, copy));
            }

            foreach (Transform child in source.m_Children)
            {
                CloneTree(child, map, pairs).m_Transform.SetParentRaw(ct);
            }

            return clone;
        }

        /// <summary>Copies the serialized fields of from onto to.</summary>
        internal static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth + 1));
            }
        }

        /// <summary>
        /// A serialized value copied: references into the copied hierarchy are remapped, other engine objects
        /// kept, lists, arrays and [Serializable] objects deep-copied.
        /// </summary>
        private static object CopyValue(object value, Dictionary<object, object> map, int depth)
        {
            // A null field is copied as null here, whatever its type; Unity's serializer has no
            // null for a serialized string, list, array or [Serializable] class, so its copy gets
            // an empty string, an empty list or array, or a new instance instead.
            if (value == null || value is string)
            {
                return value;
            }

            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }

            Type t = value.GetType();
            if (IsPlain(t))
            {
                return value;
            }

            if (depth > MaxDepth)
            {
                return t.IsValueType ? value : null;
            }

            Type element = ElementType(t);
            if (element != null && IsPlain(element))
            {
                return t.IsArray ? ((Array)value).Clone() : Activator.CreateInstance(t, value);
            }

            if (t.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map, depth + 1), i);
                }

                return copy;
            }

            if (value is IList list && element != null)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map, depth + 1));
                }

                return copy;
            }

            if (t.IsValueType)
            {
                object box = value;
                CopyFields(value, box, map, depth);
                return box;
            }

            object instance = Create(t);
            CopyFields(value, instance, map, depth);
            return instance;
        }

        #endregion
    }
}
