/*
 * Builds the printable offline report for the device as a tree: one root node holding a device
 * node and then one node per channel, each split into captioned subsections filled from the
 * parameters of a SystemOfflineSession. GetPrintData reads that session from
 * SessionDataObjectContainer and creates every subsection through AddSubNode. AddSubNode returns
 * the PrintVisitor bound to the new subsection, and PrintDiagLine uses it to append diagnosis and
 * status lines. The Diagnostic Mapping subsections appear only when the physical block's
 * COND_STATUS_DIAG value is CondensedDiagnosis. This applies to the device node and to each
 * channel node.
 */
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.DataAccess.PrintService;

using RalveZo.DeviceModel.Structure;
using RalveZo.DeviceModel.DataObjects;

namespace RalveZo.DeviceModel
{
    /// <summary>
    /// GetPrintData is this port's print entry point; the function-execution pair is declared
    /// alongside it.
    /// </summary>
    [ProvidedService(typeof(IPrintServer), typeof(IPrintClient))]
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    public class OfflinePrintPort : OfflinePrintPortBase
    {
        #region Construction

        /// <summary>
        /// The session handed to the base here is the type GetPrintData later expects to find in
        /// SessionDataObjectContainer.
        /// </summary>
        public OfflinePrintPort() : base(new SystemOfflineSession()) 
        {
        }

        #endregion

        /// <summary>
        /// Captions come from the RalveZo.DeviceModel.Strings resources by key. Device subsections
        /// are added first, then for each channel a node with its General, Mode, Process Value,
        /// OUT, Fail-safe, Alarm limits, Sensor, Sensor Connection and Cold Junction subsections,
        /// plus an optional Diagnostic Mapping subsection.
        /// </summary>
        public override PrintTreenode GetPrintData()
        {
            // The as cast yields null for any other container type. Every later line dereferences
            // offlineSession, so the method relies on the container being a SystemOfflineSession.
            SystemOfflineSession offlineSession = SessionDataObjectContainer as SystemOfflineSession;

            BrinoLin.Infrastructure.Localization.IResourceManager resourceManager = ResourceManager;

            // Reused by both diagnostic sections and only assigned inside the CondensedDiagnosis
            // branches, just before PrintDiagLine needs it.
            PrintVisitor pv;

            PrintTreenode rootNode = new PrintTreenode(resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ToplevelNode.Caption", "f325df39-2071-40af-ae81-9f096f9142e1", "Parameter", "."), false);

            // DeviceNode
            PrintTreenode deviceNode = new PrintTreenode(resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.DeviceNode.Caption", "96b30526-7545-4f54-99cc-ae54df6ee6bc", "Device", "."), false);
            // Added before the loop, so the device node precedes every channel node among the
            // root's Subnodes.
            rootNode.Subnodes.Add(deviceNode);

            // DeviceNode -> GeneralNode
            AddSubNode(deviceNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.DeviceNode.GeneralNode.Caption", "9c17296e-8ed0-4f6b-b829-28117313a1ee", "General", "."),
                offlineSession.ObtanorAddress.Address,
                offlineSession.PhysicalBlock.StdBlockParameters.TAG_DESC,
                offlineSession.PhysicalBlock.StdBlockParameters.STRATEGY,
                offlineSession.PhysicalBlock.StdBlockParameters.ALERT_KEY,
                offlineSession.PhysicalBlock.DESCRIPTOR,
                offlineSession.PhysicalBlock.DEVICE_MESSAGE,
                offlineSession.PhysicalBlock.DEVICE_INSTAL_DATE);

            // DeviceNode -> ConfigurationNode
            AddSubNode(deviceNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.DeviceNode.ConfigurationNode.Caption", "88ed3c5c-c919-4022-8527-49cd9da08e35", "Configuration", "."),
                offlineSession.PhysicalBlock.IDENT_NUMBER_SELECTOR,
                offlineSession.PhysicalBlock.ASIC_REJECTION,
                offlineSession.PhysicalBlock.BODY_TEMP_UNIT,
                offlineSession.PhysicalBlock.COND_STATUS_DIAG);

            // DeviceNode -> DiagnosticsNode
            if (offlineSession.PhysicalBlock.COND_STATUS_DIAG.Value == PrireLin.Services.ProtocolSpecific.Obtanor.ECondensedStatusDiag.CondensedDiagnosis)
            {
                // Called without data objects, so the subsection starts empty and only holds the
                // lines PrintDiagLine adds through the returned visitor.
                pv = AddSubNode(deviceNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.DeviceNode.DiagnosticsNode.Caption", "100a6b62-d894-4aa6-8617-88533b5ffbc1", "Diagnostic Mapping", "."));

                // Each call adds two entries, diagnosis and then status, so these four
                // device-level mappings add eight entries.
                PrintDiagLine(pv, offlineSession.PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_HW_ERROR);
                PrintDiagLine(pv, offlineSession.PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_MEM_ERR);
                PrintDiagLine(pv, offlineSession.PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_BODY_TEMP_LO);
                PrintDiagLine(pv, offlineSession.PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_BODY_TEMP_HI);
            }

            // The bound has to match the [DataObjectContainerArray] sizes of AIFunctionBlock and
            // TempTransducerBlock. A larger value would index past the arrays.
            for (int i = 0; i < RalveZoConst.ChannelCount; i++)
            {
                // ChannelNode
                PrintTreenode channelNode = new PrintTreenode(resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.Caption", "a3e4be60-6de3-461d-9f9b-8de4b9d80d8a", "Channel {0}", ".", i + 1), false);
                // The caption is formatted with i + 1, so index 0 prints as Channel 1 and the last
                // index as Channel ChannelCount.
                rootNode.Subnodes.Add(channelNode);

                // ChannelNode -> GeneralNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.GeneralNode.Caption", "21849ec6-1cc9-4dc8-bdaf-7792054b3883", "General", "."),
                    offlineSession.AIFunctionBlock[i].StdBlockParameters.TAG_DESC,
                    offlineSession.AIFunctionBlock[i].StdBlockParameters.STRATEGY,
                    offlineSession.AIFunctionBlock[i].StdBlockParameters.ALERT_KEY,
                    offlineSession.AIFunctionBlock[i].BATCH.Batch_ID,
                    offlineSession.AIFunctionBlock[i].BATCH.Rup,
                    offlineSession.AIFunctionBlock[i].BATCH.Operation,
                    offlineSession.AIFunctionBlock[i].BATCH.Phase);

                // ChannelNode -> TargetModeNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.TargetModeNode.Caption", "d5748444-1caa-4147-b337-e4eada8916e6", "Mode", "."),
                    offlineSession.AIFunctionBlock[i].StdBlockParameters.TARGET_MODE);

                // ChannelNode -> PvValueNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.ProcessValueNode.Caption", "088f198f-0651-48b7-876c-51079fd19340", "Process Value", "."),
                    offlineSession.AIFunctionBlock[i].PV_SCALE.EU_at_0pct,
                    offlineSession.AIFunctionBlock[i].PV_SCALE.EU_at_100pct,
                    offlineSession.AIFunctionBlock[i].PV_FTIME);

                // ChannelNode -> OutNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.OutNode.Caption", "6050adca-c21d-443c-8d01-d401e6699857", "OUT", "."),
                    offlineSession.AIFunctionBlock[i].OUT_SCALE.EU_at_0pct,
                    offlineSession.AIFunctionBlock[i].OUT_SCALE.EU_at_100pct,
                    offlineSession.AIFunctionBlock[i].OUT_SCALE.Decimal_Point,
                    offlineSession.AIFunctionBlock[i].OUT_SCALE.Units_Index,
                    offlineSession.AIFunctionBlock[i].OUT_UNIT_TEXT);

                // ChannelNode -> FailSafeNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.FailSafeNode.Caption", "e64b4762-9632-4748-8c4f-6523c371514e", "Fail-safe", "."),
                    offlineSession.AIFunctionBlock[i].FSAFE_TYPE,
                    offlineSession.AIFunctionBlock[i].FSAFE_VALUE);

                // ChannelNode -> AlarmLimitsNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.AlarmLimitsNode.Caption", "e02391c7-c744-4872-a7ff-6e05d197ac57", "Alarm limits", "."),
                    offlineSession.AIFunctionBlock[i].HI_HI_LIM,
                    offlineSession.AIFunctionBlock[i].HI_LIM,
                    offlineSession.AIFunctionBlock[i].LO_LIM,
                    offlineSession.AIFunctionBlock[i].LO_LO_LIM,
                    offlineSession.AIFunctionBlock[i].ALARM_HYS);

                // ChannelNode -> SensorNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.SensorNode.Caption", "be84b382-5a0a-4bd1-9171-49edccea5365", "Sensor", "."),
                    offlineSession.TempTransducerBlock[i].LIN_TYPE,
                    offlineSession.TempTransducerBlock[i].PRIMARY_VALUE_UNIT,
                    offlineSession.TempTransducerBlock[i].BIAS_1);

                // ChannelNode -> SensorConnectionNode
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.SensorConnectionNode.Caption", "1893fb05-292b-43dc-95ed-23528e59ee24", "Sensor Connection", "."),
                    offlineSession.TempTransducerBlock[i].SENSOR_CONNECTION,
                    offlineSession.TempTransducerBlock[i].COMP_WIRE1,
                    offlineSession.TempTransducerBlock[i].SENSOR_WIRE_CHECK_1);

                // ChannelNode -> ColdJunction
                AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.RJCompNode.Caption", "851421c3-e6b8-41fb-b6c6-2b96aeb340fe", "Cold Junction Compensation", "."),
                    offlineSession.TempTransducerBlock[i].RJ_TYPE,
                    offlineSession.TempTransducerBlock[i].EXTERNAL_RJ_VALUE);

                // ChannelNode -> DiagnosticNode
                if (offlineSession.PhysicalBlock.COND_STATUS_DIAG.Value == PrireLin.Services.ProtocolSpecific.Obtanor.ECondensedStatusDiag.CondensedDiagnosis)
                {
                    // Same condition as the device-level section, re-evaluated per channel. The
                    // per-channel mappings live in the physical block under
                    // DIAG_EVENT_SWITCH.Channels[i], so that array must have at least ChannelCount
                    // entries.
                    pv = AddSubNode(channelNode, resourceManager.GetString("RalveZo.DeviceModel.Strings", "OfflinePrint.ChannelNode.DiagnosticsNode.Caption", "64d84820-1963-4329-a2c2-a33790255414", "Diagnostic Mapping", "."));

                    // Three mappings per channel, each adding a diagnosis and a status entry,
                    // gives six entries per channel.
                    PrintDiagLine(pv, offlineSession.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_DISABLED);
                    PrintDiagLine(pv, offlineSession.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_SENSOR_CONNECTION_ERROR);
                    PrintDiagLine(pv, offlineSession.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_SENSOR_RANGE_ERROR);
                }
            }

            return rootNode;
        }

        /// <summary>
        /// Creates a child of parentNode, hands each data object to a fresh PrintVisitor bound to
        /// that child in argument order, and returns the visitor. Passing no data objects yields an
        /// empty subsection.
        /// </summary>
        private PrintVisitor AddSubNode(PrintTreenode parentNode, string subCaption, params IDataObjectBase[] dataObjects)
        {
            // The caption is prefixed with the parent's Name and " - ", so a General subsection
            // under a parent named Device is captioned "Device - General".
            PrintTreenode subNode = new PrintTreenode(parentNode.Name + " - " + subCaption, false);
            parentNode.Subnodes.Add(subNode);
            // The visitor uses the port's ResourceManager, the same source as the captions built
            // in GetPrintData.
            PrintVisitor pv = new PrintVisitor(subNode, this.ResourceManager);
            foreach (IDataObjectBase dataObject in dataObjects)
                pv.AddDataObjectToTreenode(dataObject);

            // Returned so callers such as the diagnostic branches can keep adding entries to the
            // same subsection.
            return pv;
        }

        /// <summary>
        /// Prints one diagnostic mapping as two entries, Diagnosis first and then Status. Both
        /// share a caption: diagCaption when given, otherwise the container's label. Every call in
        /// this file omits diagCaption, so the container label is always used.
        /// </summary>
        private void PrintDiagLine(PrintVisitor pv, RalveZo.DeviceModel.DataObjects.Diag_Status_Link_Template diagObject, BrinoLin.BasicDataTypes.LocalizedStringValue diagCaption = null)
        {
            // Besides the caption, each entry gets an unlocalized "-" string and the member's own
            // label.
            pv.AddDataObjectToTreenode(diagObject.Diagnosis,
                (diagCaption ?? diagObject.ContainerLabel.Value),
                new BrinoLin.BasicDataTypes.LocalizedStringValue(new BrinoLin.Infrastructure.Localization.UnlocalizedString("-")),
                diagObject.Diagnosis.Label);

            pv.AddDataObjectToTreenode(diagObject.Status,
                (diagCaption ?? diagObject.ContainerLabel.Value),
                new BrinoLin.BasicDataTypes.LocalizedStringValue(new BrinoLin.Infrastructure.Localization.UnlocalizedString("-")),
                diagObject.Status.Label);
        }
    }
}
