/*
 * Subscribes to a host data value for the DTM's dynamic process channels and turns each published
 * update into the device's process channel list. Initialize stores the server and attaches the
 * Published handler. Sequence_Activate sends a subscribe request and keeps the returned
 * subscription id, which the handler checks and Sequence_Deactivate uses to unsubscribe; Release
 * detaches the handler. Both sequences are resumable coroutines run by CoRoutine.ExecuteSequence:
 * they return at a wait and are re-entered with ExecutionPosition 1 once the response is there.
 */
using System.Collections.Generic;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Services.Application.DataAccess;
using BrinoLin.Services.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.BasicDataTypes;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation.Clients.Application.DataAccess.BaseSubscriptionService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.DataAccess;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.ParameterManager
{
    /// <summary>
    /// Class that provides the host required BaseSubscriptionService
    /// </summary>
    internal class BaseSubscriptionRequiredService
    {
        #region Life circle management
        #region Fields
        private IBaseSubscriptionServer _ServiceServer;
        private readonly BaseSubscriptionClient _ServiceClient;
        /// <summary>
        /// Set only after a successful subscribe and otherwise left at its previous value, which is
        /// 0 on a new object; Sequence_Deactivate sends whatever value it holds.
        /// </summary>
        private int _SubscriptionIdentifier;
        /// <summary>
        /// Supplies the DTM reference and system tag used to build channels, and the channel list
        /// that the Published handler updates.
        /// </summary>
        private HostRuntimeInformation _hostRuntimeInformation;
        #endregion

        #region Constructor
        public BaseSubscriptionRequiredService(ParameterManagerConnector connector, HostRuntimeInformation hostRuntimeInformation)
        {
            DbC.RequireParameterNotNull(this, connector, hostRuntimeInformation);
            _hostRuntimeInformation = hostRuntimeInformation;
            _ServiceClient = new BaseSubscriptionClient();
        }
        #endregion

        #region Initialize / Release
        public void Initialize(IBaseSubscriptionServer server)
        {
            DbC.RequireParameterNotNull(this, server);
            // The handler is attached here and not in the constructor, so publish notifications
            // are handled only once a server has been set.
            _ServiceServer = server;
            if (_ServiceServer != null)
                _ServiceClient.Published += _ServiceClient_Published;
        }

        // signature: 33f5bd85e2919810775efe605ab82a9d
        public void Sequence_Activate_Impl(SequenceContext context)
        {
            // ExecutionPosition drives resumption: 0 is the first entry and 1 is the re-entry
            // after the subscribe response; larger values throw further down.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            DataReference[] clientReferences;
            if (context.ExecutionPosition != 0)
            {
                // On re-entry, the request array saved before the wait is taken back off the
                // context's object stack, which keeps the pushes and pops balanced.
                clientReferences = (DataReference[])context.PopObject();
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Without a server, the sequence ends as finished without subscribing, and
                // _SubscriptionIdentifier keeps its previous value.
                if (BaseSubscriptionServer == null)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }

                clientReferences = new DataReference[1];
                // A single reference to the DynamicProcessChannels object with client reference
                // 2486; the Published handler accepts only items that carry this same client
                // reference.
                clientReferences[0] = new DataReference(new DataObjectReferenceValue("DynamicProcessChannels"), 2486);
                BaseSubscriptionServer.SubscribeRequest(context.RequestIdentifier, clientReferences);
                context.Yield();
                // When WaitForResponse(1) returns true the method must suspend: it saves its
                // locals on the context and returns, to be re-entered at position 1.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(clientReferences);
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // Reached either directly, when the wait did not suspend, or on re-entry. A failed
            // subscribe stops here at the assertion, before any id is stored.
            DbC.AssertResponseSuccess(this, context, "Unable to subscribe");
            // The id from the SubscribeResponse is used by the publish check and by
            // Sequence_Deactivate.
            _SubscriptionIdentifier = context.GetResult<BaseSubscriptionClientData.SubscribeResponse>().SubscriptionId;
            
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
        // proxy, which takes the arguments back from the context's SequenceParameters.
        [SequenceImplementationFound]
        private void Sequence_Activate_Proxy(SequenceContext context)
        {
            Sequence_Activate_Impl(context);
        }

        public void Sequence_Activate(SequenceContext context)
        {
            // The proxy is registered as the sequence function so that CoRoutine.ExecuteSequence
            // can re-enter the body on each resume.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Activate_Proxy);
            CoRoutine.ExecuteSequence(context);
        }

        // signature: 1a13bff93c3760ec8d4f0bc8358fbc04
        public void Sequence_Deactivate_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition != 0)
            {
            }
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                if (BaseSubscriptionServer == null)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
                // Unsubscribes the id stored by Sequence_Activate. It follows the same
                // two-position pattern as activation, but nothing needs saving across the wait.
                BaseSubscriptionServer.UnsubscribeRequest(context.RequestIdentifier, _SubscriptionIdentifier);
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    return;
                }
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            DbC.AssertResponseSuccess(this, context, "Unable to unsubscribe");
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        // The entry point of the processed body above: CoRoutine.ExecuteSequence runs it through the
        // proxy, which takes the arguments back from the context's SequenceParameters.
        [SequenceImplementationFound]
        private void Sequence_Deactivate_Proxy(SequenceContext context)
        {
            Sequence_Deactivate_Impl(context);
        }

        public void Sequence_Deactivate(SequenceContext context)
        {
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Deactivate_Proxy);
            CoRoutine.ExecuteSequence(context);
        }

        public void Release()
        {
            // The handler is detached only when a server was set, matching Initialize, which
            // attaches it only then; a second Release finds the server null and does nothing.
            if (_ServiceServer != null)
            {
                _ServiceServer = null;
                _ServiceClient.Published -= _ServiceClient_Published;
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the BaseSubscriptionClient
        /// </summary>
        public IBaseSubscriptionClient BaseSubscriptionClient
        {
            get { return _ServiceClient; }
        }
        /// <summary>
        /// Gets the BaseSubscriptionServer
        /// </summary>
        public IBaseSubscriptionServer BaseSubscriptionServer
        {
            get { return _ServiceServer; }
        }
        #endregion
        #region Public event handler
        private void _ServiceClient_Published(PrireLin.Services.Application.DataAccess.PublishNotificationData[] data)
        {
            // A notification must carry exactly one entry, for the id stored by Sequence_Activate.
            DbC.Assert(this, data.Length == 1, "Only one PublishNotificationData is expected");
            DbC.Assert(this, data[0].SubscriptionId == _SubscriptionIdentifier, "Wrong identifer for publish event");

            foreach (SubscriptionData item in data[0].Data)
            {
                DbC.Assert(this, item.ClientReference == 2486, "Update with invalid/unknown ClientReference received!");
                StringArrayValue processChannelsValue = item.Value as StringArrayValue;
                DbC.Assert(this, processChannelsValue != null, "Update with wrong data type received!");
                List<DtmChannel> newChannels = new List<DtmChannel>();
                // Each channel identifier becomes a process channel of this DTM whose path is the
                // system tag, a slash and the identifier; for example, tag "TT101" and channel "A"
                // give "TT101/A".
                foreach (string channelIdentifier in processChannelsValue.Value)
                    newChannels.Add(new DtmChannel(channelIdentifier, _hostRuntimeInformation.DtmReference, DtmChannelType.Process, _hostRuntimeInformation.DtmReference.SystemTag + "/" + channelIdentifier, new BusCategory[0], true));
                
                // Each item makes its own UpdateProcessChannels call with a list built only from
                // that item's strings; an empty string array gives an empty list.
                _hostRuntimeInformation.DeviceTypeInformation.Channels.UpdateProcessChannels(newChannels);
            }
        }
        #endregion
        #endregion
    }
}
