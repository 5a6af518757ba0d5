/*
 * Marks classes and interfaces under whose type ServiceUtility registers an instance with the
 * service locator.
 */
using System;

namespace Pelsara.Framework.Services {

  [AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Interface, Inherited = false)]
  public class ServiceInterfaceAttribute : Attribute {

    public string Name { get; set; }

    public bool Volatile { get; set; }

    public Type Interface { get; set; }
  }
}
