/*
 * IProvider creates an object for a requested Type and reports its contract and a single flag.
 * IInternalContainer registers a provider under a Type.
 */
using System;

namespace Svelto.IoC
{
    public interface IProvider
    {
        object Create(Type request);
        Type contract { get; }
        bool single { get; }
    }

    public interface IProvider<T> : IProvider
    {
    }

    public interface IInternalContainer
    {
        void Register<T, K>(Type name, K provider) where K : IProvider<T>;
    }
}
