/*
 * Turns the offline device dataset into a print tree for the print service. The port is built on a
 * new offline session, but GetPrintData reads its parameters from the module dataset, not from
 * that session. Each section node is attached to the top node before a PrintVisitor fills it with
 * data objects. The order of these calls therefore sets the printed order of both the sections and
 * their entries. The only state a call keeps is the visitor bound to the current section node.
 */
namespace Zenlavex.Components.DeviceModel
{
  using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
  using PrireLin.Frameworks.BaseModules;
  using PrireLin.Frameworks.DataObjects.DefaultTrees;
  using PrireLin.Frameworks.DataObjects.Framework;
  using PrireLin.Services.Application.DataAccess.PrintService;
  using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
  using Zenlavex.Components.DeviceModel.Structure;
  using PrireLin.Frameworks.DataObjects;
  using Zenlavex.Components.DeviceModel;

  /// <summary>
  /// Declares the print and function execution services this port offers; no required service is
  /// declared on this class.
  /// </summary>
  [ProvidedService(typeof(IPrintServer), typeof(IPrintClient))]
  [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
  public class OfflinePrintPort : OfflinePrintPortBase
  {
    /// <summary>
    /// The base receives a new offline session object, which GetPrintData itself never reads.
    /// </summary>
    public OfflinePrintPort() : base(new SystemOfflineSession()) {}
    
    /// <summary>
    /// Builds the offline printout as a tree: a top node with General, Identification and
    /// Maintenance, PA Master Settings, Advanced Diagnostics Module and one node per segment.
    /// </summary>
    public override PrintTreenode GetPrintData()
    {
      // The as cast yields null if the container holds another type, and the first member access
      // below would then throw a NullReferenceException.
      SystemOfflineDeviceModel systemOfflineDeviceModel = ModuleDataset.DataObjectContainer as SystemOfflineDeviceModel;
      // The top node is only a container: every section below is added to it as a direct child and
      // never nested deeper.
      PrintTreenode toplevelNode = new PrintTreenode(this.ResourceManager.GetString("Sk3DeviceModel.Strings", "Print_ToplevelNode", "962a5135-e62e-4dc9-a8da-ab0c51fa18a1", "Parameter", "Print node title"), false);
      PrintTreenode generalNode = new PrintTreenode(this.ResourceManager.GetString("Sk3DeviceModel.Strings", "Print_GeneralNode", "f6264508-39a3-4fb6-9f37-f1b1c09b3561", "General", "Print node title"), false);
      toplevelNode.Subnodes.Add(generalNode);
      // A new visitor is made for each section so that data objects land under that section's
      // node.
      OfflinePrintPort.PrintVisitor printVisitor = new OfflinePrintPort.PrintVisitor(generalNode, this.ResourceManager);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.Sk3DeviceInformation.TAG);
      printVisitor.AddDataObjectToTreenode((IDataObjectBase)systemOfflineDeviceModel.ObtanorAddress.Address);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.MbpMasterSettings.NUM_MBP_SEGMENTS);
      PrintTreenode identficationMaintenanceNode = new PrintTreenode(this.ResourceManager.GetString("Sk3DeviceModel.Strings", "Print_IdentMaintenanceNode", "62e5f8d4-9868-402b-bcde-557b44e5e513", "Identification and Maintenance", "Print node title"), false);
      toplevelNode.Subnodes.Add(identficationMaintenanceNode);
      printVisitor = new OfflinePrintPort.PrintVisitor(identficationMaintenanceNode, this.ResourceManager);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.IdentificationMaintenance.LOCATION);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.IdentificationMaintenance.INSTALL_DATE);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.IdentificationMaintenance.DESCRIPTOR);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.IdentificationMaintenance.SIGNATURE);
      PrintTreenode paMasterNode = new PrintTreenode(this.ResourceManager.GetString("Sk3DeviceModel.Strings", "Print_PaMasterNode", "bdb0baef-5727-4712-828e-585c6ace9039", "PA Master Settings", "Print node title"), false);
      toplevelNode.Subnodes.Add(paMasterNode);
      printVisitor = new OfflinePrintPort.PrintVisitor(paMasterNode, this.ResourceManager);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.MbpMasterSettings.RETRY_LIMIT);
      // The watchdog is printed as two separate entries, its mode and its time, rather than as one
      // data object.
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.MbpMasterSettings.WATCHDOG.Mode);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.MbpMasterSettings.WATCHDOG.Time);
      PrintTreenode admNode = new PrintTreenode(this.ResourceManager.GetString("Sk3DeviceModel.Strings", "Print_ADMNode", "cdefc28a-8ca2-42b0-bc5c-ae4d36ffd925", "Advanced Diagnostics Module", "Print node title"), false);
      toplevelNode.Subnodes.Add(admNode);
      printVisitor = new OfflinePrintPort.PrintVisitor(admNode, this.ResourceManager);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.AdmParameters.TAG);
      printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.AdmParameters.DMA_OBSERVER_ENABLE);
      // Segment numbers are printed one-based, so index 0 shows as Segment 1.
      for (int index = 0; index < systemOfflineDeviceModel.Segment.Length; ++index)
      {
        // With an empty Segment array the loop body never runs, so the tree ends with the
        // diagnostics node; with three segments it adds nodes titled Segment 1 to Segment 3.
        PrintTreenode segmentNode = new PrintTreenode(string.Format(this.ResourceManager.GetString("Sk3DeviceModel.Strings", "Print_SegmentNode", "796da596-de47-46b4-8d81-95c3953533c5", "Segment {0}", "Print node title"), index + 1), false);
        toplevelNode.Subnodes.Add(segmentNode);
        printVisitor = new OfflinePrintPort.PrintVisitor(segmentNode, this.ResourceManager);
        printVisitor.AddDataObjectToTreenode(systemOfflineDeviceModel.Segment[index].TAG);
      }
      // Only the top node is returned, and the caller reaches the sections and their entries
      // through Subnodes.
      return toplevelNode;
    }
  }
}
