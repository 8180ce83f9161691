/*
 * Event handler given one callback that takes a T0 value and a T1 value.
 */
using System;

internal interface DualDataListener<T0, T1> : IEventHandler2
{
    void SetCallBack(Action<T0, T1> p0);
}
