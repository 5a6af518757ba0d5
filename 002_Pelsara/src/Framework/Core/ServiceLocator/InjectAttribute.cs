using System;

namespace Pelsara.Framework.Core.ServiceLocator
{
    /// <summary>
    /// Marks a field or property that ServiceInjector.InjectInto fills from the locator by its
    /// type, and by the id when one is given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
        public InjectAttribute()
        {
        }

        public InjectAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
