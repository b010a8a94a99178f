/*
 * Builds the printable parameter tree for an offline device session. GetPrintData reads the
 * SystemOfflineSession held by the base class and returns a PrintTreenode holding a device node
 * followed by one node per channel. The two private helpers do the filling: AddSubNode creates a
 * captioned child and returns a PrintVisitor that callers keep using to add more entries, and
 * PrintDiagLine writes the Diagnosis and Status pair of one diagnostic link. CALTEVIA_MODE chooses
 * between four valve-control channels and twelve binary-input channels. COND_STATUS_DIAG equal to
 * 1 adds Diagnostic Mapping nodes at device and channel level. Every node caption is looked up
 * through ResourceManager.GetString in the same string table.
 */
using System.Text;

using Caltevia.DeviceModel.DataObjects;
using Caltevia.DeviceModel.Structure;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.Localization;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using PrireLin.Services.Application.DataAccess.PrintService;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.BaseModules;

namespace Caltevia.DeviceModel
{
    /// <summary>
    /// Each attribute pairs a server interface with its client interface, declaring both as
    /// services this port provides: function execution and printing.
    /// </summary>
    [ProvidedService(typeof(IFunctionExecutionServer), typeof(IFunctionExecutionClient))]
    [ProvidedService(typeof(IPrintServer), typeof(IPrintClient))]
    public class OfflinePrintPort : OfflinePrintPortBase
    {
        /// <summary>
        /// Each port gets its own new SystemOfflineSession, and GetPrintData later reads the data
        /// back from it.
        /// </summary>
        public OfflinePrintPort()
            : base(new SystemOfflineSession())
        {
        }

        #region Implementation

        /// <summary>
        /// Builds the whole tree in one pass, in a fixed order: the root, then the device node with
        /// its General, Configuration and optional Diagnostics subnodes, then the channel nodes for
        /// the active mode. Node contents depend on the current values of CALTEVIA_MODE,
        /// COND_STATUS_DIAG and, in binary-input mode, each transducer's SENSOR_BI_MODE. Calling it
        /// again builds a fresh tree from whatever values the session holds at that time.
        /// </summary>
        public override PrintTreenode GetPrintData()
        {
            // The 'as' cast yields null if the container is not a SystemOfflineSession, and every
            // later access goes through sessionData without a check.
            SystemOfflineSession sessionData = SessionDataObjectContainer as SystemOfflineSession;
            // Read once into a local, then used for every caption lookup in this method.
            IResourceManager resourceManager = ResourceManager;

            // Reused for each subnode that is filled step by step after creation, rather than
            // through AddSubNode's data-object list.
            PrintVisitor printVisitor;

            // channelNode is replaced on each loop pass, and all per-channel subnodes hang off it.
            PrintTreenode root, deviceNode, channelNode;
            int i;

            // In valve-control mode this holds the Monitoring subnode of the current channel, and
            // the four monitoring groups are attached beneath it.
            PrintTreenode generalSubNode;
            // Used only in binary-input mode. k is the transducer group, l the position inside the
            // group, biChNum the 1-based channel number, and bi or vc the function block index;
            // the index that does not apply stays -1.
            int k, l, biChNum, bi, vc;
            #region Toplevel node
            // The root caption comes from the shared string table like every other caption. The
            // other arguments are passed unchanged to GetString.
            root = new PrintTreenode(resourceManager.GetString(
                        "Caltevia.DeviceModel.Strings", "OfflinePrint.ToplevelNode.Caption", "4e0b5001-a82a-4a47-b9aa-b7d0ea8382fc", "Parameter", "."), true);
            #endregion
            #region Device node
            //Main device node
            deviceNode = root.AddSubNode(resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                "OfflinePrint.DeviceNode.Caption", "9498953d-86ee-448b-96c9-04af078224f8", "Device", "."));

            //General subnode
            AddSubNode(deviceNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                "OfflinePrint.DeviceNode.GeneralNode.Caption", "8b05daaf-d9f3-48a4-ba18-49b7d08ca444", "General", "."),
                sessionData.ObtanorAddress.Address, sessionData.PhysicalBlock.StdBlockParameters.TAG_DESC,
                sessionData.PhysicalBlock.StdBlockParameters.STRATEGY,
                sessionData.PhysicalBlock.StdBlockParameters.ALERT_KEY,
                sessionData.PhysicalBlock.DESCRIPTOR,
                sessionData.PhysicalBlock.DEVICE_MESSAGE,
                sessionData.PhysicalBlock.DEVICE_INSTAL_DATE);
            
            //Configuration subnode
            AddSubNode(deviceNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                "OfflinePrint.DeviceNode.ConfigurationNode.Caption", "d0f4aca9-cfe4-4a1c-a2d4-dcdc5b154b7e", "Configuration", "."),
                sessionData.PhysicalBlock.CALTEVIA_MODE,
                sessionData.PhysicalBlock.IDENT_NUMBER_SELECTOR,
                sessionData.PhysicalBlock.COND_STATUS_DIAG);

            //Diagnostics subnode
            if (sessionData.PhysicalBlock.COND_STATUS_DIAG.Value == 1)
            {
                // Created with no data objects, so the subnode starts empty. The two PrintDiagLine
                // calls below then add a Diagnosis and a Status entry for the hardware and memory
                // error links, four entries in all.
                printVisitor = AddSubNode(deviceNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                    "OfflinePrint.DeviceNode.DiagnosticsNode.Caption", "be0317da-0ccc-4841-9ebc-29e49eff15fe", "Diagnostic Mapping", "."));
                // Uses the link's own ContainerLabel as the caption, because no caption override
                // is passed.
                PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_HW_ERROR);
                PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.DIA_EXT_MEM_ERROR);
            }
            #endregion
            #region VC channels
            // A CALTEVIA_MODE of 0 prints four valve-control channels. Any other value prints the 12
            // binary-input channels instead. The two layouts are never printed together.
            if (sessionData.PhysicalBlock.CALTEVIA_MODE.Value == 0)
            {
                // i indexes DOFunctionBlock and VCTransducerBlock in step, so channel n (n = i +
                // 1, giving captions Channel 1 to Channel 4) combines output block i with
                // transducer block i.
                for (i = 0; i < 4; i++)
                {
                    //Topl. node        
                    channelNode = root.AddSubNode(resourceManager.GetString("Caltevia.DeviceModel.Strings",
                        "OfflinePrint.VcChannelNode.Caption", "b97e7fd0-b30a-465b-af23-477ddd4f3c5a", "Channel {0}", ".", i + 1));
                    //General subnode
                    AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                        "OfflinePrint.VcChannelNode.GeneralNode.Caption", "118bc909-bbad-48d3-b8a9-158853e2c2d8", "General", "."),
                        sessionData.DOFunctionBlock[i].StdBlockParameters.TAG_DESC,
                        sessionData.DOFunctionBlock[i].StdBlockParameters.STRATEGY,
                        sessionData.DOFunctionBlock[i].StdBlockParameters.ALERT_KEY,
                        sessionData.DOFunctionBlock[i].BATCH.Batch_ID,
                        sessionData.DOFunctionBlock[i].BATCH.Rup,
                        sessionData.DOFunctionBlock[i].BATCH.Operation,
                        sessionData.DOFunctionBlock[i].BATCH.Phase);
                    
                    //Process data subnode
                    AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                        "OfflinePrint.VcChannelNode.ProcessDataNode.Caption", "38ee60aa-a6dd-40a6-aaeb-a1b8f7d47a51", "Process data", "."), 
                        sessionData.DOFunctionBlock[i].StdBlockParameters.TARGET_MODE,
                        sessionData.DOFunctionBlock[i].INVERT,
                        sessionData.DOFunctionBlock[i].FSAFE_TIME,
                        sessionData.DOFunctionBlock[i].FSAFE_TYPE,
                        sessionData.DOFunctionBlock[i].FSAFE_VAL_D);
                    
                    //Configuration subnode
                    AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                        "OfflinePrint.VcChannelNode.ConfigurationNode.Caption", "3a57e00c-b4d0-4e79-8012-617445edd552", "Configuration", "."),
                        sessionData.VCTransducerBlock[i].VALVE_ID,
                        sessionData.VCTransducerBlock[i].VALVE_MAN,
                        sessionData.VCTransducerBlock[i].VALVE_SER_NUM,
                        sessionData.VCTransducerBlock[i].ACTUATOR_ID,
                        sessionData.VCTransducerBlock[i].ACTUATOR_MAN,
                        sessionData.VCTransducerBlock[i].ACTUATOR_SER_NUM,
                        sessionData.VCTransducerBlock[i].ACTUATOR_ACTION,
                        sessionData.VCTransducerBlock[i].SENSOR_USAGE);

                    //Monitoring subnode
                    generalSubNode = channelNode.AddSubNode(resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                        "OfflinePrint.VcChannelNode.MonitoringNode.Caption", "c14c7399-e34e-4cb6-b145-2963fa4d88d2", "Monitoring", "."));
                    
                    //Monitoring subnode: Cyclic function test
                    AddSubNode(generalSubNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                        "OfflinePrint.VcChannelNode.MonitoringNode.CyclicFunctionTestNode.Caption", "8d4c0217-dece-44ad-b70b-cc00cfff25dd", "Cyclic function test", "."), 
                        sessionData.VCTransducerBlock[i].CYCLE_TEST_CMD,
                        sessionData.VCTransducerBlock[i].CYCLE_TEST_TIME.TimeString);

                    //Monitoring subnode: Wire checks
                    AddSubNode(generalSubNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                        "OfflinePrint.VcChannelNode.MonitoringNode.WireChecksNode.Caption", "2f8459c5-8969-4069-86b4-9102f0594ae7", "Wire checks", "."),
                        sessionData.VCTransducerBlock[i].VALVE_WIRE_CHECK,
                        sessionData.VCTransducerBlock[i].SENSOR_A_WIRE_CHECK,
                        sessionData.VCTransducerBlock[i].SENSOR_B_WIRE_CHECK);
                    
                    //Monitoring subnode: Breakaway/transit time monitoring
                    AddSubNode(generalSubNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                        "OfflinePrint.VcChannelNode.MonitoringNode.TimeMonitoringNode.Caption", "cd77796d-b431-45d5-bfba-e1161def84b6", "Breakaway/transit time monitoring", "."),
                        sessionData.VCTransducerBlock[i].VALVE_MONITORING.BitfieldBits[0],
                        sessionData.VCTransducerBlock[i].BREAK_TIME_OPEN_CLOSE,
                        sessionData.VCTransducerBlock[i].BREAK_TIME_OPEN_CLOSE_TOL,
                        sessionData.VCTransducerBlock[i].BREAK_TIME_CLOSE_OPEN,
                        sessionData.VCTransducerBlock[i].BREAK_TIME_CLOSE_OPEN_TOL,
                        sessionData.VCTransducerBlock[i].TRAVEL_TIME_OPEN_CLOSE,
                        sessionData.VCTransducerBlock[i].TRAVEL_TIME_OPEN_CLOSE_TOL,
                        sessionData.VCTransducerBlock[i].TRAVEL_TIME_CLOSE_OPEN,
                        sessionData.VCTransducerBlock[i].TRAVEL_TIME_CLOSE_OPEN_TOL);
                    
                    //Monitoring subnode: Stroke count monitoring
                    AddSubNode(generalSubNode, resourceManager.GetString("Caltevia.DeviceModel.Strings", 
                        "OfflinePrint.VcChannelNode.MonitoringNode.StrokeMonitoringNode.Caption", "9c24d225-8749-4ad7-afb5-b1044c4ee1b5", "Stroke count monitoring", "."), 
                        sessionData.VCTransducerBlock[i].VALVE_MONITORING.BitfieldBits[1], 
                        sessionData.VCTransducerBlock[i].TRAVEL_COUNT_LIM);
                    //VC channel diagnostics
                    if (sessionData.PhysicalBlock.COND_STATUS_DIAG.Value == 1)
                    {
                        // Channel-level diagnostics read Channels[i] of the physical block's
                        // DIAG_EVENT_SWITCH. The same device-wide COND_STATUS_DIAG flag decides
                        // for every channel, so either all four channels get this node or none
                        // does.
                        printVisitor = AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                            "OfflinePrint.VcChannelNode.DiagnosticsNode.Caption", "2d8cec03-114d-4cd4-8440-39e880e5fa79", "Diagnostic Mapping", "."));
                        // Six links per channel, each giving a Diagnosis and a Status line, for
                        // twelve entries in this subnode.
                        PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_VALVE_MECH_ERROR);
                        PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_VALVE_MECH_WARNING);
                        PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_VALVE_EL_ERROR);
                        PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_VALVE_STROKE_LIMIT_EXCEEDED);
                        PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_SENSOR_A_EL_ERROR);
                        PrintDiagLine(printVisitor, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[i].DIA_EXT_Cx_SENSOR_B_EL_ERROR);
                    }
                }
            }
            #endregion
            #region BI channels
            else
            {
                // Twelve channels fall into four groups of three, one group per transducer block.
                // The first channel of each group is backed by a DO function block and the other
                // two by DI function blocks. Example: i = 7 gives k = 2 and l = 1, so vc = 2*2 + 1
                // - 1 = 4, and channel 8 uses DIFunctionBlock[4] and VCTransducerBlock[2].
                for (i = 0; i < 12; i++)
                {
                    // k is the transducer group from 0 to 3 and l the position from 0 to 2 within
                    // it; together they cover i = 3k + l.
                    k = i / 3;
                    l = i % 3;
                    // Both indices start at -1 so that exactly one of them becomes valid. The
                    // later branches test bi >= 0, or l directly, to choose the block type.
                    bi = -1;
                    vc = -1;
                    // Position 0 maps to DOFunctionBlock[k], so DO indices 0 to 3 are used.
                    if (l == 0)
                        bi = k;
                    else
                    {
                        // Positions 1 and 2 map to two consecutive DI blocks per group, 2k and 2k
                        // + 1. Across the four groups this covers DI indices 0 to 7 with no gaps
                        // or overlaps.
                        vc = (k * 2) + l - 1;
                    }

                    //Topl. node
                    biChNum = i + 1;
                    // Numbering runs from 1 to 12 across both block types. The caption therefore
                    // does not show whether a channel is DO- or DI-backed.
                    channelNode = root.AddSubNode(resourceManager.GetString("Caltevia.DeviceModel.Strings",
                        "OfflinePrint.BiChannelNode.Caption", "b3b87e65-c3c6-44ce-b28b-45c30f27dd4a", "Channel {0}", ".", biChNum));

                    //General subnode
                    if (bi >= 0)
                    {
                        // DO-backed channel: the same General fields as a valve-control channel,
                        // read from DOFunctionBlock[bi].
                        AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                            "OfflinePrint.BiChannelNode.GeneralNode.Caption", "24d79fae-660e-43c7-9e0d-18560a4f09b1", "General", "."),
                            sessionData.DOFunctionBlock[bi].StdBlockParameters.TAG_DESC,
                            sessionData.DOFunctionBlock[bi].StdBlockParameters.STRATEGY,
                            sessionData.DOFunctionBlock[bi].StdBlockParameters.ALERT_KEY,
                            sessionData.DOFunctionBlock[bi].BATCH.Batch_ID,
                            sessionData.DOFunctionBlock[bi].BATCH.Rup,
                            sessionData.DOFunctionBlock[bi].BATCH.Operation,
                            sessionData.DOFunctionBlock[bi].BATCH.Phase);
                    }
                    else
                    {
                        // DI-backed channel: the same set of General fields, read from
                        // DIFunctionBlock[vc] instead.
                        AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                            "OfflinePrint.BiChannelNode.GeneralNode.Caption", "01cc7a7b-7743-43c8-ada1-d7fd0de1a9eb", "General", "."),
                            sessionData.DIFunctionBlock[vc].StdBlockParameters.TAG_DESC,
                            sessionData.DIFunctionBlock[vc].StdBlockParameters.STRATEGY,
                            sessionData.DIFunctionBlock[vc].StdBlockParameters.ALERT_KEY,
                            sessionData.DIFunctionBlock[vc].BATCH.Batch_ID,
                            sessionData.DIFunctionBlock[vc].BATCH.Rup,
                            sessionData.DIFunctionBlock[vc].BATCH.Operation,
                            sessionData.DIFunctionBlock[vc].BATCH.Phase);
                    }
                    
                    //Process data subnode
                    printVisitor = AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                            "OfflinePrint.BiChannelNode.ProcessDataNode.Caption", "bd7958de-be33-4a24-9ef9-4b0fc5403104", "Process data", "."));
                    // Process data is added step by step here instead of through AddSubNode,
                    // because the DO-backed entries depend on the sensor mode.
                    if (bi >= 0)
                    {
                        printVisitor.AddDataObjectToTreenode(sessionData.DOFunctionBlock[bi].StdBlockParameters.TARGET_MODE);
                        // The DO-backed channel lists its process data according to the sensor
                        // mode of its own transducer block k. INVERT appears only in Binary mode.
                        // Fail-safe data is left out entirely in Counter mode. Frequency mode uses
                        // FSAFE_VAL, and every other non-counter mode uses FSAFE_VAL_D.
                        if (sessionData.VCTransducerBlock[k].SENSOR_BI_MODE.Value == EBiMode.Binary)
                            printVisitor.AddDataObjectToTreenode(sessionData.DOFunctionBlock[bi].INVERT);
                        if (sessionData.VCTransducerBlock[k].SENSOR_BI_MODE.Value != EBiMode.Counter)
                        {
                            printVisitor.AddDataObjectToTreenode(sessionData.DOFunctionBlock[bi].FSAFE_TYPE);
                            if (sessionData.VCTransducerBlock[k].SENSOR_BI_MODE.Value == EBiMode.Frequency)
                                printVisitor.AddDataObjectToTreenode(sessionData.DOFunctionBlock[bi].FSAFE_VAL);
                            else
                                printVisitor.AddDataObjectToTreenode(sessionData.DOFunctionBlock[bi].FSAFE_VAL_D);
                        }
                    }
                    else
                    {
                        // DI-backed channels always list the same four process-data entries,
                        // whatever their transducer's SENSOR_BI_MODE.
                        printVisitor.AddDataObjectToTreenode(sessionData.DIFunctionBlock[vc].StdBlockParameters.TARGET_MODE);
                        printVisitor.AddDataObjectToTreenode(sessionData.DIFunctionBlock[vc].INVERT);
                        printVisitor.AddDataObjectToTreenode(sessionData.DIFunctionBlock[vc].FSAFE_TYPE);
                        printVisitor.AddDataObjectToTreenode(sessionData.DIFunctionBlock[vc].FSAFE_VAL_D);
                    }

                    //Configuration subnode
                    printVisitor = AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                            "OfflinePrint.BiChannelNode.ConfigurationNode.Caption", "66d55904-6d60-485b-b0ab-b4c99ddc0564", "Configuration", "."));

                    // diagnosticsPV stays null unless diagnostics are enabled. Each PrintDiagLine
                    // call below repeats the COND_STATUS_DIAG check, so the null visitor is never
                    // used. The node is created before the configuration entries are added, but
                    // those entries still go into the configuration subnode through printVisitor.
                    PrintVisitor diagnosticsPV = null;
                    if (sessionData.PhysicalBlock.COND_STATUS_DIAG.Value == 1)
                        diagnosticsPV = AddSubNode(channelNode, resourceManager.GetString("Caltevia.DeviceModel.Strings",
                            "OfflinePrint.BiChannelNode.DiagnosticsNode.Caption", "ca8a2b79-7de9-4f3a-b50a-ea3c19357843", "Diagnostic Mapping", "."));

                    // The position in the group picks the sensor: l = 0 uses the transducer's
                    // plain SENSOR_* fields, l = 1 uses SENSOR_A_* and l = 2 uses SENSOR_B_*. All
                    // three read transducer block k.
                    if (l == 0)
                    {
                        // Five configuration entries, always in this order: config, wire check,
                        // ID, serial number, manufacturer. The A and B branches keep the same
                        // order.
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_CONFIG);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_WIRE_CHECK);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_ID);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_SER_NUM);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_MAN);
                        if (sessionData.PhysicalBlock.COND_STATUS_DIAG.Value == 1)
                            PrintDiagLine(diagnosticsPV, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[k].DIA_EXT_Cx_SENSOR_EL_ERROR);
                    }
                    else if (l == 1)
                    {
                        // Sensor A entries mirror the plain sensor's five entries, taken from the
                        // A-specific fields of the same transducer.
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_A_CONFIG);
                        // The wire-check entry is captioned with the plain SENSOR_WIRE_CHECK label
                        // instead of its own, so the A and B channels show the same caption as the
                        // first channel of the group.
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_A_WIRE_CHECK,
                            sessionData.VCTransducerBlock[k].SENSOR_WIRE_CHECK.Label);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_A_ID);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_A_SER_NUM);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_A_MAN);
                        if (sessionData.PhysicalBlock.COND_STATUS_DIAG.Value == 1)
                            PrintDiagLine(diagnosticsPV, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[k].DIA_EXT_Cx_SENSOR_A_EL_ERROR, 
                                sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[k].DIA_EXT_Cx_SENSOR_EL_ERROR.ContainerLabel.Value);
                    }
                    else
                    {
                        // Sensor B follows the same layout as sensor A, taken from the B-specific
                        // fields.
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_B_CONFIG);
                        // As with sensor A, the caption is the plain sensor's wire-check label.
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_B_WIRE_CHECK,
                            sessionData.VCTransducerBlock[k].SENSOR_WIRE_CHECK.Label);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_B_ID);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_B_SER_NUM);
                        printVisitor.AddDataObjectToTreenode(sessionData.VCTransducerBlock[k].SENSOR_B_MAN);
                        if (sessionData.PhysicalBlock.COND_STATUS_DIAG.Value == 1)
                            PrintDiagLine(diagnosticsPV, sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[k].DIA_EXT_Cx_SENSOR_B_EL_ERROR,
                                sessionData.PhysicalBlock.DIAG_EVENT_SWITCH.Channels[k].DIA_EXT_Cx_SENSOR_EL_ERROR.ContainerLabel.Value);
                    }
                }
            }
            #endregion

            // The returned root holds the device node first, then either 4 or 12 channel nodes in
            // channel order.
            return root;
        }

        /// <summary>
        /// Creates a child node under parentNode with the given caption, wraps it in a PrintVisitor
        /// that uses this port's ResourceManager, and adds each data object in argument order. With
        /// no data objects the subnode stays empty, and the caller fills it through the returned
        /// visitor, as the Diagnostics and Process data nodes do.
        /// </summary>
        private PrintVisitor AddSubNode(PrintTreenode parentNode, string caption, params IDataObjectBase[] dataObjects)
        {
            PrintTreenode generalSubNode = parentNode.AddSubNode(caption);
            PrintVisitor visitor = new PrintVisitor(generalSubNode, ResourceManager);
            foreach (IDataObjectBase node in dataObjects)
                visitor.AddDataObjectToTreenode(node);

            return visitor;
        }

        /// <summary>
        /// Adds two entries for one diagnostic link, Diagnosis first and then Status. Each entry
        /// gets a caption, a hyphen string and the entry object's own label. The caption is
        /// diagCaption when it is given, otherwise the link's ContainerLabel. Casting to object
        /// makes the null test a plain reference comparison, which avoids any == or != operator
        /// that LocalizedStringValue may define. Sensor A and B links pass the plain sensor link's
        /// ContainerLabel, so all three sensors of a group share one caption.
        /// </summary>
        private void PrintDiagLine(PrintVisitor pv, Diag_Status_Link_Template_Base diagObject, LocalizedStringValue diagCaption = null)
        {
            //Diag
            pv.AddDataObjectToTreenode(diagObject.Diagnosis, 
                (object)diagCaption != null ? diagCaption : diagObject.ContainerLabel.Value,
                new LocalizedStringValue(new UnlocalizedString("-")),
                diagObject.Diagnosis.Label);
            //Status
            pv.AddDataObjectToTreenode(diagObject.Status,
                (object)diagCaption != null ? diagCaption : diagObject.ContainerLabel.Value,
                new LocalizedStringValue(new UnlocalizedString("-")),
                diagObject.Status.Label);
        }

        #endregion
    }
}
