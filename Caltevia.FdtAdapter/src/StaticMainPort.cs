/*
 * Acts as the main port of the FDT adapter module. It reaches the Caltevia dataset through the
 * module dataset, initializes that dataset with this port and wraps it in a
 * slave-with-process-channels parameters adapter. It also builds the table that links device-model
 * paths to the adapter's data objects: fixed paths for the station data, then one tag and one
 * module entry per slot.
 */
using System;
using System.Collections.Generic;

using PrireLin.Frameworks.FdtParametersAdapter;
using PrireLin.Frameworks.FdtParametersAdapter.Obtanor;

using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;

using Caltevia.DeviceModel;

namespace Caltevia.FdtAdapter
{
    [ RequiredService ("Messaging", typeof (IMessagingServer)) ]
    [ RequiredService ("DataSync", typeof (IDataSynchronizationServer)) ]
    public class StaticMainPort : StaticMainPortBase
    {
        private CalteviaFdtAdapterDataset CalteviaDataset
        {
            // Assumes the module dataset is a Dataset; any other type makes the "as" cast yield
            // null and this access throw NullReferenceException.
            get { return ( ModuleDataset as Dataset ).DataObjectContainer; }
        }

        protected override void Initialize ()
        {
            CalteviaDataset.Initialize ( this );
        }

        protected override IParametersAdapter GetParametersAdapter ()
        {
            return new ObtanorSlaveWithProcessChannelsAdapter ( CalteviaDataset );
        }

        /// <summary>
        /// The adapter's data in the device model's offline dataset: the tags of the physical block and of the
        /// block behind each slot (slots 1-4 the DO blocks, 5-12 the DI blocks), the bus address and the channel
        /// assignment.
        /// </summary>
        public override IDictionary<string, IBasicObject> GetAdapterToDeviceModelMappingTable ()
        {
            // Dictionary.Add throws ArgumentException on a repeated key, so every path added below
            // must be unique.
            var mappingTable = new Dictionary<string, IBasicObject>();

            mappingTable.Add ( "PhysicalBlock.StdBlockParameters.TAG_DESC", CalteviaDataset.Tag );
            mappingTable.Add ( "ObtanorAddress.Address", CalteviaDataset.Address );
            mappingTable.Add ( "ChannelAssignment.SlaveBusParameterSet", CalteviaDataset.SlaveBusParameterSet );
            mappingTable.Add ( "ChannelAssignment.ProtectedByChannelAssignment", CalteviaDataset.ProtectedByChannelAssignment );
            mappingTable.Add ( "ChannelAssignment.DiagnosisMode", CalteviaDataset.DiagnosisMode );
            mappingTable.Add ( "ChannelAssignment.CalteviaMode", CalteviaDataset.CalteviaMode );
            mappingTable.Add ( "ChannelAssignment.IdentNumberUI", CalteviaDataset.IdentNumberSelector );

            for ( int i = 0; i < CalteviaConst.ChannelCount; i++ ) {

                // Slots below DOFunctionBlockCount name DO blocks by their own index; later slots
                // are shifted down to a DI index, e.g. with four DO blocks, i = 6 gives
                // DIFunctionBlock[2].
                string block = i < CalteviaConst.DOFunctionBlockCount
                        ? String.Format ( "DOFunctionBlock[{0}]", i )
                        : String.Format ( "DIFunctionBlock[{0}]", i - CalteviaConst.DOFunctionBlockCount );

                mappingTable.Add ( block + ".StdBlockParameters.TAG_DESC", CalteviaDataset.Slot[i].Tag );
                // The module path keeps the zero-based slot index i across all slots, unlike the
                // block path, which restarts at zero for DI blocks.
                mappingTable.Add ( String.Format ( "ChannelAssignment.Slot[{0}].Module", i ), CalteviaDataset.Slot[i].PluggedModule );
            }

            return mappingTable;
        }
    }
}
