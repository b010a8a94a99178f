/*
 * Scanning port that provides the FDT 1.2.1 scanning service. While handling the
 * service-initialization request, it builds a ScanningServer from this port's sequence domain,
 * application server and module name, plus the two dynamic service aliases. It then hands the
 * request to the base handling. The port needs no setup of its own in Initialize.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;


namespace PnpbDtm.FdtAdapter
{
  [RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
  [DynamicRequiredService("PnioDmComm", typeof(IDeviceModelCommunicationServer))]
  [DynamicRequiredService("PbTransactionManagement", typeof(ITransactionManagementServer))]
  [ProvidedService(typeof(IFdt121ScanningServer), typeof(IFdt121ScanningClient))]
  public class ScanningPort : ScanningPortBase
  {
    /// <summary>
    /// These values repeat the aliases in the DynamicRequiredService attributes above, so both must
    /// be changed together.
    /// </summary>
    private const string PnioCommunicationServiceAlias = "PnioDmComm";
    private const string PbCommunicationServiceAlias = "PbTransactionManagement";

    #region Port Initialization

    protected override void Initialize()
    {
    }

    protected override void InitializeServicesRequest(RequiredServices /*output*/requiredServices)
    {
      // The server is created before the base call runs. A new ScanningServer replaces any earlier
      // one each time this request arrives.
      _scanningServer = new ScanningServer(SequenceDomain, ApplicationServer,
        PnioCommunicationServiceAlias,
        PbCommunicationServiceAlias,
        ModuleName);

      base.InitializeServicesRequest(requiredServices);
    }

    #endregion
  }
}
