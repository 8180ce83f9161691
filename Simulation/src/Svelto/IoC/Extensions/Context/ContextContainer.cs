/*
 * The container of a context. Each implementation bound with AsSingle is made once, on first use,
 * with its parameterless constructor, and is shared by every contract bound to it; an instance
 * handed in serves its contract as it is. Inject fills the [Inject] properties of the object's
 * runtime type (inherited and non-public ones included), then calls OnDependenciesInjected.
 * Objects the container makes are registered with the context notifier.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Svelto.Context;

namespace Svelto.IoC.Extensions.Context
{
    public class ContextContainer : IContainer, IWaitForFrameworkInitialization, IWaitForFrameworkDestruction
    {
        public ContextContainer(IContextNotifer contextNotifier)
        {
            _contextNotifier = contextNotifier;
            // Registered first, so it is told last; objects made after that are no longer
            // registered with a notifier that has already run.
            contextNotifier.AddFrameworkInitializationListener(this);
            contextNotifier.AddFrameworkDestructionListener(this);
        }

        public IBinder<TContractor> Bind<TContractor>()
        {
            return new ContextBinder<TContractor>(this);
        }

        public void BindSelf<TContractor>() where TContractor : class
        {
            Bind<TContractor>().AsSingle<TContractor>();
        }

        public TContractor Build<TContractor>()
        {
            object instance = Resolve(typeof(TContractor));

            if (instance == null)
                throw new Exception("ContextContainer: nothing is bound to " + typeof(TContractor));

            return (TContractor)instance;
        }

        public TContractor Inject<TContractor>(TContractor instance)
        {
            if (instance != null)
                InjectProperties(instance);

            return instance;
        }

        void IWaitForFrameworkInitialization.OnFrameworkInitialized()
        {
            _initialized = true;
        }

        void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
        {
            _destroyed = true;
        }

        internal void BindSingle(Type contract, Type implementation)
        {
            _singleTypes.Add(implementation);
            _contracts[contract] = () => Single(implementation);
        }

        internal void BindInstance(Type contract, object instance)
        {
            _contracts[contract] = () => instance;
            // The object also serves its own type if nothing else does.
            _singles.TryAdd(instance.GetType(), instance);
        }

        object Resolve(Type contract)
        {
            Func<object> provider;

            if (_contracts.TryGetValue(contract, out provider))
                return provider();

            object instance;
            if (_singles.TryGetValue(contract, out instance))
                return instance;

            if (_singleTypes.Contains(contract))
                return Single(contract);

            if (contract == typeof(IContainer))
                return this;

            if (contract.IsGenericType &&
                contract.GetGenericTypeDefinition() == typeof(Svelto.DataStructures.WeakReference<>))
            {
                object target = Resolve(contract.GetGenericArguments()[0]);

                return target == null ? null : Activator.CreateInstance(contract, target);
            }

            return null;
        }

        object Single(Type implementation)
        {
            object instance;

            if (_singles.TryGetValue(implementation, out instance) == false)
            {
                instance = Activator.CreateInstance(implementation, true);
                // Stored before injection, so objects that need each other get the same instance.
                _singles[implementation] = instance;

                InjectProperties(instance);
                Register(instance);
            }

            return instance;
        }

        void Register(object instance)
        {
            if (_destroyed)
                return;

            var initializationListener = instance as IWaitForFrameworkInitialization;
            if (initializationListener != null)
            {
                if (_initialized)
                    initializationListener.OnFrameworkInitialized();
                else
                    _contextNotifier.AddFrameworkInitializationListener(initializationListener);
            }

            var destructionListener = instance as IWaitForFrameworkDestruction;
            if (destructionListener != null)
                _contextNotifier.AddFrameworkDestructionListener(destructionListener);
        }

        void InjectProperties(object instance)
        {
            foreach (var property in InjectableProperties(instance.GetType()))
            {
                object value = Resolve(property.PropertyType);

                if (value != null)
                    property.SetValue(instance, value);
            }

            var dependencyAware = instance as IDependencyAware;
            if (dependencyAware != null)
                dependencyAware.OnDependenciesInjected();
        }

        List<PropertyInfo> InjectableProperties(Type type)
        {
            List<PropertyInfo> properties;

            if (_properties.TryGetValue(type, out properties) == false)
            {
                properties = new List<PropertyInfo>();

                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public |
                                           BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

                for (Type current = type; current != null; current = current.BaseType)
                    foreach (var property in current.GetProperties(flags))
                        if (property.CanWrite && property.IsDefined(typeof(InjectAttribute), false))
                            properties.Add(property);

                _properties[type] = properties;
            }

            return properties;
        }

        readonly IContextNotifer                      _contextNotifier;
        readonly Dictionary<Type, Func<object>>       _contracts = new Dictionary<Type, Func<object>>();
        readonly Dictionary<Type, object>             _singles = new Dictionary<Type, object>();
        readonly HashSet<Type>                        _singleTypes = new HashSet<Type>();
        readonly Dictionary<Type, List<PropertyInfo>> _properties = new Dictionary<Type, List<PropertyInfo>>();

        bool _initialized;
        bool _destroyed;
    }
}
