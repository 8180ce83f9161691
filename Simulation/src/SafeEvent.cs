/*
 * Calls each handler of an Action<T> in turn from its invocation list, and does nothing when the
 * action itself is null.
 */
using System;

public static class SafeEvent
{
	public static void SafeRaise<T>(this Action<T> action, T args)
    {
        if (action != null)
        {
            // Handlers run in subscription order; an exception from one is rethrown, so handlers
            // later in the list are not called.
            var array = action.GetInvocationList();

            for (var i = 0; i < array.Length; i++)
            {
                var action2 = (Action<T>)array[i];

                try
                {
                    if (action2 != null)
                    {
                        action2(args);
                    }
                }
                catch (Exception exception)
                {
                    throw exception;
                }
            }
        }
    }
}
