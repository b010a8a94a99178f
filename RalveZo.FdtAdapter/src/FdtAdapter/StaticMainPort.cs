/*
 * Connects the Bravibex dataset to the FDT parameters framework and declares Messaging and
 * DataSync as required services. Every member reaches the data through BravibexDataset: Initialize
 * hands the dataset this port, GetParametersAdapter wraps it in an
 * ObtanorSlaveWithProcessChannelsAdapter, and GetAdapterToDeviceModelMappingTable maps adapter
 * path strings to its data objects.
 */
using System;
using System.Collections.Generic;    

using PrireLin.Frameworks.FdtParametersAdapter;
using PrireLin.Frameworks.FdtParametersAdapter.Obtanor;

using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;

namespace RalveZo.FdtAdapter
{
    #region StaticMainPort class

    [ RequiredService ("Messaging", typeof (IMessagingServer)) ]
    [ RequiredService ("DataSync", typeof (IDataSynchronizationServer)) ]

    public class StaticMainPort : StaticMainPortBase
    {
        #region Submodule properties

        /// <summary>
        /// ModuleDataset must be a Dataset; otherwise the `as` cast gives null and reading
        /// DataObjectContainer throws NullReferenceException.
        /// </summary>
        private BravibexFdtAdapterDataset BravibexDataset
        {
            get
            {
                return ( ModuleDataset as Dataset ).DataObjectContainer;
            }
        }

        #endregion

        #region ObtanorSlave class implementation

        #region Initialization

        protected override void Initialize ()
        {
            // Passes this port to the dataset so it can be initialized against its owning module.
            BravibexDataset.Initialize ( this );
        }

        #endregion

        #region Parameters adapter

        protected override IParametersAdapter GetParametersAdapter()
        {
            // Builds a new adapter on every call, each over the same dataset.
            return new ObtanorSlaveWithProcessChannelsAdapter ( BravibexDataset );
        }

        #endregion

        #endregion

        #region Adapter to device model mapping

        public override IDictionary<string, IBasicObject> GetAdapterToDeviceModelMappingTable()
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so every path added
            // below must be unique.
            var mappingTable = new Dictionary<string, IBasicObject>();

            mappingTable.Add(
                    "PhysicalBlock.StdBlockParameters.TAG_DESC",
                    BravibexDataset.Tag );

            mappingTable.Add(
                    "ObtanorAddress.Address",
                    BravibexDataset.Address );

            mappingTable.Add(
                    "ChannelAssignment.SlaveBusParameterSet",
                    BravibexDataset.SlaveBusParameterSet );

            mappingTable.Add(
                    "ChannelAssignment.ProtectedByChannelAssignment",
                    BravibexDataset.ProtectedByChannelAssignment );

            mappingTable.Add(
                    "ChannelAssignment.DiagnosisMode",
                    BravibexDataset.DiagnosisMode );

            // Bound 8 matches the Channel array size; for i = 2 the keys are
            // "AIFunctionBlock[2].StdBlockParameters.TAG_DESC" and
            // "ChannelAssignment.Slot[2].Module".
            for ( int i = 0; i < 8; i++ ) {

                mappingTable.Add(
                        String.Format("AIFunctionBlock[{0}].StdBlockParameters.TAG_DESC", i),
                        BravibexDataset.Channel[i].Tag );

                mappingTable.Add(
                        String.Format("ChannelAssignment.Slot[{0}].Module", i),
                        BravibexDataset.Channel[i].PluggedModule );
            }

            // Holds five station entries plus two per channel: 5 + 2 × 8 = 21 entries.
            return mappingTable;
        }

        #endregion
    }

    #endregion
}
