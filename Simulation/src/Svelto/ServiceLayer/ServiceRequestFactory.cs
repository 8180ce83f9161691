/*
 * Creates service requests by interface. A subclass relates each request interface to the class
 * that implements it; Create makes a new instance of that class, and the overload with a
 * dependency injects it before returning the request. Relating an interface again replaces the
 * earlier relation (a subclass's constructor runs after its base's); creating one never related throws.
 */
using System;
using System.Collections.Generic;

namespace Svelto.ServiceLayer
{
    public abstract class ServiceRequestFactory : IServiceRequestFactory
    {
        public RequestInterface Create<RequestInterface>() where RequestInterface : class, IServiceRequest
        {
            return (RequestInterface)Activator.CreateInstance(GetImplementation(typeof(RequestInterface)));
        }

        public RequestInterface Create<RequestInterface, Dependency>(Dependency item)
            where RequestInterface : class, IServiceRequest<Dependency>
        {
            var request = (RequestInterface)Activator.CreateInstance(GetImplementation(typeof(RequestInterface)));

            request.Inject(item);

            return request;
        }

        protected void AddRelation<RequestInterface, RequestImplementation>()
            where RequestImplementation : class, RequestInterface, new()
        {
            _relations[typeof(RequestInterface)] = typeof(RequestImplementation);
        }

        protected void AddRelation<RequestInterface, RequestImplementation, Dependency>()
            where RequestInterface : IServiceRequest<Dependency>
            where RequestImplementation : class, RequestInterface, new()
        {
            _relations[typeof(RequestInterface)] = typeof(RequestImplementation);
        }

        Type GetImplementation(Type requestInterface)
        {
            Type implementation;

            if (_relations.TryGetValue(requestInterface, out implementation) == false)
                throw new Exception("ServiceRequestFactory: no request is related to " + requestInterface);

            return implementation;
        }

        readonly Dictionary<Type, Type> _relations = new Dictionary<Type, Type>();
    }
}
