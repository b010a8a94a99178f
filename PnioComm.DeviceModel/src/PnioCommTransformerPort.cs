/*
 * Exposes a transaction management server to child modules through a transformer that sits between
 * them and a parent transaction management server and a topology management server. Initialize
 * creates the transformer, which must happen before GetService or GetServiceClient use it.
 * InitializeServicesRequest then looks up both required services by alias. GetService hands the
 * requesting client and those two servers to the transformer and returns it. GetServiceClient
 * builds the clients for the two required ports and links the parent client's ConnectionAborted
 * event to the transformer.
 */
using System;

using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using System.Diagnostics;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using PrireLin.Frameworks.BaseModules;


namespace PnioComm.DeviceModel
{
    [RequiredService("ParentPnioCommunication", typeof(ITransactionManagementServer))]
    [RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]

    public class PnioCommTransformerPort : DeviceModelDynamicPortBase
    {
        /// <summary>
        /// These aliases must match the strings in the RequiredService attributes, because both the
        /// service lookup and GetServiceClient match on them.
        /// </summary>
        private const string TopologyManagement = "TopologyManagement";
        private const string ParentCommunication = "ParentPnioCommunication";

        /// <summary>
        /// Set by InitializeServicesRequest and null until then, or null if the returned service
        /// does not implement the interface.
        /// </summary>
        private ITransactionManagementServer _parent;
        private ITopologyManagementServer _topologyManagementServer;
        private PnioCommTransformer _transformer;

        public PnioCommTransformerPort() : base(false) { }

        protected override void Initialize()
        {
            // The transformer is given the port's SequenceDomain, and GetService and
            // GetServiceClient both use this instance without a null check.
            _transformer = new PnioCommTransformer(SequenceDomain);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // The as cast yields null instead of throwing when the looked-up object is not of the
            // expected type.
            _parent = requiredServices.GetService(ParentCommunication, typeof(ITransactionManagementServer)) as ITransactionManagementServer;
            _topologyManagementServer = requiredServices.GetService(TopologyManagement, typeof(ITopologyManagementServer)) as ITopologyManagementServer;
            // The base is told that services are ready only after both lookups have run.
            base.InitializeServicesResponse();
        }

        public override IAbstractServer GetService(Type serviceName, IAbstractClient client)
        {
            if (serviceName == typeof(ITransactionManagementServer))
            {
                // Each request passes its own client, together with the stored parent and topology
                // servers, to the same transformer instance, which is then returned as the server.
                _transformer.SetStuff(client as ITransactionManagementClient, _parent, _topologyManagementServer);
                return _transformer;
            }
            // Service types other than the transaction management server are resolved by the base.
            return base.GetService(serviceName, client);
        }

        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if (portAliasName == ParentCommunication && requestedService == typeof(ITransactionManagementServer))
            {
                // A new client is made on each call, and its ConnectionAborted event is routed to
                // the transformer so that it learns when the parent connection is lost.
                TransactionManagementClient client = new TransactionManagementClient();
                client.ConnectionAborted += _transformer.OnConnectionAborted;
                return client;
            }
            if (portAliasName == TopologyManagement && requestedService == typeof(ITopologyManagementServer))
                return new TopologyManagementClient();
            return base.GetServiceClient(portAliasName, requestedService);
        }




        #region sequence definition

        /// <summary>
        /// Runs only at execution position 0: a negative position throws as not started, and a
        /// positive one throws as already finished. It has no steps between marking the context
        /// Running and Finished, apart from an optional automatic debugger break.
        /// </summary>
        private void Sequence_ActivatePort_Impl_C4E3E5F9(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 0) { throw new ExecutionFinishedException(); }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        /// <summary>
        /// Marked as the implementation that the sequence machinery invokes. It reads the context's
        /// parameters and runs the activation body.
        /// </summary>
        [SequenceImplementationFoundAttribute]
        private void Sequence_ActivatePort_Proxy_C4E3E5F9(SequenceContext context)
        {
            object[] compilerGenerated_localParams = context.SequenceParameters;
            Sequence_ActivatePort_Impl_C4E3E5F9(context);
        }
        protected override void Sequence_ActivatePort(SequenceContext context)
        {
            SequenceFunction coroutine = new SequenceFunction(this.Sequence_ActivatePort_Proxy_C4E3E5F9);
            // A null context starts a fresh run, while a disposed one is rejected, so a finished
            // context cannot be reused.
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            context.ContextInformation.SequenceFunction = coroutine;
            object[] parameterValues = new object[]
                                {

                                };
            // Runs with an empty parameter array, because the activation sequence takes no
            // parameters.
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameterValues);
        }
        /// <summary>
        /// Follows the same position checks and Running-to-Finished transition as the activation
        /// body, with no work in between.
        /// </summary>
        private void Sequence_DeactivatePort_Impl_C8D1C6CF(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) { throw new ExecutionNotStartedException(); }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 0) { throw new ExecutionFinishedException(); }
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
        [SequenceImplementationFoundAttribute]
        private void Sequence_DeactivatePort_Proxy_C8D1C6CF(SequenceContext context)
        {
            object[] compilerGenerated_localParams = context.SequenceParameters;
            Sequence_DeactivatePort_Impl_C8D1C6CF(context);
        }
        /// <summary>
        /// Follows the same start, disposal check and empty-parameter execution as
        /// Sequence_ActivatePort, using the deactivation proxy instead.
        /// </summary>
        protected override void Sequence_DeactivatePort(SequenceContext context)
        {
            SequenceFunction coroutine = new SequenceFunction(this.Sequence_DeactivatePort_Proxy_C8D1C6CF);
            if (context == null) { context = new SequenceContext(); }
            if (context.IsDisposed()) { throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
            context.ContextInformation.SequenceFunction = coroutine;
            object[] parameterValues = new object[]
                                {

                                };
            BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, parameterValues);
        }
        #endregion


    }


}
