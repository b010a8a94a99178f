/*
 * Main port of the module. At initialization it fills the PnpbDataset with fixed device identity
 * values and a system tag taken from module configuration. It supplies a ProfinetConverter built
 * over that same dataset as the parameters adapter. Its mapping table links device-model names to
 * objects in the shadow dataset, including TopologyChanged, which the topology events server
 * increments before calling this port's UpdateDeviceModel. No channel adapters and no
 * online-access adapter are provided.
 */
using System.Collections.Generic;

using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.BasicDataObjects;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using PrireLin.Frameworks.FdtParametersAdapter;


namespace PnpbDtm.FdtAdapter
{
  [RequiredService("Messaging", typeof(IMessagingServer))] 
  [RequiredService("DataSync", typeof(IDataSynchronizationServer))] 
  public class StaticMainPort : StaticMainPortBase
  {
    #region Port Initialization

    protected override void Initialize()
    {
      // All identity arguments are constants except the last, which is read from the FdtSystemTag
      // entry of the module configuration and converted with ToString.
      ModuleDataset.Init
      (
        "HD2-GTR-4PA.PN",  // Name of the device
        "", // Vendor specific textual description
        "HD2-GTR-4PA.PN", // Order number
        "ObneRel", // Vendor name
        (ushort)0x005D,
        (ushort)0x2000, // Device type ID
        (ushort)1, // Device revision level
        true, // Device type ID assigned
        ModuleConfig["FdtSystemTag"].ToString()
      );
    }

    #endregion

    #region Channels Initialization

    #region Get-Methods

    public PnpbDataset ModuleDataset
    {
      // Yields null when the base dataset is not a PnpbDataset, and the members below dereference
      // it without a check.
      get { return (base.ModuleDataset as PnpbDataset); }
    }

    #endregion

    #region Parameter Adapter Factory Methods

    protected override IParametersAdapter GetParametersAdapter()
    {
      return new ProfinetConverter(ModuleDataset);
    }
    protected override IOnlineAccess GetOnlineAccessAdapter()
    {
      return null;
    }
    protected override void RegisterChannelParametersAdapters(ParametersServerProxy proxy)
    {
      // no channels
    }

    #endregion

    #region Mapping Tables
    public override IDictionary<string, IBasicObject> GetAdapterToDeviceModelMappingTable()
    {
      // Keys are device-model names and values are the data objects held in the shadow dataset.
      // Dictionary.Add throws on a repeated key, so each name may appear only once.
      IDictionary<string, IBasicObject> mappings = new Dictionary<string, IBasicObject>();

      mappings.Add("ProfinetAddress.NameOfStationRaw", ModuleDataset.DataObjectContainer.NameOfStation);
      mappings.Add("ProfinetAddress.ManufacturerId", ModuleDataset.DataObjectContainer.ManufacturerId);
      mappings.Add("ProfinetAddress.DeviceTypeId", ModuleDataset.DataObjectContainer.DeviceTypeId);
      mappings.Add("ProfinetAddress.LocalIndex", ModuleDataset.DataObjectContainer.LocalIndex);
      mappings.Add("ProfinetAddress.SystemTag", ModuleDataset.DataObjectContainer.SystemTag);
      // TopologyChanged is the only entry declared by PnpbShadowDataset itself; the other five
      // come from its base container.
      mappings.Add("TopologyChanged", ModuleDataset.DataObjectContainer.TopologyChanged);
      return mappings;
    }

    #endregion
    #endregion
  }
}
