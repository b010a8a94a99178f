/*
 * Main port of the module that ties the FDT parameter adapter, online access and channel parameter
 * servers to the Sk3ParametersAdapterDataset held by the module's Dataset. A single OnlineAccess
 * instance is shared throughout. It supplies the FunctionManager client, receives the function
 * execution server during service initialization, is returned as the online access adapter and
 * gets the application frame name once services are up. Three channels are registered, and two of
 * them are served by nested classes that turn dataset fields into channel XML and parse incoming
 * XML back into them. Those classes keep the combined protection flag equal to the OR of both
 * channel flags.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using BrinoLin.Frameworks.BasicDataObjects.Framework;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Frameworks.FdtParametersAdapter;
using PrireLin.Frameworks.FdtParametersAdapter.ChannelParameters;
using PrireLin.Frameworks.FdtParametersAdapter.Obtanor;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace Zenlavex.Components.FdtAdapter
{
    /// <summary>
    /// Only the FunctionManager alias is handled in this class, in GetServiceClient and
    /// InitializeServicesRequest.
    /// </summary>
    [RequiredService("FunctionManager", typeof(IFunctionExecutionServer))]
    [RequiredService("DataSync", typeof(IDataSynchronizationServer))]
    [RequiredService("Messaging",typeof(IMessagingServer))]
    public class StaticMainPort : StaticMainPortBase
    {
        public StaticMainPort()
        {
        }

        /// <summary>
        /// Evaluated on every access. ModuleDataset must be a Dataset, otherwise the as cast gives
        /// null and reading DataObjectContainer throws NullReferenceException.
        /// </summary>
        private Sk3ParametersAdapterDataset Sk3Dataset
        {
            get { return (ModuleDataset as Dataset).DataObjectContainer; }
        }

        public override IAbstractClient GetServiceClient(string portAliasName, Type requestedService)
        {
            if (portAliasName == "FunctionManager" && requestedService == typeof(IFunctionExecutionServer))
            {
                // Returns the client owned by the shared OnlineAccess, the same object that later
                // receives the matching server.
                return _onlineAccess.GetFunctionExecutionClient();
            }
            return base.GetServiceClient(portAliasName, requestedService);
        }

        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // The server is injected before the base call runs; a service of another type reaches
            // OnlineAccess as null.
            _onlineAccess.SetFunctionExecutionServer(requiredServices.GetService("FunctionManager", typeof(IFunctionExecutionServer)) as IFunctionExecutionServer);
            base.InitializeServicesRequest(requiredServices);
        }

        protected override IParametersAdapter GetParametersAdapter()
        {
            // A new adapter over ModuleDataset is built on each call.
            return new ObtanorSlaveAdapter(ModuleDataset);
        }

        protected override IOnlineAccess GetOnlineAccessAdapter()
        {
            return _onlineAccess;
        }

        /// <summary>
        /// Being readonly and initialized with the port, this one instance serves every method
        /// here.
        /// </summary>
        readonly OnlineAccess _onlineAccess = new OnlineAccess();

        protected override void RegisterChannelParametersAdapters(ParametersServerProxy proxy)
        {
            // The DM-A port channel uses the generic server bound to DmaPortChannelTag. STATUS and
            // OUTPUT use the nested servers below, which also maintain protection flags.
            proxy.RegisterChannelParametersServer("DM-A_Port", new BasicChannelParametersServer(Sk3Dataset.DmaPortChannelTag));
            proxy.RegisterChannelParametersServer("STATUS", new StatusChannelParameterServer(Sk3Dataset));
            proxy.RegisterChannelParametersServer("OUTPUT", new OutputChannelParameterServer(Sk3Dataset));
            //ZENLAVEX has no ADM channel
        }

        /// <summary>
        /// Serves the STATUS channel. Reads build XML from StatusChannelTag and its protection
        /// flag, and writes parse the caller's XML back into them and recompute the combined flag.
        /// </summary>
        private class StatusChannelParameterServer : IChannelParametersServer
        {
            readonly Sk3ParametersAdapterDataset _dataset;

            public StatusChannelParameterServer(Sk3ParametersAdapterDataset dataset) 
            {
                _dataset = dataset;
            }

            public XmlDocument GetChannelParameterRequest(DtmChannel dtmChannel, GetRequestParameter parameter)
            {
                var doc = FdtChannelParameters.CreateBaseDocument("x-schema:FDTObtanorChannelParameterSchema.xml");
                FdtChannelParameters.AppendChannelType(doc, "x-schema:FDTObtanorChannelParameterSchema.xml", Guid.Empty, "0", parameter, "Process-Channel STATUS");
                // The channel is described as a byte-sized input, tagged and flagged from the
                // current dataset values.
                var channel = FdtChannelParameters.CreateObtanorChannel(doc, _dataset.StatusChannelTag.Value, dtmChannel, _dataset.StatusChannelProtectedByChannelAssignment.Value, 0, "byte", "input");
                FdtChannelParameters.AppendDpAddress(channel, 0, 8);
                return doc;
            }

            /// <summary>
            /// Although run as a sequence, all work happens at position 0 without yielding, so the
            /// sequence finishes within one call.
            /// </summary>
            private void Sequence_SetChannelParameterRequest_Impl_E01C1B86(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, string xmlDoc)
            {
                if (context.ExecutionPosition < 0)
                {
                    throw new ExecutionNotStartedException();
                }

                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                FdtXmlDocument doc;
                XmlNode id;
                XmlNode tag;
                XmlNode protectedByChannelAssignment;
                // A non-zero position restores locals in reverse push order and then reaches the
                // ExecutionFinishedException below, since this sequence has no later steps.
                if (context.ExecutionPosition != 0)
                {
                    protectedByChannelAssignment = (XmlNode)context.PopObject();
                    tag = (XmlNode) context.PopObject();
                    id = (XmlNode) context.PopObject();
                    doc = (FdtXmlDocument) context.PopObject();
                }

                if (context.ExecutionPosition > 0)
                {
                    throw new ExecutionFinishedException();
                }

                doc = new FdtXmlDocument(xmlDoc, "x-schema:FDTObtanorChannelParameterSchema.xml");

                id = doc.SelectSingleNode("default:FDT/default:FDTChannel/@fdt:id");
                // The XML must describe the channel being set. A missing attribute makes
                // SelectSingleNode return null, so the InnerText read throws.
                BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, id.InnerText == dtmChannel.Identifier, "Channel id does not match FDT channel");
                tag = doc.SelectSingleNode("default:FDT/default:FDTChannel/@fdt:tag");
                _dataset.StatusChannelTag.Value = tag.InnerText;
                protectedByChannelAssignment = doc.SelectSingleNode("default:FDT/default:FDTChannel/@protectedByChannelAssignment");
                // Any text other than "0" counts as protected: "1" gives true, "0" gives false.
                _dataset.StatusChannelProtectedByChannelAssignment.Value = protectedByChannelAssignment.InnerText != "0";
                // The combined flag is the OR of both channels; for example, STATUS true and
                // OUTPUT false gives true. It is recomputed here because this server changes only
                // the STATUS half.
                _dataset.ProtectedByChannelAssignment.Value = _dataset.StatusChannelProtectedByChannelAssignment.Value || _dataset.OutputChannelProtectedByChannelAssignment.Value;

                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                return;
            }

            /// <summary>
            /// Unpacks the argument array by index, so the order must match the packing in
            /// Sequence_SetChannelParameterRequest.
            /// </summary>
            [SequenceImplementationFound]
            private void Sequence_SetChannelParameterRequest_Proxy_E01C1B86(SequenceContext context)
            {
                object[] parameters = context.SequenceParameters;
                Sequence_SetChannelParameterRequest_Impl_E01C1B86(context, (DtmChannel)parameters[0], (SetRequestParameter)parameters[1], (string)parameters[2]);
            }

            /// <summary>
            /// A null context is replaced by a fresh one and a disposed one is rejected. The proxy
            /// is then set as the sequence function before CoRoutine.ExecuteSequence runs it with
            /// the packed arguments.
            /// </summary>
            public void Sequence_SetChannelParameterRequest(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, string xmlDoc)
            {
                SequenceFunction sequenceFunction = Sequence_SetChannelParameterRequest_Proxy_E01C1B86;

                if (context == null)
                {
                    context = new SequenceContext();
                }

                if (context.IsDisposed())
                {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }

                context.ContextInformation.SequenceFunction = sequenceFunction;

                // Slots 0 to 2 hold channel, request parameter and XML, the order the proxy reads
                // back.
                object[] parameters = new object[3];
                parameters[0] = dtmChannel;
                parameters[1] = parameter;
                parameters[2] = xmlDoc;

                CoRoutine.ExecuteSequence(context, parameters);
            }
        }

        /// <summary>
        /// Counterpart of the STATUS server for the OUTPUT channel. It differs in channel name, in
        /// direction, and in reading and writing the OutputChannel dataset fields.
        /// </summary>
        private class OutputChannelParameterServer : IChannelParametersServer
        {
            readonly Sk3ParametersAdapterDataset _dataset;

            public OutputChannelParameterServer(Sk3ParametersAdapterDataset dataset)
            {
                _dataset = dataset;
            }

            public XmlDocument GetChannelParameterRequest(DtmChannel dtmChannel, GetRequestParameter parameter)
            {
                var doc = FdtChannelParameters.CreateBaseDocument("x-schema:FDTObtanorChannelParameterSchema.xml");
                FdtChannelParameters.AppendChannelType(doc, "x-schema:FDTObtanorChannelParameterSchema.xml", Guid.Empty, "0", parameter, "Process-Channel OUTPUT");
                // Same layout as STATUS, but with direction output and the OUTPUT tag and
                // protection flag.
                var channel = FdtChannelParameters.CreateObtanorChannel(doc, _dataset.OutputChannelTag.Value, dtmChannel, _dataset.OutputChannelProtectedByChannelAssignment.Value, 0, "byte", "output");
                FdtChannelParameters.AppendDpAddress(channel, 0, 8);
                return doc;
            }

            /// <summary>
            /// Same single-step sequence as the STATUS server: only position 0 does work, and any
            /// later position throws ExecutionFinishedException.
            /// </summary>
            private void Sequence_SetChannelParameterRequest_Impl_80F57A44(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, string xmlDoc)
            {
                if (context.ExecutionPosition < 0)
                {
                    throw new ExecutionNotStartedException();
                }

                context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
                FdtXmlDocument doc;
                XmlNode id;
                XmlNode tag;
                XmlNode protectedByChannelAssignment;
                if (context.ExecutionPosition != 0)
                {
                    protectedByChannelAssignment = (XmlNode)context.PopObject();
                    tag = (XmlNode)context.PopObject();
                    id = (XmlNode)context.PopObject();
                    doc = (FdtXmlDocument)context.PopObject();
                }

                if (context.ExecutionPosition > 0)
                {
                    throw new ExecutionFinishedException();
                }

                doc = new FdtXmlDocument(xmlDoc, "x-schema:FDTObtanorChannelParameterSchema.xml");

                id = doc.SelectSingleNode("default:FDT/default:FDTChannel/@fdt:id");
                BrinoLin.Infrastructure.DesignByContract.DbC.Assert(this, id.InnerText == dtmChannel.Identifier, "Channel id does not match FDT channel");
                tag = doc.SelectSingleNode("default:FDT/default:FDTChannel/@fdt:tag");
                _dataset.OutputChannelTag.Value = tag.InnerText;
                protectedByChannelAssignment = doc.SelectSingleNode("default:FDT/default:FDTChannel/@protectedByChannelAssignment");
                // As for STATUS, any text except "0" sets the flag.
                _dataset.OutputChannelProtectedByChannelAssignment.Value = protectedByChannelAssignment.InnerText != "0";
                // Combined with the stored STATUS flag, so the module-wide flag stays the OR of
                // both channels after an OUTPUT-only change.
                _dataset.ProtectedByChannelAssignment.Value = _dataset.StatusChannelProtectedByChannelAssignment.Value || _dataset.OutputChannelProtectedByChannelAssignment.Value;
                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                return;
            }

            /// <summary>
            /// Unpacks arguments by index in the order packed by
            /// Sequence_SetChannelParameterRequest below.
            /// </summary>
            [SequenceImplementationFound]
            private void Sequence_SetChannelParameterRequest_Proxy_80F57A44(SequenceContext context)
            {
                object[] parameters = context.SequenceParameters;
                Sequence_SetChannelParameterRequest_Impl_80F57A44(context, (DtmChannel)parameters[0], (SetRequestParameter)parameters[1], (string)parameters[2]);
            }

            /// <summary>
            /// Same entry logic as the STATUS server: a null context is replaced, a disposed
            /// context is rejected, and arguments go into slots 0 to 2.
            /// </summary>
            public void Sequence_SetChannelParameterRequest(SequenceContext context, DtmChannel dtmChannel, SetRequestParameter parameter, string xmlDoc)
            {
                SequenceFunction sequenceFunction = Sequence_SetChannelParameterRequest_Proxy_80F57A44;

                if (context == null)
                {
                    context = new SequenceContext();
                }

                if (context.IsDisposed())
                {
                    throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
                }

                context.ContextInformation.SequenceFunction = sequenceFunction;

                object[] parameters = new object[3];
                parameters[0] = dtmChannel;
                parameters[1] = parameter;
                parameters[2] = xmlDoc;

                CoRoutine.ExecuteSequence(context, parameters);
            }
        }

        public override IDictionary<string, IBasicObject> GetAdapterToDeviceModelMappingTable()
        {
            // Built fresh on each call. Dictionary.Add throws ArgumentException on a repeated key,
            // so each device model path may appear only once.
            var table = new Dictionary<string, IBasicObject>();
            table.Add("Sk3DeviceInformation.TAG", Sk3Dataset.Tag);
            table.Add("ObtanorAddress.Address", Sk3Dataset.Address);
            table.Add("ChannelAssignment.SlaveBusParameterSet", Sk3Dataset.SlaveBusParameterSet);
            table.Add("ChannelAssignment.ProtectedByChannelAssignment", Sk3Dataset.ProtectedByChannelAssignment);

            // The DM-A tag, filled from identification/dmatag in Dataset, is exposed under the
            // AdmParameters path.
            table.Add("AdmParameters.TAG", Sk3Dataset.AdmTag);
            //ZENLAVEX has no ADMs, but their tags are swuitable for segments of the child TREENODE
            table.Add("Segment[0].TAG", Sk3Dataset.Segment1Tag);
            table.Add("Segment[1].TAG", Sk3Dataset.Segment2Tag);
            table.Add("Segment[2].TAG", Sk3Dataset.Segment3Tag);
            table.Add("Segment[3].TAG", Sk3Dataset.Segment4Tag);
            return table;
        }

        protected override void ServicesInitialized()
        {
            base.ServicesInitialized();
            // Runs after the base method, so the frame name reaches OnlineAccess only once service
            // initialization has completed.
            _onlineAccess.SetFrame(ApplicationFrameName);
        }
    }
}
