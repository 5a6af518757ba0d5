using System;

namespace Pelsara.Framework.ScriptExecutionOrder
{
    /// <summary>
    /// Sets where a MonoBehaviour's Awake, Start and Update run among the other scripts: lower
    /// orders run earlier, as with DefaultExecutionOrder.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecutionOrderAttribute : Attribute
    {
        public ExecutionOrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; private set; }
    }
}
