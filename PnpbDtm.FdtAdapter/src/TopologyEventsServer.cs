/*
 * Handles child-DTM add and remove events. Removals, and additions on any channel other than
 * ADMPort, go to the base handling. Additions on ADMPort run a resumable sequence that allocates
 * the child instance, reads its FDT parameter document, sets a slave address and an ADM tag,
 * writes the document back, then releases the instance. After dispatching each request, the server
 * increments the shared TopologyChanged counter and calls the main port's UpdateDeviceModel. The
 * sequence advances through positions 0 to 4, and between asynchronous responses its locals live
 * on the SequenceContext stack.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Globalization;

using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using PrireLin.Frameworks.FdtParametersAdapter;
using PrireLin.Frameworks.FdtParametersAdapter.Topology;
using PrireLin.Services.Extensions.Fdt.Helper;
using AllocateDtmInstanceResponse = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.AllocateDtmInstanceResponse;
using GetDtmParametersResponse = BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService.TopologyManagementClientData.GetDtmParametersResponse;


namespace PnpbDtm.FdtAdapter
{
  #region Static Topology Events Service Server Port Class Definition

  public class TopologyEventsServer : BasicTopologyEventsServer
  {
    /// <summary>
    /// Is the container that the main port maps into the device model, so increments made here show
    /// up under the TopologyChanged mapping key.
    /// </summary>
    readonly PnpbShadowDataset      _dataset;
    readonly StaticMainPortBase     _mainPort;

    public TopologyEventsServer(string sequenceDomain, PnpbShadowDataset dataset, StaticMainPortBase mainPort) : base(sequenceDomain)
    {
      _dataset = dataset;
      _mainPort = mainPort;
    }

    #region Base Service Request/Response Handling

    public override void AddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
    {
      // The ADMPort sequence starts with a fresh context in this server's domain and may suspend
      // while it waits for responses, so this method can continue before the child response is
      // sent.
      if (dtmChannel.Identifier == "ADMPort")
        Sequence_AddChildDtmRequest(new SequenceContext(_sequenceDomain), requestId, nestedCallHandle, dtmChannel, dtmReference);
      else
        base.AddChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);

      // The bump happens once per add request at dispatch time, whatever the sequence's outcome.
      // From the default of 1, the first add makes it 2 and a following remove makes it 3.
      _dataset.TopologyChanged.Value++;
      _mainPort.UpdateDeviceModel();
    }

    public override void RemoveChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
    {
      base.RemoveChildDtmRequest(requestId, nestedCallHandle, dtmChannel, dtmReference);

      // Removals get the same increment and device-model update as additions.
      _dataset.TopologyChanged.Value++;
      _mainPort.UpdateDeviceModel();
    }

    #endregion

    #region Sequences

    protected void Sequence_AddChildDtmRequest(SequenceContext /*input/output*/context,
      int /*input*/requestId, NestedCallHandle /*input*/nestedCallHandle, DtmChannel /*input*/dtmChannel, DtmReference /*input*/dtmReference)
    {
      // The proxy is the entry the coroutine runner calls, both at the start and on every
      // resumption.
      SequenceFunction sequenceFunction = new SequenceFunction(Sequence_AddChildDtmRequest_Proxy_61864B86);
      // A null context starts a new run. A disposed context belongs to a finished run and cannot
      // be reused.
      if (context == null)
        context = new SequenceContext();
      if (context.IsDisposed())
        throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
      context.ContextInformation.SequenceFunction = sequenceFunction;
      // Parameters are packed as requestId, handle, channel, reference, and the proxy unpacks them
      // by these same indexes.
      CoRoutine.ExecuteSequence(context, new Object[]{requestId, nestedCallHandle, dtmChannel, dtmReference});
    }

    [SequenceImplementationFound]
    void Sequence_AddChildDtmRequest_Proxy_61864B86(SequenceContext context)
    {
      // On resumption these are the values the implementation wrote back before it suspended.
      object[] Parameters = context.SequenceParameters;
      Sequence_AddChildDtmRequest_Impl_61864B86(context,
        (Int32)Parameters[0], (NestedCallHandle)Parameters[1], (DtmChannel)Parameters[2], (DtmReference)Parameters[3]);
    }

    void Sequence_AddChildDtmRequest_Impl_61864B86(SequenceContext context,
      int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference)
    {
      // Locals survive suspension only through the context stack. They are pushed in this
      // declaration order before suspending and popped in reverse on re-entry, so any new local
      // needs a matching push and pop.
      CoDIAException              exception = CoDIAException.ExceptionNotInitialized;
      AllocateDtmInstanceResponse allocateDtmInstanceResponse = default(AllocateDtmInstanceResponse);
      GetDtmParametersResponse    getDtmParametersResponse = default(GetDtmParametersResponse);
      FdtXmlDocument              fdtParametersDocument = default(FdtXmlDocument);
      XmlElement                  slaveAddressElement = default(XmlElement);
      XmlElement                  dtmDeviceElement = default(XmlElement);
      int                         newAddress = default(int);
      int                         position;
      bool                        waiting = false;

      // A negative position means the runner never set this context up.
      if (context.ExecutionPosition < 0)
        throw new ExecutionNotStartedException();

      context.ExecutionState = SequenceContext.SequenceExecutionState.Running;

      if (context.ExecutionPosition > 0) // on re-entry
      {
        newAddress = (int)context.PopObject();
        dtmDeviceElement = (XmlElement) context.PopObject();
        slaveAddressElement = (XmlElement) context.PopObject();
        fdtParametersDocument = (FdtXmlDocument) context.PopObject();
        getDtmParametersResponse = (GetDtmParametersResponse)context.PopObject();
        allocateDtmInstanceResponse = (AllocateDtmInstanceResponse)context.PopObject();
        exception = (CoDIAException)context.PopObject();
      }

      position = context.ExecutionPosition;
      // Position 4 is the last point of suspension, so a higher value means the sequence already
      // ran to its end.
      if (position > 4)
        throw new ExecutionFinishedException();

      if (position == 0)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        exception = CoDIAException.Success;

        _topologyManagementServer.AllocateDtmInstanceRequest(context.RequestIdentifier,
          nestedCallHandle, dtmReference);
        // After each request the sequence yields. If WaitForResponse returns true, it suspends and
        // later re-enters at the given position. Otherwise it sets BreakAfterYield, advances the
        // position and runs the next step in this same call.
        context.Yield();
        if (context.WaitForResponse(1))
          waiting = true;
        else
        {
          context.BreakAfterYield = true;
          position = 1;
        }
      }

      if (!waiting && position == 1)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        allocateDtmInstanceResponse =
          context.ExecutionResult.Result as AllocateDtmInstanceResponse;
        // If allocation fails, the position stays at 1. Every later step, including release, is
        // skipped and the failure is reported, since no instance exists to release.
        if(allocateDtmInstanceResponse.IsSuccessful())
        {
          _topologyManagementServer.GetDtmParametersRequest(context.RequestIdentifier,
            nestedCallHandle, allocateDtmInstanceResponse.DtmInstance, "FDT");
          context.Yield();
          if (context.WaitForResponse(2))
            waiting = true;
          else
          {
            context.BreakAfterYield = true;
            position = 2;
          }
        }
        else
          exception = new CannotAddDtmException("Unable to allocate DTM " + dtmReference);
      }

      if (!waiting && position == 2)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        getDtmParametersResponse =
          context.ExecutionResult.Result as GetDtmParametersResponse;
        // Any failure in this step leaves the position at 2. That skips the check at 3 but still
        // reaches the release step, so the allocated instance is freed.
        if(context.ExecutionResult.IsSuccessful())
        {
          // The text is parsed against DTMParameterSchema, and an invalid document ends this step
          // with an error.
          fdtParametersDocument = new FdtXmlDocument(getDtmParametersResponse.FdtDtmParametersDocument,"x-schema:DTMParameterSchema.xml");
          if(fdtParametersDocument.Valid)
          {
            slaveAddressElement =
              DtmParameters.GetSlaveAddressElement(fdtParametersDocument);
            if(slaveAddressElement!=null)
            {
              // Each child added through ADMPort gets slave address 999, written with the
              // invariant culture so the digits do not vary with locale.
              newAddress = 999;
              slaveAddressElement.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_BusInformation_SlaveAddress_slaveAddress,
                newAddress.ToString(CultureInfo.InvariantCulture));

              dtmDeviceElement = DtmParameters.GetDtmDeviceElement(fdtParametersDocument);
              if(dtmDeviceElement!=null)
              {
                // The tag is set to ADM in the FDT data types namespace before the edited document
                // is sent back.
                dtmDeviceElement.SetAttribute(DtmParameters.XmlAttributes.FDT_DtmDevice_tag,"x-schema:FDTDataTypesSchema.xml","ADM");
                _topologyManagementServer.SetDtmParametersRequest(context.RequestIdentifier, 
                  nestedCallHandle, allocateDtmInstanceResponse.DtmInstance,
                  fdtParametersDocument.FormattedOuterXml);
                context.Yield();
                if (context.WaitForResponse(3))
                  waiting = true;
                else
                {
                  context.BreakAfterYield = true;
                  position = 3;
                }
              }
              else
                exception = new CannotAddDtmException("Unable to get DtmDeviceElement element " + getDtmParametersResponse.FdtDtmParametersDocument);
            }
            else
              exception = new CannotAddDtmException("Unable to get slaveAddress element " + getDtmParametersResponse.FdtDtmParametersDocument);
          }
          else
            exception = new CannotAddDtmException("FDT parameters document is not valid " + getDtmParametersResponse.FdtDtmParametersDocument);
        }
        else
          exception = new CannotAddDtmException("Unable to get parameters document from " + dtmReference);
      }

      if (!waiting && position == 3)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        // A rejected set-parameters call records the error but still goes on to release.
        if (!context.ExecutionResult.IsSuccessful())
          exception = new CannotAddDtmException("DTM did not accept SetParameters document " + fdtParametersDocument.FormattedOuterXml);
      }

      // Release is keyed on the position reached: 3 on the normal path, 2 after a failure inside
      // the parameters step.
      if (!waiting && (position == 2 || position == 3))
      {
        _topologyManagementServer.ReleaseDtmInstanceRequest(context.RequestIdentifier, 
          nestedCallHandle, allocateDtmInstanceResponse.DtmInstance);
        context.Yield();
        if (context.WaitForResponse(4))
          waiting = true;
        else
        {
          context.BreakAfterYield = true;
          position = 4;
        }
      }

      if (!waiting && position == 4)
      {
        if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
      }

      // Before suspending, the locals are saved and the parameters written back, so the proxy can
      // rebuild the call when the response arrives.
      if (waiting)
      {
        context.PushObject(exception);
        context.PushObject(allocateDtmInstanceResponse);
        context.PushObject(getDtmParametersResponse);
        context.PushObject(fdtParametersDocument);
        context.PushObject(slaveAddressElement);
        context.PushObject(dtmDeviceElement);
        context.PushObject(newAddress);

        context.SequenceParameters[0] = requestId;
        context.SequenceParameters[1] = nestedCallHandle;
        context.SequenceParameters[2] = dtmChannel;
        context.SequenceParameters[3] = dtmReference;
        return;
      }

      // This point is reached only once the sequence stops waiting. Failures are logged as
      // warnings. The single AddChildDtmResponse then carries either Success, set at position 0,
      // or the last recorded error, and the context state becomes Breakpoint.
      if(!exception.IsSuccess())
        Log.Warn(this, exception.Message);
      _topologyEventsClient.AddChildDtmResponse(requestId, exception);
      context.ExecutionState = SequenceContext.SequenceExecutionState.Breakpoint;
    }
    #endregion    
  }
  #endregion
}
