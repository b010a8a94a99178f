#region using

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Infrastructure.Helper;
using System.Collections.Generic;

#endregion

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService
{
	/// <summary>
	/// Passthrough port. Serves messages from one (external) port directly to the MainPort, bypassing the external module.
	/// </summary>
	/// <seealso cref="PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient">This module requires this client.</seealso>
	/// <seealso cref="PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer">Provides this server.</seealso>
	/// <seealso cref="CoDIA.Services.Application.Communication.TransactionManagementService.ITransactionManagementClient">This module requires this client.</seealso>
	/// <seealso cref="CoDIA.Services.Application.Communication.TransactionManagementService.ITransactionManagementServer">Provides this server.</seealso>
    [ProvidedService(typeof(ITransactionManagementServer), typeof(ITransactionManagementClient))]
    [ProvidedService(typeof(IDeviceModelCommunicationServer), typeof(IDeviceModelCommunicationClient))]
	public sealed class PassthroughPort : DynamicPortBase
	{
        // Passthrough server
        private DeviceModelCommunicationPassthroughServer _dmcServer = null;
        // Passthrough server
        private TransactionManagementPassthroughServer _tmServer = null;
        // All passthrough servers created by this port
        private readonly List<DeviceModelCommunicationPassthroughServer> _dmcServers = new List<DeviceModelCommunicationPassthroughServer>();
        // All passthrough servers created by this port
        private readonly List<TransactionManagementPassthroughServer> _tmServers = new List<TransactionManagementPassthroughServer>();
		// SequenceIdentifier during shutdown waiting sequence.
		private int _shutdownRequestIdentifier = -1;

        /// <summary>
        /// Constructor for Passthrough Port. (This doesn't get required services now, also it doesn't subscribe itself to the ModuleConfigChanged event.)
        /// </summary>
        public PassthroughPort()
            : base(false)
        {
        }

        /// <summary>
        /// Initialize method
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Initialize Services method
        /// </summary>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Support for Deactivate request
            PortConnectClient.PortDeactivateRequest += new StateChangeRequestDelegate(PortDeactivateRequest);

			// This port needs no required services; it only registers for deactivation.
			InitializeServicesResponse ();
        }

        /// <summary>
        /// Get service method
        /// </summary>
        /// <param name="serviceName">Requested service name</param>
        /// <param name="client">Client requesting the service</param>
        /// <returns>Service server instance</returns>
        public override IAbstractServer GetService(System.Type serviceName, IAbstractClient client)
        {
            // Passthrough servers register with the main port, so this port only works inside a
            // device-model main-port module.
            DbC.Require(this, MainPort is DeviceModelCommStaticMainPortBase, "Invalid MainPort");

            if (serviceName == typeof(IDeviceModelCommunicationServer))
            {
                // Each request replaces the previously held server. Every created server is also
                // kept so that shutdown waits on all of them.
                _dmcServer = new DeviceModelCommunicationPassthroughServer(SequenceDomain, client as IDeviceModelCommunicationClient);
                _dmcServers.Add(_dmcServer);
                (MainPort as DeviceModelCommStaticMainPortBase).AddPassthroughServer(_dmcServer);
                return _dmcServer;
            }
            if (serviceName == typeof(ITransactionManagementServer))
            {
                _tmServer = new TransactionManagementPassthroughServer(SequenceDomain, client as ITransactionManagementClient);
                _tmServers.Add(_tmServer);
                (MainPort as DeviceModelCommStaticMainPortBase).AddPassthroughServer(_tmServer);
                return _tmServer;
            }

            return base.GetService(serviceName, client);
        }

        #region Shutdown handling

        /// <summary>
		/// Wrapper for request for 'PortDeactivateRequest'
		/// </summary>
		/// <param name="requestId">Request identifier for response handling</param>
        private void PortDeactivateRequest(int requestId)
		{
            // Unlike the server port, deactivation also waits for the passthrough connections to
            // close.
            DeactivateWhenNoRunningCoRoutinesAndAllConnectionsClosed(requestId);
		}

		/// <summary>
		/// This method listens to the ModuleDeactivateRequest event and triggers sending an ModuleDeactivateResponse
		/// as soon as no CoRoutine is running anymore
		/// </summary>
		/// <param name="requestId">Request Identifier that must be given as a parameter to the response method</param>
		private void DeactivateWhenNoRunningCoRoutinesAndAllConnectionsClosed (int requestId)
		{
			CoDIAThreadHelper.AssertInCoDIAThread ();

			// Runs in the shutdown sequence domain. Waiting inside this port's own domain would
			// mean the domain could never become empty.
			Sequence_WaitSequenceDomainEmptyAndAllConnectionsClosed (new SequenceContext (SequenceDomainShutdown), requestId);
		}

		private void ConnectionClosedEvent ()
		{
			// -1 means no shutdown wait is pending, so connection-close events outside shutdown
			// are ignored.
			if (_shutdownRequestIdentifier != -1) CoRoutine.ContinueSequence (_shutdownRequestIdentifier);
		}

		private bool AllServerConnectionsClosed ()
		{
			foreach (DeviceModelCommunicationPassthroughServer server in _dmcServers) if (!server.AllConnectionsClosed) return false;
			foreach (TransactionManagementPassthroughServer server in _tmServers) if (!server.AllConnectionsClosed) return false;
			return true;
		}

		[SequenceDefinition]
		private void Sequence_WaitSequenceDomainEmptyAndAllConnectionsClosed (SequenceContext context,
			int requestId)
		{
			WaitSequenceDomainEmpty waitSequenceDomainEmpty = null;

			if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context)) System.Diagnostics.Debugger.Break ();

			// After each wait, every condition is checked again, because sequences can start and
			// connections can remain open while the other wait is in progress.
			while (!AllServerConnectionsClosed () || CoRoutine.SequenceDomains.GetSequencesCount (SequenceDomain) != 0)
			{
				if (CoRoutine.SequenceDomains.GetSequencesCount (SequenceDomain) != 0)
				{
	                Log.Info(this, "There are running CoRoutines in the SequenceDomain of this DAM. Waiting for CoRoutines to finish.");

					waitSequenceDomainEmpty = new WaitSequenceDomainEmpty (SequenceDomain);
					waitSequenceDomainEmpty.Sequence_WaitUntilDomainEmpty (context.NewChild ());
					context.Yield ();
					// Resumable coroutine pattern: when the child has not finished yet, local
					// state and parameters are saved and the method returns; it re-enters at this
					// point later.
					if (context.WaitForResponse (1))
					{
						context.PushObject (waitSequenceDomainEmpty);
						context.SequenceParameters[0] = requestId;
						return;
					}
					context.BreakAfterYield = true;

					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context)) System.Diagnostics.Debugger.Break ();
				}

				if (!AllServerConnectionsClosed ())
				{
					// Subscribing only while waiting means a connection close resumes exactly this
					// sequence through _shutdownRequestIdentifier.
					foreach (DeviceModelCommunicationPassthroughServer server in _dmcServers) server.ConnectionClosedEvent += ConnectionClosedEvent;
					foreach (TransactionManagementPassthroughServer server in _tmServers) server.ConnectionClosedEvent += ConnectionClosedEvent;

					_shutdownRequestIdentifier = context.RequestIdentifier;
					context.Yield ();
					if (context.WaitForResponse (2))
					{
						context.PushObject (waitSequenceDomainEmpty);
						context.SequenceParameters[0] = requestId;
						return;
					}
					context.BreakAfterYield = true;

					if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak (context)) System.Diagnostics.Debugger.Break ();

					// Unsubscribed after resuming so handlers do not pile up across loop passes,
					// and the identifier is reset so later closes are ignored.
					foreach (DeviceModelCommunicationPassthroughServer server in _dmcServers) server.ConnectionClosedEvent -= ConnectionClosedEvent;
					foreach (TransactionManagementPassthroughServer server in _tmServers) server.ConnectionClosedEvent -= ConnectionClosedEvent;
					_shutdownRequestIdentifier = -1;
				}
			}

			CoDIAThreadHelper.AssertInCoDIAThread();
			// Success is reported only when no sequences are running and all connections are
			// closed.
			PortConnectClient.PortDeactivateResponse (requestId, BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);
			context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
		}
		#endregion
	}
}
