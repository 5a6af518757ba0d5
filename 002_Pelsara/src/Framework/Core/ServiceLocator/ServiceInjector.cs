using System;
using System.Reflection;

namespace Pelsara.Framework.Core.ServiceLocator
{
    /// <summary>
    /// Fills the [Inject] members of an object from ServiceLocator.Instance.
    /// </summary>
    public static class ServiceInjector
    {
        private const BindingFlags MemberFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>
        /// Sets every [Inject] field and property, private ones and those declared on base classes
        /// included. A service that is not registered leaves the member null.
        /// </summary>
        public static void InjectInto(object target)
        {
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(MemberFlags))
                {
                    InjectAttribute attribute = field.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        field.SetValue(target, ServiceLocator.Instance.GetInstance(field.FieldType, attribute.Id));
                    }
                }

                foreach (PropertyInfo property in type.GetProperties(MemberFlags))
                {
                    InjectAttribute attribute = property.GetCustomAttribute<InjectAttribute>();
                    if (attribute != null)
                    {
                        property.SetValue(target, ServiceLocator.Instance.GetInstance(property.PropertyType, attribute.Id));
                    }
                }
            }
        }
    }
}
