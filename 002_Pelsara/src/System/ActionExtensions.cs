/*
 * Null-safe invoke helpers for Action delegates, placed in namespace System so they are visible
 * wherever System is imported.
 */
namespace System
{
    public static class ActionExtensions
    {
        public static void Dispatch<T1, T2>(this Action<T1, T2> action, T1 value1, T2 value2)
        {
            // A delegate with no subscribers is null, and this check turns that case into a no-op
            // instead of a NullReferenceException.
            if (action != null)
            {
                action(value1, value2);
            }
        }

        public static void Dispatch<T>(this Action<T> action, T value)
        {
            if (action != null)
            {
                action(value);
            }
        }

        public static void Dispatch(this Action action)
        {
            if (action != null)
            {
                action();
            }
        }
    }
}
