#region using

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services;
using BrinoLin.Services.AbstractService;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

#endregion

namespace PrireLin.Frameworks.Communication.DeviceModelCommunicationService
{
    /// <summary>
    /// Device model driver communication port
    /// </summary>
    /// <seealso cref="PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationClient">This module requires this client.</seealso>
    /// <seealso cref="PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceModelCommunicationServer">Provides this server.</seealso>
    [ProvidedService(typeof(IDeviceParameterMonitoringServer), typeof(IDeviceParameterMonitoringClient))]
    [ProvidedService(typeof(IDeviceModelCommunicationServer), typeof(IDeviceModelCommunicationClient))]
	public class DeviceModelCommunicationServerPort : DynamicPortBase
	{
		#region Construction

		/// <summary>
        /// Constructor for Device model driver communication port. (This doesn't get required services now, also it doesn't subscribe itself to the ModuleConfigChanged event.)
		/// </summary>
		public DeviceModelCommunicationServerPort ()
			: base (false)
		{
		}

        /// <summary>
        /// Initialize method
        /// </summary>
		protected override void Initialize ()
		{
		}

        /// <summary>
        /// Initialize Services method
        /// </summary>
		protected override void InitializeServicesRequest (RequiredServices requiredServices)
		{
			// Support for Deactivate request
			PortConnectClient.PortDeactivateRequest += new StateChangeRequestDelegate (PortDeactivateRequest);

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
            // The servers are created by the main port, so it must be a device-model main port.
            DbC.Require(this, MainPort is DeviceModelCommStaticMainPortBase, "Invalid MainPort");

            if (serviceName == typeof(IDeviceModelCommunicationServer))
            {
                // A new wrapper is made for each requesting client, all sharing the main port's
                // state machine.
                return (MainPort as DeviceModelCommStaticMainPortBase).GetCommServer(SequenceDomain, client as IDeviceModelCommunicationClient);
            }
            if (serviceName == typeof(IDeviceParameterMonitoringServer))
            {
                return (MainPort as DeviceModelCommStaticMainPortBase).GetMonitoringServer(SequenceDomain, client as IDeviceParameterMonitoringClient);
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
			// Only running coroutines are waited for; unlike the passthrough port, open
			// connections do not delay deactivation.
			DeactivateWhenNoRunningCoRoutines (requestId);
		}

		#endregion
		#endregion
	}
}
