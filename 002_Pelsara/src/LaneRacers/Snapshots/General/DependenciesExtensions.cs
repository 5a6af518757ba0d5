/*
 * Extension shortcuts to DependsOnAttribute.WaitFor for an object or a type, plus an enumerator
 * form for coroutines.
 */
using System;
using System.Collections;

namespace Pelsara.LaneRacers.Snapshots.General
{
    public static class DependenciesExtensions
    {
        public static void WaitForDependencies<T>(this T obj, Action callback) where T : class
        {
            DependsOnAttribute.WaitFor(obj, callback);
        }

        public static void WaitForDependencies(this Type type, Action callback)
        {
            DependsOnAttribute.WaitFor(type, callback);
        }

        /// <summary>
        /// Yields null until the callback sets the flag. If the callback runs synchronously, the
        /// loop ends without yielding.
        /// </summary>
        public static IEnumerator WaitForDependencies<T>(this T obj) where T : class
        {
            var isReady = false;
            DependsOnAttribute.WaitFor(obj, () => isReady = true);
            while(isReady == false)
            {
                yield return null;
            }
        }
    }
}
