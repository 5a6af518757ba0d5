/*
 * Generic lazy singleton. The static constructor waits for T's declared dependencies and then
 * creates and registers T. WaitFor runs a callback immediately if the instance exists and
 * otherwise queues it. Registration stores the instance, runs the queued callbacks, registers
 * services and finally calls OnCreated.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.General
{
	public abstract class Singleton<T> : ISingleton where T : Singleton<T>, new()
	{
		/// <summary>
		/// Each closed type Singleton&lt;T&gt; has its own queue.
		/// </summary>
		private static readonly List<Action> callbacks = new List<Action>();

		private static T instance;

		#region properties

		public static T Instance
		{
			get { return Singleton<T>.instance; }
		}

		#endregion

		private static void CreateObject()
		{
			var newObject = new T();
			RegisterInstance(newObject);
		}

		protected virtual void OnCreated() { }

		/// <summary>
		/// Runs on the first access to any static member of Singleton&lt;T&gt;, such as Instance or
		/// WaitFor, which triggers the creation.
		/// </summary>
		static Singleton()
		{
			WaitForDependencies(CreateObject);
		}

		protected Singleton() { }

		protected static void RegisterInstance(T instance)
		{
			// Registering the same instance again does nothing, and any other second instance is
			// refused with an error.
			if(Singleton<T>.instance == instance)
			{
				return;
			}
			if(Singleton<T>.instance != null)
			{
				Debug.LogErrorFormat("Registered instance of type {0} twice", typeof(T).Name);
				return;
			}

			Singleton<T>.instance = instance;
			// Listeners run before RegisterServices and OnCreated.
			NotifyListeners();
			ServiceUtility.RegisterServices(instance);
			instance.OnCreated();
		}

		private static void NotifyListeners()
		{
			for(var callbackIndex = 0; callbackIndex < callbacks.Count; callbackIndex++)
			{
				callbacks[callbackIndex]();
			}
			// The queue is cleared after the loop. Because instance is already set, a callback
			// that calls WaitFor is run directly instead of being queued.
			callbacks.Clear();
		}
		
		public static void WaitFor(Action callback)
		{
			if(instance != null)
			{
				callback();
				return;
			}
			callbacks.Add(callback);
		}


		protected static void WaitForDependencies(Action callback)
		{
			typeof(T).WaitForDependencies(callback);
		}
	}
}
