using System;
using System.Collections.Generic;

/// <summary>
/// A Dispatcher that passes a value to its observers only when it differs, by default equality,
/// from the last value assigned. The value property can only be set, not read.
/// </summary>
public class DispatcherOnChange<S, T> : Dispatcher<S, T>
{
    T _value;

    public DispatcherOnChange( S subject ) : base( subject )
    {
    }

    public T value
    {
        set
        {
            // _value starts as default(T), so assigning the default as the first value, such as 0
            // or null, notifies nobody.
            if (!EqualityComparer<T>.Default.Equals(value, _value))
            {
                _value = value;
                Dispatch( ref value );
            }
        }
    }
}

public class Dispatcher<S, T>
{
    readonly S _subject;
    Action<S, T> _observers;

    public event Action<S, T> observers
    {
        add { _observers += value; }
        remove { _observers -= value; }
    }

    /// <summary>
    /// This constructor is private, so every Dispatcher has to be given a subject.
    /// </summary>
    Dispatcher( )
    {
    }

    public Dispatcher( S subject )
    {
        _subject = subject;
    }

    public void Dispatch( ref T value )
    {
        if (_observers != null)
            _observers( _subject, value );
    }
}
