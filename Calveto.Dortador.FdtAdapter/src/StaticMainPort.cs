/*
 * Sets up the module's main port. Initialize looks up device-type constants from the DeviceTypeId
 * config attribute and fills the dataset with them and the FdtSystemTag config value. The dataset
 * then feeds the ProfinetConverter parameters adapter and the table mapping adapter names to data
 * objects. No online access adapter and no channel parameter adapters are supplied.
 */
using PrireLin.Frameworks.FdtParametersAdapter;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using Calveto.Dortador.Shared;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;



namespace Calveto.Dortador.FdtAdapter
{
    [RequiredService("Messaging", typeof(IMessagingServer))]
	[RequiredService( "DataSync", typeof(IDataSynchronizationServer) )] 
    public class StaticMainPort : StaticMainPortBase
    {
        protected override void Initialize()
        {
            // The config value selects the constants object, whose Name and DeviceTypeId are both
            // passed to the dataset below.
            string deviceTypeId = GetConfigAttribute("DeviceTypeId");
            DortadorConst.DortadorDeviceTypeConstBase deviceTypeConsts = DortadorConst.GetDeviceTypeConsts(deviceTypeId);
            
            // The device type name fills both the first and third arguments, and the second is an
            // empty string.
            ModuleDataset.Init(
                deviceTypeConsts.Name,
                "",
                deviceTypeConsts.Name,
                "Dordevel+Quadalio",
                93,
                deviceTypeConsts.DeviceTypeId,
                1,
                true,
                ModuleConfig["FdtSystemTag"].ToString()
                );
        }

		
        public DortadorDataset ModuleDataset
        {
            // Cast with as, so this is null when the base dataset is not an DortadorDataset.
            get{ return ( base.ModuleDataset as DortadorDataset ); }
        }

        protected override PrireLin.Frameworks.FdtParametersAdapter.IParametersAdapter GetParametersAdapter()
        {
            return new ProfinetConverter(ModuleDataset);
        }

        protected override IOnlineAccess GetOnlineAccessAdapter()
        {
            return null;
        }

        protected override void RegisterChannelParametersAdapters(ParametersServerProxy proxy)
        {
        }

        /// <summary>
        /// A new dictionary is built on each call. If the base dataset is not a DortadorDataset,
        /// ModuleDataset is null and reading DataObjectContainer throws. Dictionary.Add throws on a
        /// repeated key, so each key must appear once.
        /// </summary>
        public override System.Collections.Generic.IDictionary<string, IBasicObject> GetAdapterToDeviceModelMappingTable()
        {
            System.Collections.Generic.Dictionary<string, IBasicObject> mapping = new System.Collections.Generic.Dictionary<string, IBasicObject>();

            mapping.Add("ProfinetAddress.NameOfStationRaw", ModuleDataset.DataObjectContainer.NameOfStation);
            mapping.Add("ProfinetAddress.ManufacturerId", ModuleDataset.DataObjectContainer.ManufacturerId);
            mapping.Add("ProfinetAddress.DeviceTypeId", ModuleDataset.DataObjectContainer.DeviceTypeId);
            mapping.Add("ProfinetAddress.LocalIndex", ModuleDataset.DataObjectContainer.LocalIndex);
            mapping.Add("ProfinetAddress.SystemTag", ModuleDataset.DataObjectContainer.SystemTag);
            // This is the only key without the ProfinetAddress prefix.
            mapping.Add("TopologyChanged", ModuleDataset.DataObjectContainer.TopologyChanged);

            return mapping;
        }
    }
}
