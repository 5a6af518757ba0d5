/*
 * Base for MonoBehaviours that keep one static instance per T. The instance is registered in
 * Awake, including with the service locator through ServiceUtility, and cleared in OnDestroy.
 * Callbacks queued with WaitFor run once when the instance registers and are then dropped. Outside
 * play mode, Instance searches the scene instead of returning the stored value.
 */
using System;
using System.Collections.Generic;
using Pelsara.Framework.Services;
using UnityEngine;

namespace Pelsara.LaneRacers.Snapshots.General {

  public abstract class SingletonBehaviour<T> : MonoBehaviour, ISingleton
    where T : MonoBehaviour {

    /// <summary>
    /// Static fields exist per closed generic type, so each T has its own instance and its own
    /// callback list.
    /// </summary>
    protected static T instance;

    private static List<Action> callbacks = new List<Action>();

    public static T Instance {
      get {
        if (!Application.isPlaying) {
          instance = FindObjectOfType<T>();
        }

        return instance;
      }
    }

    protected virtual void Awake() {
      RegisterInstance();
    }

    protected virtual void OnDestroy() {
      // A refused duplicate is being destroyed here, and it must not clear or unregister the
      // instance that was accepted.
      if (instance != this) {
        return;
      }

      instance = null;

      ServiceUtility.UnregisterServices(this);
    }

    protected static void RegisterInstance(T instance) {
      // Registering the same object again does nothing, so no second locator registration or
      // notification happens.
      if (SingletonBehaviour<T>.instance == instance) {
        return;
      }

      if (SingletonBehaviour<T>.instance != null) {
        Debug.LogErrorFormat(instance, "Registered instance of type {0} twice", typeof(T).Name);

        return;
      }

      SingletonBehaviour<T>.instance = instance;

      ServiceUtility.RegisterServices(instance);

      NotifyListeners();
    }

    protected void RegisterInstance() {
      // If this object is not a T, the cast yields null; while no instance exists, null equals the
      // stored null and the call silently does nothing.
      RegisterInstance(this as T);
    }

    private static void NotifyListeners() {
      for (int i = 0; i < callbacks.Count; i++) {
        callbacks[i]();
      }

      callbacks.Clear();
    }

    public static void WaitFor(Action callback) {
      if (instance != null) {
        callback();

        return;
      }

      callbacks.Add(callback);
    }

    protected static void WaitForDependencies(Action callback) {
      System.Type type = typeof(T);

      type.WaitForDependencies(callback);
    }
  }
}
