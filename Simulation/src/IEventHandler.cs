/*
 * Generic event handler that is given one callback taking a T0 value.
 */
using System;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal interface IEventHandler<T0> : IEventHandler2
{
    void SetCompletionHandler(Action<T0> p0);
}
