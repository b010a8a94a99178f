/*
 * Translates FDT communication traffic for a child port by routing each call to a per-protocol
 * translation server. When the port is activated, a sequence requests one dynamic translation
 * service for each protocol in _allProtocols and stores the results by protocol name. When the
 * port is deactivated, a sequence waits for SequenceDomain to drain, clears the stored servers and
 * releases the dynamic services. Both sequences are resumable coroutines that keep their stage in
 * ExecutionPosition and save their locals on the context while suspended. GetService shares the
 * stored servers with every FdtCommunicationTranslationServer it creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Application.Communication.FdtCommunicationTranslationService;
using PrireLin.Services.Extensions.Fdt.Implementation.Communication.FdtCommunicationTranslationService;
using BrinoLin.Services.Extension.Fdt.Implementation.Clients.Application.Communication.FdtCommunicationTranslationService;

namespace PrireLin.Components.FdtProtocolSplitter
{
    /// <summary>
    /// The port provides the translation server interface to its clients, and also supplies clients
    /// for the translation servers it requests itself.
    /// </summary>
    [ProvidedService(typeof(IFdtCommunicationTranslationServer), typeof(IFdtCommunicationTranslationClient))]
    public class ChildTranslationPort : FdtProtocolSplitterPortBase
    {
        /// <summary>
        /// Each protocol name is appended to this prefix to build its dynamic service alias; for
        /// _allProtocols ["A","B"] the aliases are "Translation.A" and "Translation.B".
        /// </summary>
        private const string TranslationServicePortAliasPrefix = "Translation.";
        /// <summary>
        /// Keyed by bare protocol name. It is filled when the port activates and cleared when it
        /// deactivates; Dictionary.Add throws on a repeated key, so it must not already hold a
        /// protocol when activation fills it.
        /// </summary>
        private readonly Dictionary<string, IFdtCommunicationTranslationServer> _translationServers = new Dictionary<string, IFdtCommunicationTranslationServer>();

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Every request gets a fresh context. Activation runs in SequenceDomain and
            // deactivation runs in SequenceDomainShutdown.
            PortConnectClient.PortActivateRequest += id => Sequence_ActivatePort(new SequenceContext(SequenceDomain), id);
            PortConnectClient.PortDeactivateRequest += id => Sequence_DeactivatePort(new SequenceContext(SequenceDomainShutdown), id);
            // Initialization reports completion right away; the services are only requested later,
            // when the port is activated.
            InitializeServicesResponse();
        }

        private void Sequence_ActivatePort_Impl_A52D375F(SequenceContext context, int id)
        {
            // These locals live across a suspension, so they are pushed onto the context before it
            // yields and popped again when it resumes.
            List<DynamicRequiredServiceAttribute> dynamicServices = null;
            string protocol = null;
            RequiredServices requiredServices = null;
            string currentProtocol = null;
            List<string>.Enumerator protocolEnumerator = default(List<string>.Enumerator);
            List<string>.Enumerator serverEnumerator = default(List<string>.Enumerator);

            // A negative position means the sequence was never started through
            // CoRoutine.ExecuteSequence.
            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                // Locals are popped in the reverse of the push order used before suspending.
                serverEnumerator = (List<string>.Enumerator)context.PopObject();
                protocolEnumerator = (List<string>.Enumerator)context.PopObject();
                currentProtocol = (string)context.PopObject();
                requiredServices = (RequiredServices)context.PopObject();
                protocol = (string)context.PopObject();
                dynamicServices = (List<DynamicRequiredServiceAttribute>)context.PopObject();
            }

            // Stage 0 builds the request. Any position above 1 means the sequence has already
            // finished.
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                {
                    throw new ExecutionFinishedException();
                }
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                // Builds one DynamicRequiredServiceAttribute per protocol, all typed as
                // IFdtCommunicationTranslationServer.
                dynamicServices = new List<DynamicRequiredServiceAttribute>();
                protocolEnumerator = _allProtocols.GetEnumerator();
                try
                {
                    while (protocolEnumerator.MoveNext())
                    {
                        protocol = protocolEnumerator.Current;
                        dynamicServices.Add(new DynamicRequiredServiceAttribute(TranslationServicePortAliasPrefix + protocol, typeof(IFdtCommunicationTranslationServer)));
                    }
                }
                finally
                {
                    protocolEnumerator.Dispose();
                }
                // The child sequence requests the services. If WaitForResponse(1) returns true,
                // the sequence suspends at stage 1 after saving its state and id. Otherwise it
                // sets BreakAfterYield and runs straight on into the stage-1 code.
                Sequence_GetDynamicServices(context.NewChild(), dynamicServices.ToArray());
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(dynamicServices);
                    context.PushObject(protocol);
                    context.PushObject(requiredServices);
                    context.PushObject(currentProtocol);
                    context.PushObject(protocolEnumerator);
                    context.PushObject(serverEnumerator);
                    context.SequenceParameters[0] = id;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                Debugger.Break();
            }
            // The child's result is checked before it is read as RequiredServices.
            DbC.AssertResponseSuccess(this, context);
            requiredServices = context.ExecutionResult.ToObject() as RequiredServices;
            serverEnumerator = _allProtocols.GetEnumerator();
            try
            {
                // Each protocol is looked up again under its own alias. Because of the `as` cast,
                // a service that is not an IFdtCommunicationTranslationServer is stored as null.
                while (serverEnumerator.MoveNext())
                {
                    currentProtocol = serverEnumerator.Current;
                    _translationServers.Add(currentProtocol, requiredServices.GetService(TranslationServicePortAliasPrefix + currentProtocol, typeof(IFdtCommunicationTranslationServer)) as IFdtCommunicationTranslationServer);
                }
            }
            finally
            {
                serverEnumerator.Dispose();
            }
            // The activation reply is sent only after every protocol has an entry.
            PortConnectClient.PortActivateResponse(id, CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// The proxy is the entry point the coroutine runner calls; it unpacks the id from the
        /// stored parameters.
        /// </summary>
        [SequenceImplementationFound]
        private void Sequence_ActivatePort_Proxy_A52D375F(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_ActivatePort_Impl_A52D375F(context, (int)parameters[0]);
        }

        private void Sequence_ActivatePort(SequenceContext context, int id)
        {
            SequenceFunction func = Sequence_ActivatePort_Proxy_A52D375F;
            // A null context is replaced by a new one. A disposed context cannot be reused and
            // throws.
            context = context ?? new SequenceContext();
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = func;
            // The id travels in SequenceParameters[0]. The implementation rewrites it there before
            // each suspension so that the proxy can pass it again on resume.
            object[] sequenceParameters = new object[1] { id };
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        private void Sequence_DeactivatePort_Impl_C0B2BCE4(SequenceContext context, int id)
        {
            WaitSequenceDomainEmpty waitSequenceDomainEmpty = null;

            if (context.ExecutionPosition < 0)
            {
                throw new ExecutionNotStartedException();
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

            if (context.ExecutionPosition != 0)
            {
                waitSequenceDomainEmpty = (WaitSequenceDomainEmpty)context.PopObject();
            }

            // There are three stages: 0 waits for the domain to drain, 1 releases the services,
            // and 2 sends the reply. Positions above 2 throw.
            if (context.ExecutionPosition != 2)
            {
                if (context.ExecutionPosition != 1)
                {
                    if (context.ExecutionPosition > 2)
                    {
                        throw new ExecutionFinishedException();
                    }
                    if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    {
                        Debugger.Break();
                    }
                    // Waits until no sequences remain in SequenceDomain, the domain that the
                    // translation servers built by GetService run in, before their lookup table is
                    // emptied.
                    waitSequenceDomainEmpty = new WaitSequenceDomainEmpty(SequenceDomain);
                    waitSequenceDomainEmpty.Sequence_WaitUntilDomainEmpty(context.NewChild());
                    context.Yield();
                    if (context.WaitForResponse(1))
                    {
                        context.PushObject(waitSequenceDomainEmpty);
                        context.SequenceParameters[0] = id;
                        return;
                    }
                    context.BreakAfterYield = true;
                }

                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                {
                    Debugger.Break();
                }
                // The table is emptied before the dynamic services are released, so it holds no
                // entries for released services; this also lets a later activation add the same
                // protocols again.
                _translationServers.Clear();
                Sequence_ReleaseDynamicServices(context.NewChild());
                context.Yield();
                // The sequence suspends at stage 2 if the release has not completed yet; otherwise
                // it falls through to the reply.
                if (context.WaitForResponse(2))
                {
                    context.PushObject(waitSequenceDomainEmpty);
                    context.SequenceParameters[0] = id;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            {
                Debugger.Break();
            }
            // The deactivation reply is sent only after the release step has been passed.
            PortConnectClient.PortDeactivateResponse(id, CoDIAException.Success);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_DeactivatePort_Proxy_C0B2BCE4(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DeactivatePort_Impl_C0B2BCE4(context, (int)parameters[0]);
        }

        private void Sequence_DeactivatePort(SequenceContext context, int id)
        {
            SequenceFunction func = Sequence_DeactivatePort_Proxy_C0B2BCE4;
            context = context ?? new SequenceContext();
            if (context.IsDisposed())
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = func;
            object[] sequenceParameters = new object[1] { id };
            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            // A new server is created for each caller, with a TranslationProtocolSplitter built
            // from the stored servers and the namespace-to-protocol map. If the client is not an
            // IFdtCommunicationTranslationClient, null is passed in its place.
            if (serviceName == typeof(IFdtCommunicationTranslationServer))
            {
                return new FdtCommunicationTranslationServer(SequenceDomain, new TranslationProtocolSplitter(_translationServers, _namespaceToProtocolMap), client as IFdtCommunicationTranslationClient);
            }
            return base.GetService(serviceName, client);
        }

        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            // This serves the port's own "Translation." requests made during activation; the alias
            // is not checked, so every request for this type gets a new
            // FdtCommunicationTranslationClient.
            if (requestedService == typeof(IFdtCommunicationTranslationServer))
            {
                return new FdtCommunicationTranslationClient();
            }
            return base.GetServiceClient(portAliasName, requestedService);
        }
    }
}
