#pragma warning disable 109
using System;
using Svelto.Command;
using UnityEngine;
		 
internal abstract class DualArgDispatcher<T0, T1> : global::ChatEventBase
{
    private global::System.Action<T0, T1> callback;

    public void SetCallback( global::System.Action<T0, T1> action )
    {
        this.callback = action;
    }

    protected void Dispatch( T0 arg0, T1 arg1 )
    {
        // Throws a null reference if Dispatch runs before SetCallback.
        this.callback.Invoke( arg0, arg1 );
    }
}
