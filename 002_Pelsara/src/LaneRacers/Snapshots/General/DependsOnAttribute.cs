/*
 * An attribute that lists types a class or interface depends on. WaitFor reads every DependsOn on
 * a type, waits for each listed type through either its singleton WaitFor or the ServiceLocator,
 * and calls back once all of them are ready. PreserveAttribute stops Unity's linker from stripping
 * it.
 */
using System;
using System.Linq;
using System.Reflection;
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine.Scripting;

namespace Pelsara.LaneRacers.Snapshots.General
{
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = true)]
	public class DependsOnAttribute : PreserveAttribute
	{
		private Type[] types;

		private const string SINGLETON_WAIT_FOR_METHOD_NAME = "WaitFor";

		private const BindingFlags SINGLETON_WAIT_FOR_QUERY_BINDING = BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy;


		public DependsOnAttribute(params Type[] types)
		{
			this.types = types;
		}


		/// <summary>
		/// Each type gets a ready flag. The callback runs once all flags are true and is then
		/// nulled so it fires only once. With an empty type list no wait starts, so the callback is
		/// never invoked.
		/// </summary>
		public void WaitForDependencies(Action callback)
		{
			var typesReady = new bool[this.types.Length];
			for(var i = 0; i < this.types.Length; i++)
			{
				// Copying i gives each closure its own index.
				var typeIndex = i;
				WaitForDependency(types[typeIndex], () =>
				{
					typesReady[typeIndex] = true;
					var allTypesReady = true;
					for(var readyIndex = 0; readyIndex < typesReady.Length; readyIndex++)
					{
						if(typesReady[readyIndex])
						{
							continue;
						}
						allTypesReady = false;
						break;
					}
					if(!allTypesReady)
					{
						return;
					}
					if(callback == null)
					{
						return;
					}
					callback();
					callback = null;
				});
			}
		}


		public static void WaitFor<T>(T obj, Action callback) where T:class
		{
			var type = obj.GetType();
            WaitFor(type, callback);
		}


		public static void WaitFor(Type type, Action callback)
		{
			// Reads attributes with inheritance. When there are none, the callback runs
			// immediately on this thread.
			var attributes = type.GetCustomAttributes(typeof(DependsOnAttribute), true);
			if(attributes.Length == 0)
			{
				callback();
				return;
			}
			var attributesReady = new bool[attributes.Length];
			for(var attributeIndex = 0; attributeIndex < attributes.Length; attributeIndex++)
			{
				var i = attributeIndex;
				((DependsOnAttribute) attributes[attributeIndex]).WaitForDependencies(() =>
				{
					attributesReady[i] = true;
					var waitExpired = true;
					for(var waitForIndex = 0; waitForIndex < attributesReady.Length; waitForIndex++)
					{
						if(attributesReady[waitForIndex])
						{
							continue;
						}
						waitExpired = false;
						break;
					}
					if(waitExpired)
					{
						callback();
					}
				});
			}
		}


		private static void WaitForDependency(Type type, Action callback)
		{
			// ISingleton types are waited on through their static WaitFor, and all other types
			// through the ServiceLocator.
			if(type.GetInterfaces().Contains(typeof(ISingleton)))
			{
				WaitForSingleton(type, callback);
			}
			else
			{
                ServiceLocator.Instance
                    .WaitForInstance(type, (t,i) =>
				    {
						callback();
					});
			}
		}


		private static void WaitForSingleton(Type type, Action callback)
		{
			// FlattenHierarchy lets this find a public static WaitFor(Action) declared on a base
			// class, such as Singleton<T>.WaitFor.
			var method = type.GetMethod(SINGLETON_WAIT_FOR_METHOD_NAME, SINGLETON_WAIT_FOR_QUERY_BINDING, null, new[] { typeof(Action) }, null);
			method.Invoke(null, new object[] { callback });
		}

		
	}
}
