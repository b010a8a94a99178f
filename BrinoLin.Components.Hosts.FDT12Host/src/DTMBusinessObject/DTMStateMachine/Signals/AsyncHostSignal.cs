/*
 * Models a host signal that arrives as a request/response pair. Each instance builds one
 * RequestSignal and one ResponseSignal in its constructor, passing itself as their parent. It
 * exposes both read-only, so the two halves can be told apart by their type.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    using System;

    public abstract class AsyncHostSignal : HostSignal
    {
        private readonly RequestSignal _RequestSignal;
        private readonly ResponseSignal _ResponseSignal;

        protected AsyncHostSignal(string signalName, Type signalInterface, Type[] methodArgumentsTypes) : base(signalName, signalInterface, methodArgumentsTypes)
        {
            _RequestSignal = new RequestSignal("Request", this);
            _ResponseSignal = new ResponseSignal("Response", this);
        }

        public RequestSignal Request
        {
            get
            {
                return _RequestSignal;
            }
        }

        public ResponseSignal Response
        {
            get
            {
                return _ResponseSignal;
            }
        }

        /// <summary>
        /// A null signal gives false here and in IsResponse, since the is test is false for null.
        /// </summary>
        public static bool IsRequest(HostSignal signal)
        {
            return (signal is RequestSignal);
        }

        public static bool IsResponse(HostSignal signal)
        {
            return (signal is ResponseSignal);
        }
    }
}
