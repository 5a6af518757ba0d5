/*
 * Lets Unity serialization store a System.Type as its assembly-qualified name string, resolving it
 * back on first use and caching the result. Subclasses declare a BaseType.
 */
using System;
using UnityEngine;

namespace Pelsara.LaneRacers.Utility
{
    [Serializable]
    public abstract class SerializableType
    {
        [SerializeField]
        private string assemblyQualifiedName;

        /// <summary>
        /// Not serialized, so it is empty after loading until GetSerializedType rebuilds it from
        /// the name.
        /// </summary>
        private Type typeCache;
        public abstract Type BaseType { get; }

        public void SetSerializedType(Type type)
        {
            assemblyQualifiedName = type.AssemblyQualifiedName;
            typeCache = type;
        }

        public Type GetSerializedType()
        {
            if (typeCache == null)
            {
                // Type.GetType returns null when the name doesn't resolve, and a null cache makes
                // the next call look it up again.
                typeCache = Type.GetType(assemblyQualifiedName);
            }

            return typeCache;
        }

        public object CreateInstanceFromType()
        {
            // Activator.CreateInstance needs the type to have a public parameterless constructor.
            return Activator.CreateInstance(GetSerializedType());
        }
    }
}
