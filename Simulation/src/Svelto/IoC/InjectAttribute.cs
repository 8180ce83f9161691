/*
 * Marks a property that the container fills with the object bound to the property's type.
 */
using System;

namespace Svelto.IoC
{
    [AttributeUsage(AttributeTargets.Property, Inherited = true)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
