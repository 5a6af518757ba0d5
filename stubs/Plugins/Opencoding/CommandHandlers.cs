// Stand-in for the Opencoding console's command handler system (Opencoding.CommandHandlerSystem): there
// is no on-screen console; the [CommandHandler] methods of registered objects are run by name from typed
// lines (TryRun, which the start hands the lines it does not know).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Opencoding.CommandHandlerSystem
{
    /// <summary>
    /// Marks a method as a console command; Name defaults to the method's name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class CommandHandlerAttribute : Attribute
    {
        public string Name { get; set; }
        public string Description { get; set; }
    }

    public static class CommandHandlers
    {
        private static readonly List<Handler> handlers = new List<Handler>();

        /// <summary>
        /// Registers the target's [CommandHandler] instance methods (public or not).
        /// </summary>
        public static void RegisterCommandHandlers(object target)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (MethodInfo method in target.GetType().GetMethods(flags))
            {
                CommandHandlerAttribute attribute = method.GetCustomAttribute<CommandHandlerAttribute>();
                if (attribute != null)
                {
                    handlers.Add(new Handler { Name = attribute.Name ?? method.Name, Target = target, Method = method });
                }
            }
        }

        public static void UnregisterCommandHandlers(object target)
        {
            handlers.RemoveAll(h => h.Target == target);
        }

        /// <summary>
        /// Runs the parameterless handler named by the line's first word (any case; the latest
        /// registered wins). False when no handler has that name.
        /// </summary>
        public static bool TryRun(string line)
        {
            string name = (line ?? "").Trim().Split(' ')[0];
            Handler handler = handlers.LastOrDefault(h => string.Equals(h.Name, name, StringComparison.OrdinalIgnoreCase));
            if (handler == null)
            {
                return false;
            }

            handler.Method.Invoke(handler.Target, null);
            return true;
        }

        private class Handler
        {
            public string Name;
            public object Target;
            public MethodInfo Method;
        }
    }
}
