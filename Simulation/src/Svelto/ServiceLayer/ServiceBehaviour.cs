/*
 * What a failed service request tells its caller: the error's title and body, the exception if
 * one was thrown, and the actions and texts for the main and alternative buttons of the error
 * window.
 */
using System;

namespace Svelto.ServiceLayer
{
    public class ServiceBehaviour
    {
        public ServiceBehaviour(string errorTitle, string errorBody)
        {
            this.errorTitle = errorTitle;
            this.errorBody = errorBody;
        }

        public ServiceBehaviour(string errorTitle, string errorBody, int errorCode)
            : this(errorTitle, errorBody)
        {
            _errorCode = errorCode;
        }

        public ServiceBehaviour(string errorTitle, string errorBody, string errorSource, int errorCode)
            : this(errorTitle, errorBody, errorCode)
        {
            _errorSource = errorSource;
        }

        public string errorTitle { get; private set; }
        public string errorBody { get; private set; }
        public string mainText { get; private set; }
        public string alternativeText { get; private set; }

        public Action MainBehaviour { get; private set; }
        public Action Alternative { get; private set; }

        public Exception exceptionThrown { get; set; }

        public void SetAlternativeBehaviourAsCancel(Action alternative, string text)
        {
            Alternative = alternative;
            alternativeText = text;
        }

        readonly int    _errorCode;
        readonly string _errorSource;
    }
}
