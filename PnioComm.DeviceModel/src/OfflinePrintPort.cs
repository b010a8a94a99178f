/*
 * Exposes an offline port that builds a printable tree of configured devices, connects the
 * topology management service and runs an activation sequence as a coroutine. The host first calls
 * InitializeServicesRequest, which hands the topology server to the session's TopologyManagement
 * object; GetPrintData and the activation sequence later use that same object.
 * Sequence_ActivateOfflinePort stores the proxy as the context's callback and passes the context
 * to CoRoutine.ExecuteSequence. The proxy forwards to the implementation, which starts the child
 * activation, yields, and on a later entry marks the sequence finished.
 */
using System;
using System.Text;

using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using PrireLin.Frameworks.DataObjects;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Application.DataAccess.PrintService;
using PrireLin.Frameworks.BaseModules;
using PnioComm.DeviceModel.Structure;
using PnioComm.Shared;

namespace PnioComm.DeviceModel
{
  [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
  [ProvidedService(typeof(IPrintServer), typeof(IPrintClient))]
  [RequiredService("TopologyManagement", typeof(ITopologyManagementServer))]
  public class OfflinePrintPort : OfflinePrintPortBase
  {

    #region construction & initialization

    /// <summary>Create new <see cref="OfflinePrintPort"/> instance.</summary>
    public OfflinePrintPort()
      : base(new SystemOfflineSession())
    {
    }

    #endregion


    #region structure

    /// <summary>
    /// Root tree node of structure tree.
    /// </summary>
    protected SystemOfflineSession SessionDataObjectContainer
    {
      // The constructor passes a SystemOfflineSession to the base, and this cast reads it back; a
      // container of another type would give null.
      get { return base.SessionDataObjectContainer as SystemOfflineSession; }
    }


    #endregion


    #region DataPrint
    public override PrintTreenode GetPrintData()
    {
      // The root node holds one subnode for each configured device.
      PrintTreenode print = new PrintTreenode(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.RootNode.Caption", "45c1a903-81e1-4f9c-bf90-eb60e21a054c", "DTM address assignment", "na"), true);

      // Without topology management, only the captioned root node is returned, with no device
      // entries.
      if (SessionDataObjectContainer.TopologyManagement != null)
      {
        // create subnodes and parameters
        foreach (ConfiguredDtm device in SessionDataObjectContainer.TopologyManagement.ConfiguredDtms.Value)
        {
          // The device's FdtTag fills the {0} placeholder, so each subnode is labelled with its
          // own tag.
          PrintTreenode deviceNode = print.AddSubNode(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.DeviceNode.Tag.Label", "e37fb65f-ebcf-41af-b90f-f36cc011c63e", "Tag: {0}", "Label for device node. {0} is placeholder for device tag", device.FdtTag));

          // Name of station, IP address, device type and manufacturer are added for every device.
          // Subnet mask, gateway and MAC address are added only when they are present.
          deviceNode.AddParameters(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.NameOfStation.Label", "e360d308-478e-4d9f-8377-60c356531cda", "Name of Station", "na"), String.Empty, String.Empty, null, null, new StringValue(device.NameOfStation));

          deviceNode.AddParameters(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.IpAddress.Label", "de941c71-3276-4cf7-b32d-7a0e8403e9d2", "IP address", "na"), String.Empty, String.Empty, null, null, new StringValue(device.Ip.ToString()));

          if (device.SubnetMask != null)
            deviceNode.AddParameters(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.SubnetMask.Label", "dd6849e9-be49-4b0c-ae72-8bd3d787d6a4", "Subnet mask", "na"), String.Empty, String.Empty, null, null, new StringValue(device.SubnetMask.ToString()));

          if (device.DefaultGateway != null)
            deviceNode.AddParameters(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.DefaultGateway.Label", "0633b941-3189-4cc6-9bc5-73a7dc6e8ba3", "Default gateway", "na"), String.Empty, String.Empty, null, null, new StringValue(device.DefaultGateway.ToString()));

          // MacAddress is nullable, so HasValue guards the read of Value; the address is written
          // with ':' between its parts.
          if (device.MacAddress.HasValue)
            deviceNode.AddParameters(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.MacAddress.Label", "a61e2793-939d-4507-b191-961c34321395", "MAC address", "na"), String.Empty, String.Empty, null, null, new StringValue(device.MacAddress.Value.ToString(':', true)));

          deviceNode.AddParameters(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.DeviceType.Label", "57b0c485-3a2e-46a2-9e6b-4c2acc6023b9", "Device type", "na"), String.Empty, String.Empty, null, null, new StringValue(device.DeviceType));

          deviceNode.AddParameters(ResourceManager.GetString("PnioComm.DeviceModel.Strings", "FdtPrint.Manufacturer.Label", "dd26c77d-219e-4e9e-9789-24e1050364bd", "Manufacturer", "na"), String.Empty, String.Empty, null, null, new StringValue(device.Manufacturer));
        }
      }
      return print;
    }

    #endregion

    #region service access

    protected override void InitializeServicesRequest(BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.RequiredServices requiredServices)
    {
      // The server is looked up under the same alias that the RequiredService attribute declares.
      // The `as` cast gives null if the returned object does not implement
      // ITopologyManagementServer.
      SessionDataObjectContainer.TopologyManagement.Init(requiredServices.GetService("TopologyManagement", typeof(ITopologyManagementServer)) as ITopologyManagementServer);

      // The response is sent only after Init has run, so the base learns that services are ready
      // once topology management already holds its server.
      InitializeServicesResponse();
    }
    protected override BrinoLin.Services.AbstractService.IAbstractClient InternalGetServiceClient(string portAliasName, System.Type requestedService)
    {
      // Both the alias and the interface type must match for the topology client to be created;
      // every other request goes to the base class.
      if (portAliasName == "TopologyManagement" && requestedService == typeof(BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService.ITopologyManagementServer))
        return new BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClient();

      return base.InternalGetServiceClient(portAliasName, requestedService);

    }
    #endregion

    #region users interface serivce

    #region ActivateOfflinePort

    /// <summary>
    /// Activates the offline port.
    /// </summary>
    protected override void Sequence_ActivateOfflinePort(SequenceContext context)
    {
      // The coroutine engine calls back into the proxy rather than the implementation directly.
      SequenceFunction callback = new SequenceFunction(Sequence_ActivateOfflinePort_Proxy_409FB45F);

      // A null context starts a fresh sequence with a new context.
      if (context == null)
      {
        context = new SequenceContext();
      }
      // A finished sequence cannot be resumed with its old context, because that context is
      // disposed.
      if (context.IsDisposed())
      {
        throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      }
      context.ContextInformation.SequenceFunction = callback;
      // The activation sequence takes no arguments, so the parameter array is empty.
      object[] parameter = new object[] {
	    };
      CoRoutine.ExecuteSequence(context, parameter);
    }

    /// <summary>
    /// <see cref = "OfflinePrintPort::Sequence_ActivateOfflinePort"/>
    /// </summary>
    [SequenceImplementationFound()]
    private void Sequence_ActivateOfflinePort_Proxy_409FB45F(SequenceContext context)
    {
      object[] parameter = context.SequenceParameters;
      Sequence_ActivateOfflinePort_Impl_409FB45F(context);
    }

    /// <summary>
    /// Implementation of the <see cref="OfflinePrintPort::Sequence_ActivateOfflinePort"/>
    /// </summary>
    private void Sequence_ActivateOfflinePort_Impl_409FB45F(SequenceContext context)
    {
      // A negative position means the engine has not started the sequence yet.
      if (context.ExecutionPosition < 0)
        throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

      // Position 1 is the resume point after the yield. Any other non-negative position runs the
      // start-up block below.
      if (context.ExecutionPosition != 1)
      {
        // Positions above 1 belong to a sequence that has already completed.
        if (context.ExecutionPosition > 1)
          throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();

        // This is a diagnostic hook that can stop in the debugger at each step.
        if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
          System.Diagnostics.Debugger.Break();

        // Activation runs in a child context, so the topology step takes part in this sequence's
        // execution as a nested sequence.
        SessionDataObjectContainer.TopologyManagement.Sequence_Activate(context.NewChild());

        context.Yield();

        // When WaitForResponse(1) returns true, the method exits here. The next entry, at position
        // 1, skips this block and goes straight to the finishing steps.
        if (context.WaitForResponse(1))
          return;
        context.BreakAfterYield = true;
      }

      if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
        System.Diagnostics.Debugger.Break();

      // Marking the state Finished ends the sequence; any later entry with a position above 1
      // throws.
      context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
    }

    #endregion

    #endregion
  }
}
