/*
 * Declares a scanning port that provides the scanning server and client services and needs
 * topology management plus two communication services chosen by alias. InitializeServicesRequest
 * builds the ScanningServer from this module's context and then defers to the base class.
 */
using BrinoLin.Frameworks.DeviceApplicationModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;

using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;


namespace Calveto.Dortador.FdtAdapter
{
    [ProvidedService( typeof(IFdt121ScanningServer), typeof(IFdt121ScanningClient) )] 
    [DynamicRequiredService( PnioCommunicationServiceAlias, typeof(IDeviceModelCommunicationServer) )]
    [RequiredService( "TopologyManagement", typeof(ITopologyManagementServer) )]
    [DynamicRequiredService( PbCommunicationServiceAlias, typeof(ITransactionManagementServer))]
    public class ScanningPort : ScanningPortBase 
    {
		/// <summary>
		/// These aliases appear both in the DynamicRequiredService attributes and in the
		/// ScanningServer constructor, so keeping them as constants keeps the two uses matched.
		/// </summary>
		private const string PnioCommunicationServiceAlias = "PnioDmComm";
		private const string PbCommunicationServiceAlias = "PbTransactionManagement";


		protected override void Initialize()
		{
		}


        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // _scanningServer is assigned before base.InitializeServicesRequest is entered;
            // MainPort is cast with as, so a main port that is not a StaticMainPort is passed as
            // null.
            _scanningServer = new ScanningServer(
                SequenceDomain,
                ApplicationServer,
                PnioCommunicationServiceAlias,
				PbCommunicationServiceAlias,
                ModuleName,
                MainPort as StaticMainPort
                );
                
            base.InitializeServicesRequest(requiredServices);
        }
    }
}
