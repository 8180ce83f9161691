/*
 * Marker attribute with no data, allowed on classes and methods.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
internal sealed class AutoRegisterAttribute : Attribute
{
  public AutoRegisterAttribute ()
  {
  }
}
