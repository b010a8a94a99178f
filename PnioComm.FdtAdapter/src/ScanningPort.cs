/*
 * Chooses the scanning server this port hosts: Initialize checks the module configuration and
 * stores either a ScanningServer2 or a ScanningServer in _scanningServer, both built for the
 * port's SequenceDomain.
 */
using System;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using PrireLin.Frameworks.FdtParametersAdapter.Fdt121Scanning;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;
using BrinoLin.Infrastructure;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;

namespace PnioComm.FdtAdapter
{
	[ProvidedService(typeof(IFdt121ScanningServer), typeof(IFdt121ScanningClient))]
	[RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
	public class ScanningPort
		: ScanningPortBase
	{
        protected override void Initialize()
		{
            // Only whether the UseProfinetSupportV2 entry is present is tested, not its value;
            // without the entry the older ScanningServer is created.
            if (ModuleConfig.Contains("UseProfinetSupportV2"))
            {
                _scanningServer = new ScanningServer2(SequenceDomain);
            }
            else
            {
                _scanningServer = new ScanningServer(SequenceDomain);
            }
		}
	}
}
