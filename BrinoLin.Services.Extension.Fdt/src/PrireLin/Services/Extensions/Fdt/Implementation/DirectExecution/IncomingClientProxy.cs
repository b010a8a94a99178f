/*
 * A RealProxy that turns calls on a client interface into resumption of waiting coroutine
 * sequences. Each call must be a void method whose name ends in "Response" and whose first
 * argument is an int request id. The call is packed into a DirectCallValue and passed to
 * CoRoutine.ContinueSequence with a success result. An empty return message then completes the
 * call for the caller.
 */
namespace PrireLin.Services.Extensions.Fdt.Implementation.DirectExecution
{
    using System;
    using System.Reflection;
    using System.Runtime.Remoting.Messaging;
    using System.Runtime.Remoting.Proxies;
    using System.Runtime.Serialization;
    using BrinoLin.Infrastructure.AsynchronousExecution;
    using BrinoLin.Infrastructure.DesignByContract;
    using BrinoLin.Infrastructure.Exceptions;
    using BrinoLin.Infrastructure.Logging;
    using PrireLin.Infrastructure.Helper;

    /// <summary>
    /// IncomingClientProxy receives the incoming response calls for DirectServer
    /// </summary>
    internal class IncomingClientProxy : RealProxy
    {
        private readonly SerializationBinder _binder;

        public IncomingClientProxy(Type targetType, SerializationBinder binder)
            :
            base(targetType)
        {
            _binder = binder;
        }

        /// <summary>
        /// For example, a method named ScanRequestResponse with a first argument of 7 passes and
        /// yields 7. A name ending in "Notification" fails with its own message, and any other name
        /// fails as not being a response.
        /// </summary>
        private int CheckResponseFunction(IMethodCallMessage methodCallMessage)
        {
            var methodName = methodCallMessage.MethodName;
            if (!methodName.EndsWith("Response"))
            {
                if (methodName.EndsWith("Notification"))
                    DbC.Fail(this, "Notifications are not supported");
                else
                    DbC.Fail(this, "Only Response functions are supported");
            }
            if (methodCallMessage.InArgCount < 1)
                DbC.Fail(this, "Method must have at least 1 parameter: the 'int' requestId");
            if (methodCallMessage.InArgs[0].GetType() != typeof(int))
                DbC.Fail(this, "First parameter must be 'int' but is " + methodCallMessage.InArgs[0].GetType());
            var requestId = (int)methodCallMessage.InArgs[0];
            return requestId;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var methodCallMessage = msg as IMethodCallMessage;
            if (methodCallMessage == null)
                DbC.Fail(this, "only IMethodCallMessage messages are supported");

            if (methodCallMessage.MethodBase is MethodInfo)
            {
                var mi = methodCallMessage.MethodBase as MethodInfo;
                // The return type is checked by comparing its full name as text, so only methods
                // declared void get through.
                if (mi.ReturnType.ToString() != "System.Void")
                    DbC.Fail(this, "Methods with return value are not supported");
            }

            var requestId = CheckResponseFunction(methodCallMessage);
            var value = new DirectArgHelper.DirectCallValue(methodCallMessage, _binder);
            Log.Debug(this, "End Incoming DirectExecution: " + value + " Args: " + StringUtils.ArrayToStringBuilder(methodCallMessage.InArgs));

            // The request id selects the sequence to resume, and the value carries the interface
            // name, the method name and the serialized arguments.
            CoRoutine.ContinueSequence(requestId, CoDIAException.Success, value);

            //deliver a return message
            var returnMessage = new ReturnMessage(null, null, 0,
                methodCallMessage.LogicalCallContext,
                methodCallMessage);

            // The return message carries no return value and no out arguments, which fits because
            // only void methods pass the check above.
            return returnMessage;
        }
    }
}
