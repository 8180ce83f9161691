/*
 * The callbacks of a request with a result: succeed with the result on success, failed with the
 * ServiceBehaviour on failure. Either may be null.
 */
using System;

namespace Svelto.ServiceLayer
{
    public class ServiceAnswer<Success> : IServiceAnswer<Success>
    {
        public ServiceAnswer(Action<Success> succeed)
        {
            this.succeed = succeed;
        }

        public ServiceAnswer(Action<Success> succeed, Action<ServiceBehaviour> failed)
        {
            this.succeed = succeed;
            this.failed = failed;
        }

        public Action<Success> succeed { get; private set; }
        public Action<ServiceBehaviour> failed { get; private set; }
    }
}
