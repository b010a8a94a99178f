/*
 * Supplies the host side that a module built with the module builder talks to, so that the module
 * can run inside a test. Both host objects derive from ServiceBase and get a DirectCallProvider,
 * which carries out every call at once on the calling thread through reflection. LifetimeClient
 * turns each lifetime response into a line of Responses that tests can compare, while
 * ApplicationServer accepts every request and answers none.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Remoting;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.ApplicationService;
using BrinoLin.Services.Infrastructure.Base.ServiceProvider;
using BrinoLin.Services.Infrastructure.Base.SystemFailureService;
using BrinoLin.Services.Infrastructure.ModuleLifetimeService;

namespace ModuleBuilder.Tests
{
    // What the device application server gives a module: it carries the module's calls to the
    // target object (here in the same thread) ...
    internal sealed class DirectCallProvider : IRemoteServiceCallProvider
    {
        /// <summary>
        /// The method named in the message is invoked on targetObject with the message's arguments;
        /// any return value is dropped, since Invoke returns void.
        /// </summary>
        public void Invoke(MarshalByRefObject targetObject, IMethodCallMessage methodCallMessage, string objectName, ISystemFailureClient sysFailClient)
        {
            try
            {
                methodCallMessage.MethodBase.Invoke(targetObject, methodCallMessage.Args);
            }
            catch (TargetInvocationException e)
            {
                // Reflection wraps whatever the method throws; rethrowing the inner exception
                // gives callers the module's own exception type.
                throw e.InnerException;
            }
        }
    }

    // ... and receives the module's responses.
    internal sealed class LifetimeClient : ServiceBase, IModuleLifetimeClient
    {
        /// <summary>
        /// One line per response, in arrival order, e.g. "Activate 3 ok", or "Initialize 1 failed:
        /// " followed by the result's message.
        /// </summary>
        public readonly List<string> Responses = new List<string>();

        /// <summary>
        /// Set in the constructor, so every instance carries its calls through DirectCallProvider.
        /// </summary>
        public LifetimeClient() { RemoteServiceCallProvider = new DirectCallProvider(); }

        private void add(string name, int requestId, CoDIAException result)
        {
            // A result for which IsSuccess holds gives " ok"; any other result gives " failed: "
            // and its message, so a failure's text ends up in the line the test compares.
            Responses.Add(name + " " + requestId + (result.IsSuccess() ? " ok" : " failed: " + result.Message));
        }

        public void InitializeModuleResponse(int requestId, CoDIAException result, IApplicationClient applicationServiceClient) { add("InitializeModule", requestId, result); }
        public void InitializeResponse(int requestId, CoDIAException result) { add("Initialize", requestId, result); }
        public void ActivateResponse(int requestId, CoDIAException result) { add("Activate", requestId, result); }
        public void DeactivateResponse(int requestId, CoDIAException result) { add("Deactivate", requestId, result); }
        public void StopResponse(int requestId, CoDIAException result) { add("Stop", requestId, result); }
        public void ReleasePortsResponse(int requestId, CoDIAException result) { add("ReleasePorts", requestId, result); }
        public void ReleaseResponse(int requestId, CoDIAException result) { add("Release", requestId, result); }
        public void SetDefaultDataResponse(int requestId, CoDIAException result) { add("SetDefaultData", requestId, result); }
        /// <summary>
        /// The returned data, encoding version and format are not recorded; only the name, id and
        /// outcome are.
        /// </summary>
        public void GetPersistentDataResponse(int requestId, CoDIAException result, byte[] data, int dataEncodingVersion, int dataEncodingFormat) { add("GetPersistentData", requestId, result); }
        public void SetPersistentDataResponse(int requestId, CoDIAException result) { add("SetPersistentData", requestId, result); }
        /// <summary>
        /// Dirty notifications add no line, so they never change the expected sequence.
        /// </summary>
        public void DirtyNotification(string additionalInfo) { }
        public void OpenPortResponse(int requestId, CoDIAException result, int portId) { add("OpenPort", requestId, result); }
        public void ClosePortResponse(int requestId, CoDIAException result) { add("ClosePort", requestId, result); }
        public void GetServiceResponse(int requestId, CoDIAException result, IAbstractServer serviceServer) { add("GetService", requestId, result); }
        public void ReleaseServiceResponse(int requestId, CoDIAException result) { add("ReleaseService", requestId, result); }
        /// <summary>
        /// Carries no request id, so the line is only "FatalError" and the message.
        /// </summary>
        public void FatalErrorNotification(string moduleId, CoDIAException fatalError) { Responses.Add("FatalError " + fatalError.Message); }
    }

    internal sealed class ApplicationServer : ServiceBase, IApplicationServer
    {
        public ApplicationServer() { RemoteServiceCallProvider = new DirectCallProvider(); }

        /// <summary>
        /// Every request is accepted and dropped with no response, so a module waiting for a port,
        /// service, timer or delay answer from this server never gets one.
        /// </summary>
        public void LookupAttributeRequest(int requestId, string requester, string moduleName, string attributeName) { }
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName) { }
        public void OpenPortRequest(int requestId, string requesterModuleId, string portName, PortInitializationData portInitData) { }
        public void ClosePortRequest(int requestId, int portId) { }
        public void GetServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName, IAbstractClient serviceClient) { }
        public void ReleaseServiceRequest(int requestId, int portId, string requesterModuleId, string portName, Type serviceName) { }
        public void StartTimerRequest(int requestId, string requesterModuleId, TimeSpan dueDelay, TimeSpan interval, int payLoad) { }
        public void StopTimerRequest(int requestId, string requesterModuleId, int timerId) { }
        public void DelayRequest(int requestId, string requesterModuleId, TimeSpan dueTime) { }
        public void SynchronizeRequest(int requestId, string requesterModuleId) { }
    }
}
