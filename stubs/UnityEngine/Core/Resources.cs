// Stand-in for the Unity engine (UnityEngine.Resources): assets are JSON files <root>/<path>.json, root =
// $LANERACERS_RESOURCES or <AppContext.BaseDirectory>/Resources, loaded once and cached by path.
//   ScriptableObject (or another asset type): { "$type": "Full.Type.Name", "name": "optional", "<field>": value }
//   Prefab: { "$type": "GameObject", "name", "active", "layer", "tag", "position", "rotation" (euler), "scale",
//             "components": [ { "$type": "Full.Type", "<field>": value } ], "children": [ <prefab>... ] }
// Fields are the serialized ones (public or [SerializeField], private ones of base classes too), filled by name
// (a property with a setter also works). A field of an engine object type takes an asset name (looked up in the
// same folder first, then at the root; a missing one gives a blank placeholder of the field's type), or, inside a
// prefab, "#Child/Path" or "#Child/Path:TypeName" ("#" alone is the root). A prefab is an asset: never active in
// the hierarchy, so its scripts wake only in an Instantiate'd copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Loads the assets of the Resources folder.
    /// </summary>
    public static class Resources
    {
        private sealed class Context
        {
            public string Folder;
            public GameObject Prefab;
        }

        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Object> s_Placeholders = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        private static readonly HashSet<string> s_Warned = new HashSet<string>();

        private static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("LANERACERS_RESOURCES");
                return string.IsNullOrEmpty(root) ? Path.Combine(AppContext.BaseDirectory, "Resources") : root;
            }
        }

        private static int s_Depth;
        private static readonly List<ScriptableObject> s_Pending = new List<ScriptableObject>();

        #region Unity API

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        /// <summary>The asset at the path (the same instance each time), or null (warned once) when there is none.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            return AsType(LoadAsset(path, true), systemTypeInstance);
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object
        {
            return new ResourceRequest(Load(path, typeof(T)));
        }

        /// <summary>Loaded assets stay in memory (references to them stay valid, as Unity reloads them).</summary>
        public static void UnloadAsset(Object assetToUnload)
        {
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }

        /// <summary>Every live object of the type, assets and inactive objects included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Object.FindAll(typeof(T), o => true).Cast<T>().ToArray();
        }

        internal static void Reset()
        {
            s_Cache.Clear();
            s_Pending.Clear();
            s_Placeholders.Clear();
            s_Warned.Clear();
        }

        #endregion

        #region Loading

        /// <summary>
        /// Loads the asset and what it refers to; OnEnable of the ScriptableObjects made runs once the outermost load
        /// is complete (those it refers to first), as Unity runs it after the whole load.
        /// </summary>
        private static Object LoadAsset(string path, bool warn)
        {
            s_Depth++;
            try
            {
                return LoadAssetNow(path, warn);
            }
            finally
            {
                if (--s_Depth == 0)
                {
                    while (s_Pending.Count > 0)
                    {
                        ScriptableObject so = s_Pending[s_Pending.Count - 1];
                        s_Pending.RemoveAt(s_Pending.Count - 1);
                        Lifecycle.Loaded(so);
                    }
                }
            }
        }

        private static void Loaded(ScriptableObject so)
        {
            if (s_Depth > 0)
            {
                s_Pending.Add(so);
            }
            else
            {
                Lifecycle.Loaded(so);
            }
        }

        private static Object LoadAssetNow(string path, bool warn)
        {
            if (s_Cache.TryGetValue(path, out Object cached) && cached != null)
            {
                return cached;
            }

            string file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file))
            {
                if (warn && s_Warned.Add(path))
                {
                    Debug.LogWarning("Resources.Load: there is no asset '" + path + "' (" + file + ")");
                }

                return null;
            }

            JObject json;
            try
            {
                // Date-like text stays text: fields read it as their own type (string, DateTimeUnity).
                using (JsonTextReader reader = new JsonTextReader(new StringReader(File.ReadAllText(file))) { DateParseHandling = DateParseHandling.None })
                {
                    json = JObject.Load(reader);
                }
            }
            catch (JsonException e)
            {
                Debug.LogError("Resources.Load: '" + file + "' is not valid JSON: " + e.Message);
                return null;
            }

            int slash = path.LastIndexOf('/');
            return Build(json, path, slash < 0 ? "" : path.Substring(0, slash), path.Substring(slash + 1));
        }

        /// <summary>Makes the asset a JSON object describes; cached under the key (when given) before its fields fill.</summary>
        private static Object Build(JObject json, string key, string folder, string defaultName)
        {
            string typeName = (string)json["$type"];
            string name = (string)json["name"] ?? defaultName;
            if (typeName == "GameObject" || typeName == "UnityEngine.GameObject")
            {
                List<KeyValuePair<object, JObject>> pending = new List<KeyValuePair<object, JObject>>();
                GameObject root = BuildNode(json, null, pending);
                root.name = name;
                if (key != null)
                {
                    s_Cache[key] = root;
                }

                Context context = new Context { Folder = folder, Prefab = root };
                foreach (KeyValuePair<object, JObject> part in pending)
                {
                    Fill(part.Key, part.Value, context);
                }

                return root;
            }

            Type type = FindType(typeName);
            if (type == null || !typeof(Object).IsAssignableFrom(type))
            {
                Debug.LogError("Resources.Load: unknown asset type '" + typeName + "' in '" + (key ?? name) + "'");
                return null;
            }

            Object asset = (Object)Cloner.Create(type);
            Cloner.FillDefaults(asset);
            asset.name = name;
            if (key != null)
            {
                s_Cache[key] = asset;
            }

            Fill(asset, json, new Context { Folder = folder });
            if (asset is ScriptableObject so)
            {
                Loaded(so);
            }

            return asset;
        }

        /// <summary>One object of a prefab and its children; component fields are queued to fill once all exist.</summary>
        private static GameObject BuildNode(JObject json, Transform parent, List<KeyValuePair<object, JObject>> pending)
        {
            GameObject go = new GameObject((string)json["name"] ?? "GameObject", true);
            go.m_ActiveSelf = (bool?)json["active"] ?? true;
            go.layer = (int?)json["layer"] ?? 0;
            go.tag = (string)json["tag"] ?? "Untagged";
            go.m_Transform.SetParentRaw(parent);
            Context none = new Context();
            if (json["position"] != null)
            {
                go.m_Transform.m_LocalPosition = (Vector3)Convert(json["position"], typeof(Vector3), none);
            }

            if (json["rotation"] != null)
            {
                go.m_Transform.m_LocalRotation = Quaternion.Euler((Vector3)Convert(json["rotation"], typeof(Vector3), none));
            }

            if (json["scale"] != null)
            {
                go.m_Transform.m_LocalScale = (Vector3)Convert(json["scale"], typeof(Vector3), none);
            }

            foreach (JObject part in json["components"] ?? new JArray())
            {
                Type type = FindType((string)part["$type"]);
                if (type == null || !typeof(Component).IsAssignableFrom(type))
                {
                    Debug.LogError("Resources.Load: unknown component type '" + part["$type"] + "' on '" + go.name + "'");
                    continue;
                }

                pending.Add(new KeyValuePair<object, JObject>(go.CreateComponent(type), part));
            }

            foreach (Component c in go.m_Components.ToArray())
            {
                foreach (RequireComponent require in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                {
                    if (go.GetComponent(require.m_Type0) == null)
                    {
                        go.AddComponent(require.m_Type0);
                    }
                }
            }

            foreach (JObject child in json["children"] ?? new JArray())
            {
                BuildNode(child, go.m_Transform, pending);
            }

            return go;
        }

        /// <summary>Sets the target's serialized fields (or settable properties) named in the JSON object.</summary>
        private static void Fill(object target, JObject json, Context context)
        {
            Type type = target.GetType();
            foreach (JProperty property in json.Properties())
            {
                if (property.Name.StartsWith("$") || (property.Name == "name" && target is Object))
                {
                    continue;
                }

                FieldInfo field = Cloner.SerializedFields(type).FirstOrDefault(f => f.Name == property.Name);
                if (field != null)
                {
                    field.SetValue(target, Convert(property.Value, field.FieldType, context));
                    continue;
                }

                PropertyInfo setter = type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(p => p.Name == property.Name && p.CanWrite && p.GetIndexParameters().Length == 0);
                if (setter != null)
                {
                    setter.SetValue(target, Convert(property.Value, setter.PropertyType, context));
                }
                else if (s_Warned.Add(type.FullName + "." + property.Name))
                {
                    Debug.LogWarning("Resources.Load: " + type.FullName + " has no serialized field '" + property.Name + "'");
                }
            }
        }

        /// <summary>A JSON value as a value of the type.</summary>
        private static object Convert(JToken token, Type type, Context context)
        {
            if (token.Type == JTokenType.Null)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }

            if (typeof(Object).IsAssignableFrom(type))
            {
                return Reference(token, type, context);
            }

            Type element = Cloner.ElementType(type);
            if (element != null && token is JArray array)
            {
                IList items = type.IsArray ? (IList)Array.CreateInstance(element, array.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < array.Count; i++)
                {
                    object item = Convert(array[i], element, context);
                    if (type.IsArray)
                    {
                        items[i] = item;
                    }
                    else
                    {
                        items.Add(item);
                    }
                }

                return items;
            }

            if (token is JObject obj && !type.IsPrimitive && type != typeof(string) && !typeof(IDictionary).IsAssignableFrom(type))
            {
                Type actual = obj["$type"] != null ? FindType((string)obj["$type"]) ?? type : type;
                object instance = Cloner.Create(actual);
                Cloner.FillDefaults(instance);
                Fill(instance, obj, context);
                return instance;
            }

            if (type.IsValueType && !type.IsPrimitive && !type.IsEnum && token is JValue)
            {
                MethodInfo implicitFrom = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m =>
                    m.Name == "op_Implicit" && m.ReturnType == type && m.GetParameters()[0].ParameterType.IsPrimitive);
                if (implicitFrom != null)
                {
                    return implicitFrom.Invoke(null, new[] { token.ToObject(implicitFrom.GetParameters()[0].ParameterType) });
                }
            }

            return token.ToObject(type);
        }

        /// <summary>An asset reference: "#path[:Type]" inside the prefab, else an asset name (or an inline asset).</summary>
        private static Object Reference(JToken token, Type type, Context context)
        {
            if (token is JObject inline)
            {
                return AsType(Build(inline, null, context.Folder ?? "", type.Name), type);
            }

            string name = (string)token;
            if (name.StartsWith("#") && context.Prefab != null)
            {
                return PrefabPart(context.Prefab, name.Substring(1), type);
            }

            Object found = string.IsNullOrEmpty(context.Folder) ? null : AsType(LoadAsset(context.Folder + "/" + name, false), type);
            return found ?? AsType(LoadAsset(name, false), type) ?? Placeholder(name, type);
        }

        private static Object PrefabPart(GameObject root, string spec, Type type)
        {
            string typeName = null;
            int colon = spec.LastIndexOf(':');
            if (colon >= 0)
            {
                typeName = spec.Substring(colon + 1);
                spec = spec.Substring(0, colon);
            }

            Transform node = spec.Length == 0 ? root.m_Transform : root.m_Transform.Find(spec);
            if (node == null)
            {
                Debug.LogWarning("Resources.Load: prefab '" + root.name + "' has no child '" + spec + "'");
                return null;
            }

            Object part = typeName == null ? node.m_GameObject
                : node.m_GameObject.m_Components.FirstOrDefault(c => c.GetType().Name == typeName || c.GetType().FullName == typeName);
            return AsType(part, type);
        }

        /// <summary>
        /// A blank stand-in for an asset that has no file, made once per name and type: for a GameObject or a
        /// component, a prefab-like object of that name carrying the component; else a new object of the type.
        /// </summary>
        private static Object Placeholder(string name, Type type)
        {
            string key = type.FullName + ":" + name;
            if (s_Placeholders.TryGetValue(key, out Object made) && made != null)
            {
                return made;
            }

            if (type.IsAbstract)
            {
                Debug.LogWarning("Resources.Load: no asset '" + name + "' and no placeholder for abstract " + type.Name);
                return null;
            }

            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(name, true);
                made = type == typeof(GameObject) ? go : (Object)go.GetComponent(type) ?? go.AddComponent(type);
            }
            else
            {
                made = (Object)Cloner.Create(type);
                made.name = name;
                if (made is ScriptableObject so)
                {
                    Loaded(so);
                }
            }

            s_Placeholders[key] = made;
            return made;
        }

        private static Object AsType(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset))
            {
                return asset;
            }

            GameObject go = asset as GameObject ?? (asset as Component)?.gameObject;
            if (go != null)
            {
                return type == typeof(GameObject) ? go : go.GetComponent(type);
            }

            return null;
        }

        /// <summary>A type by full name (or, failing that, by a unique short name) in any loaded assembly.</summary>
        internal static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            if (!s_Types.TryGetValue(name, out Type found))
            {
                Type[] all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(TypesOf).ToArray();
                found = all.FirstOrDefault(t => t.FullName == name);
                if (found == null)
                {
                    Type[] byName = all.Where(t => t.Name == name).ToArray();
                    found = byName.Length == 1 ? byName[0] : null;
                }

                s_Types[name] = found;
            }

            return found;
        }

        /// <summary>The types of the assembly that can be loaded.</summary>
        internal static Type[] TypesOf(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null).ToArray();
            }
        }

        #endregion
    }
}
