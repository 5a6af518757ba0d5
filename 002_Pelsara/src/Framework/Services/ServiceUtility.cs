/*
 * Registers an object with the global ServiceLocator under each of its types that carries
 * ServiceInterfaceAttribute directly. Implemented interfaces come first, then the runtime class
 * and each base class up the chain. UnregisterServices repeats the same walk, so both sides cover
 * the same set of types.
 */
using Pelsara.Framework.Core.ServiceLocator;
using System;

namespace Pelsara.Framework.Services {

  public static class ServiceUtility {

    public static void RegisterServices(object instance) {
      Type type = instance.GetType();

      Type[] interfaces = type.GetInterfaces();
      foreach (Type item in interfaces) {
        // With inherit set to false, only an attribute declared on that interface itself counts.
        object[] attributes = item.GetCustomAttributes(typeof(ServiceInterfaceAttribute), false);

        if (attributes.Length > 0) {
          ServiceLocator.Instance.RegisterInstance(item, instance);
        }
      }

      // The loop climbs from the runtime class to System.Object, whose BaseType is null, and that
      // ends it.
      while (type != null) {
        object[] attributes = type.GetCustomAttributes(typeof(ServiceInterfaceAttribute), false);

        if (attributes.Length > 0) {
          ServiceLocator.Instance.RegisterInstance(type, instance);
        }

        type = type.BaseType;
      }
    }

    public static void UnregisterServices(object instance) {
      Type type = instance.GetType();

      Type[] interfaces = type.GetInterfaces();
      foreach (Type item in interfaces) {
        object[] attributes = item.GetCustomAttributes(typeof(ServiceInterfaceAttribute), false);

        if (attributes.Length > 0) {
          // Removal is keyed by the type alone; the instance is not passed.
          ServiceLocator.Instance.Remove(item);
        }
      }

      while (type != null) {
        object[] attributes = type.GetCustomAttributes(typeof(ServiceInterfaceAttribute), false);

        if (attributes.Length > 0) {
          ServiceLocator.Instance.Remove(type);
        }

        type = type.BaseType;
      }
    }
  }
}
