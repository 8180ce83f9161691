/*
 * Defines contracts for service requests. A request is executed, may first be injected with a
 * dependency, and may be given an answer of success and failure callbacks through SetAnswer.
 * SetAnswer returns the request, so Execute can follow in the same expression. A factory creates
 * requests by interface type and optionally injects a dependency before returning them.
 */
using Svelto.ServiceLayer.Services;
using System;

namespace Svelto.ServiceLayer
{
    /// <summary>
    /// Rappresent a response to a complex service request 
    /// failed
    /// </summary>
    public interface IServiceFailedAnswer
    {
        /// <summary>
        /// Every answer interface inherits this one, so every answer carries a failure callback
        /// that receives a ServiceBehaviour.
        /// </summary>
        Action<ServiceBehaviour> failed { get; }
    }

    /// <summary>
    /// Rappresent a response to a complex service request 
    /// succeeded or failed
    /// </summary>
    public interface IServiceAnswer : IServiceFailedAnswer
    {
        Action succeed { get; }
    }

    /// <summary>
    /// Rappresent a response to a complex service request 
    /// succeeded or failed
    /// </summary>
    public interface IServiceAnswer<Success> : IServiceFailedAnswer
    {
        /// <summary>
        /// Success is the type of the result handed to the success callback, while the non-generic
        /// answer's callback takes nothing.
        /// </summary>
        Action<Success> succeed { get; }
    }

    /// <summary>
    /// Rappresent a generic service request, where no answer
    /// is optional and no information about the outcome is
    /// provided
    /// </summary>
    public interface IServiceRequest
    {
        void Execute();
    }

    /// <summary>
    /// Rappresent a generic service request, where no answer
    /// is optional. Moreover the service request needs an initial
    /// dependency item
    /// </summary>
    /// <typeparam name="Dependency"></typeparam>
    public interface IServiceRequest<Dependency> : IServiceRequest
    {
        void Inject(Dependency item);
    }

    public interface IServiceRequestFactory
    {
        RequestInterface Create<RequestInterface>() where RequestInterface : class, IServiceRequest;
        /// <summary>
        /// The dependency is passed to Create, so the request comes back already injected.
        /// RequestInterface must be a class type implementing IServiceRequest&lt;Dependency&gt;.
        /// </summary>
        RequestInterface Create<RequestInterface, Dependency>(Dependency item)
            where RequestInterface : class, IServiceRequest<Dependency>;
    }

    /// <summary>
    /// Rappresent a complex service request, where the answer
    /// is optional, and information about the outcome is
    /// needed and provided
    /// </summary>
    public interface IAnswerOnComplete
    {
        /// <summary>
        /// Because this returns IServiceRequest, request.SetAnswer(answer).Execute() sets the
        /// callbacks and runs the request in one chain.
        /// </summary>
        IServiceRequest SetAnswer(IServiceAnswer answer);
    }

    /// <summary>
    /// Rappresent a complex service request, where the answer
    /// is optional, and information about the outcome is
    /// needed and provided
    /// </summary>
    public interface IAnswerOnComplete<SuccessParam>
    {
        IServiceRequest SetAnswer(IServiceAnswer<SuccessParam> answer);
    }

    /// <summary>
    /// Rappresent a complex service request, where the answer
    /// is optional, and information about the outcome is
    /// needed and provided
    /// </summary>
    public interface IAnswerOnFail
    {
        /// <summary>
        /// This accepts only a failure answer, for requests where success needs no callback.
        /// </summary>
        IServiceRequest SetAnswer(IServiceFailedAnswer answer);
    }
}
