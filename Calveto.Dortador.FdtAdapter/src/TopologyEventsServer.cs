/*
 * Handles FDT add-child and remove-child requests for a master device. Each request is passed on,
 * the shared TopologyChanged counter in the dataset is incremented, and the main port updates its
 * device model. Adding runs as a resumable sequence: a wrapper packs the arguments, a proxy
 * unpacks them, and the implementation calls the topology management server to allocate, read
 * parameters, write the bus address and release, yielding after each call. While suspended, the
 * sequence saves its locals on the context and restores them in reverse order on resume. Every
 * path of the add sequence ends by answering the events client.
 */
using System;
using System.Xml;
using PrireLin.Frameworks.FdtParametersAdapter.Topology;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using PrireLin.Services.Extensions.Fdt.Helper;

namespace Calveto.Dortador.FdtAdapter
{
    /// <summary>
    /// Handles FDT topology events for a Obtanor master: each added or removed child DTM bumps the
    /// TopologyChanged counter and refreshes the device model.
    /// </summary>
    public class TopologyEventsServer: BasicTopologyEventsServer
    {
        /// <summary>
        /// Shared with the module dataset; its TopologyChanged value is raised by one for each add
        /// or remove handled here.
        /// </summary>
        private readonly DortadorShadowDataset _dataset;
        /// <summary>
        /// Asked to update its device model after each topology change.
        /// </summary>
        private readonly PrireLin.Frameworks.FdtParametersAdapter.StaticMainPortBase _mainPort;

        public TopologyEventsServer(string sequenceDomain, DortadorShadowDataset dataset, PrireLin.Frameworks.FdtParametersAdapter.StaticMainPortBase mainPort) : base(sequenceDomain)
        {
            _dataset = dataset;
            _mainPort = mainPort;
        }
        public override void AddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
        {
            // Each request gets a fresh context in this server's sequence domain; the counter bump
            // and model update below run once this call returns.
            Sequence_AddChildDtmRequest(new SequenceContext(_sequenceDomain), requestId, nestedCallHandle, dtmChannel, dtmReference);
            // One step per handled request; with the default of 1, the counter reads 2 after the
            // first add and 3 after a following remove.
            _dataset.TopologyChanged.Value = _dataset.TopologyChanged.Value + 1;
            _mainPort.UpdateDeviceModel();
        }

        public override void RemoveChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
        {
            // Removal has no extra steps, so the base handling is used unchanged, followed by the
            // same counter bump and model update as adding.
            base.RemoveChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);
            
            _dataset.TopologyChanged.Value = _dataset.TopologyChanged.Value + 1;
            _mainPort.UpdateDeviceModel();
        }


        /// <summary>
        /// State machine keyed by context.ExecutionPosition: each case issues one request and
        /// yields, then either leaves the switch to wait, saving its locals, or falls into the next
        /// case. Position 0 allocates the instance, 1 reads its FDT parameters, 2 writes the bus
        /// address, 3 releases the instance after the write, 4 checks the release result and 5
        /// answers the client.
        /// </summary>
        private void Sequence_AddChildDtmRequest_Impl_AA074197(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
    {
        // Declare sequence local variables
        DtmInstance dtmInstance = default(DtmInstance);
        FdtXmlDocument dopmParameters = default(FdtXmlDocument);
        XmlElement masterSlaveBusElement = default(XmlElement);
        int valueInt32 = default(int);
        int oldBusAddress = default(int);
        // A negative position means the context was never started.
        if (context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
        context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Running;

        // Restore local variables if execution is resumed after a yield
        if (context.ExecutionPosition > 0)
        {
          // Popped in exact reverse of the push order at the end of the method; changing one list
          // without the other breaks these casts on resume.
          oldBusAddress = (int)context.PopObject();
          valueInt32 = (int)context.PopObject();
          masterSlaveBusElement = (XmlElement)context.PopObject();
          dopmParameters = (FdtXmlDocument)context.PopObject();
          dtmInstance = (DtmInstance)context.PopObject();
        }

        // Sequence code
        switch (context.ExecutionPosition)
        {
          case 0:
          {
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // The response carries the DtmInstance that case 1 reads.
            _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, dtmReference);
            context.Yield();
            // The argument is the case to resume at when the response arrives; if the call returns
            // true, the switch is left and the locals are saved, otherwise execution continues
            // into that case now.
            if (context.WaitForResponse(1)) break;
            context.BreakAfterYield = true;
            }
            goto case 1;
            
            case 1:
          {
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            if (context.ExecutionResult.IsSuccessful())
            {
              dtmInstance = context.GetResult<global::BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.AllocateDtmInstanceResponse>().DtmInstance;
              _topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle, dtmInstance, "FDT");
              context.Yield();
              if (context.WaitForResponse(2)) break;
              context.BreakAfterYield = true;
            }
            else
            {
              BrinoLin.Infrastructure.Logging.Log.Warn(this, "AllocateDtmInstanceRequest() call failed on Obtanor DTM!", context.ExecutionResult.ResponseCode);
              // Nothing was allocated, so release is skipped and the client is answered directly.
              goto case 5;
            }
            }
            goto case 2;
            
            case 2:
          {
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            if (context.ExecutionResult.IsSuccessful())
            {
              // The received XML is wrapped with the DTM parameter schema name so the
              // MasterSlaveBus element can be looked up.
              dopmParameters = new FdtXmlDocument(context.GetResult<global::BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetDtmParametersResponse>().FdtDtmParametersDocument, "x-schema:DTMParameterSchema.xml");
              masterSlaveBusElement = DtmParameters.GetMasterSlaveBusElement(dopmParameters);
              // Without a MasterSlaveBus element there is no address to set, so the instance is
              // released instead.
              if (((object)masterSlaveBusElement != null))
              {
                valueInt32 = 0;
                BrinoLin.Infrastructure.Logging.Log.Debug(this, "Setting address of new Obtanor DTM to " + valueInt32, null);
                // Both locals are set to 0, so the logged address and the written address are 0
                // for every new child.
                oldBusAddress = 0;
                // Only this attribute changes; the whole document is then sent back as its
                // OuterXml.
                masterSlaveBusElement.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_MasterSlaveBus_busAddress, oldBusAddress.ToString());
                _topologyManagementServer.SetDtmParametersRequest(context.RequestIdentifier, nestedCallHandle, dtmInstance, dopmParameters.OuterXml);
                context.Yield();
                if (context.WaitForResponse(3)) break;
                context.BreakAfterYield = true;
              }
              else
              {
                // The raw parameters document is added to the warning to show what was received.
                BrinoLin.Infrastructure.Logging.Log.Warn(this, "'MasterSlaveBus' element not found in Obtanor DTM Parameters document! " + Environment.NewLine + context.GetResult<global::BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetDtmParametersResponse>().FdtDtmParametersDocument, null);
                _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, dtmInstance);
                context.Yield();
                if (context.WaitForResponse(4)) break;
                context.BreakAfterYield = true;
                // Skips case 3 so that the release result is checked in case 4.
                goto case 4;
              }
            }
            else
            {
              BrinoLin.Infrastructure.Logging.Log.Warn(this, "GetDtmParametersRequest() call failed on Obtanor DTM!", context.ExecutionResult.ResponseCode);
              _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, dtmInstance);
              context.Yield();
              if (context.WaitForResponse(4)) break;
              context.BreakAfterYield = true;
              goto case 4;
            }
            }
            goto case 3;
            
            case 3:
          {
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            if (context.ExecutionResult.IsSuccessful())
            {
              // The instance is released whether or not the write succeeded; only the log differs.
              _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, dtmInstance);
              context.Yield();
              if (context.WaitForResponse(4)) break;
              context.BreakAfterYield = true;
            }
            else
            {
              BrinoLin.Infrastructure.Logging.Log.Warn(this, "SetDtmParametersRequest() call failed on Obtanor DTM!", context.ExecutionResult.ResponseCode);
              _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, nestedCallHandle, dtmInstance);
              context.Yield();
              if (context.WaitForResponse(4)) break;
              context.BreakAfterYield = true;
            }
            }
            goto case 4;
            
            case 4:
          {
            if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
            // ExecutionResult here is the release response; a failure is only logged.
            if (context.ExecutionResult.IsSuccessful()==false)
            BrinoLin.Infrastructure.Logging.Log.Warn(this, "ReleaseDtmInstanceRequest() call failed on Obtanor DTM!", context.ExecutionResult.ResponseCode);
            }
            goto case 5;
            
            case 5:
          {
            // Every path reaches this answer with Success, including paths where a step failed and
            // was only logged.
            _topologyEventsClient.AddChildDtmResponse(requestId, CoDIAException.Success);
            context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
            return;
            } // End of case 5

            default:
            {
              // Positions past 5 mean the sequence has already finished; any other position leaves
              // the switch.
              if (context.ExecutionPosition > 5) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
              break;
            }

          } // End of switch

        // Save local variables if execution is suspended due to a yield
        context.PushObject(dtmInstance);
        context.PushObject(dopmParameters);
        context.PushObject(masterSlaveBusElement);
        context.PushObject(valueInt32);
        context.PushObject(oldBusAddress);

        // Re-assign the sequence parameters back to variables
        context.SequenceParameters[0] = requestId;
        // Stored back so that the proxy can pass the same arguments when the sequence resumes.
        context.SequenceParameters[1] = nestedCallHandle;
        context.SequenceParameters[2] = dtmChannel;
        context.SequenceParameters[3] = dtmReference;

    } // End of Sequence_AddChildDtmRequest_Impl_AA074197


[SequenceImplementationFound]
    private void Sequence_AddChildDtmRequest_Proxy_AA074197(SequenceContext context)
    {
      object[] sequenceParameters = context.SequenceParameters;
      // The casts follow the index order set in Sequence_AddChildDtmRequest.
      Sequence_AddChildDtmRequest_Impl_AA074197(context, (int)sequenceParameters[0], (NestedCallHandle)sequenceParameters[1], (DtmChannel)sequenceParameters[2], (DtmReference)sequenceParameters[3]);
    }

    /// <summary>
    /// Entry point: a null context is replaced with a new one, a disposed one is rejected, and the
    /// proxy is registered as the function to run so that later resumes re-enter it through the
    /// stored parameters.
    /// </summary>
    private void Sequence_AddChildDtmRequest(SequenceContext context, int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
    {
      BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceFunction = Sequence_AddChildDtmRequest_Proxy_AA074197;
      if (context == null) context = new SequenceContext();
      if (context.IsDisposed()) throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = sequenceFunction;
      object[] sequenceParameters = new object[4];
      sequenceParameters[0] = requestId;
      sequenceParameters[1] = nestedCallHandle;
      sequenceParameters[2] = dtmChannel;
      sequenceParameters[3] = dtmReference;
      BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(context, sequenceParameters);
    }
  }
}
