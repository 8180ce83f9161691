/*
 * The callbacks of a request without result: succeed on success, failed with the
 * ServiceBehaviour on failure. Either may be null.
 */
using System;

namespace Svelto.ServiceLayer
{
    public class ServiceAnswer : IServiceAnswer
    {
        public ServiceAnswer(Action succeed)
        {
            this.succeed = succeed;
        }

        public ServiceAnswer(Action<ServiceBehaviour> failed)
        {
            this.failed = failed;
        }

        public ServiceAnswer(Action succeed, Action<ServiceBehaviour> failed)
        {
            this.succeed = succeed;
            this.failed = failed;
        }

        public Action succeed { get; private set; }
        public Action<ServiceBehaviour> failed { get; private set; }
    }
}
