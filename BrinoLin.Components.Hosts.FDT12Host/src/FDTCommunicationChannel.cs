/*
 * Routes the child DTM's calls on the communication and sub-topology interfaces into the host's
 * execution engine. Each method wraps its arguments and an FDTSignals signal into a
 * CallRuntimeInformation, hands it to _executionEngine.Execute and casts the returned object to
 * the expected type. Sequence and scan calls run as plain synchronous incoming calls, while
 * connect, disconnect, transaction and abort go as asynchronous incoming calls carrying request
 * containers. The child add and remove calls run as nested synchronous calls with a fixed list of
 * allowed signals. ConnectRequest and Abort keep the inherited callback maps in step, and
 * GetSupportedProtocols alone builds its answer locally as XML.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Xml;
using Jigfdt.Fdt100;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Interfaces.Entry;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Incoming;
using static BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer.Incoming.ConnectRequest;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.Infrastructure.Helper;
using IFdtCommunicationDataContainer = BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals.IFdtCommunicationDataContainer;

#endregion

namespace BrinoLin.Components.Hosts.FDT12Host
{
  public class FDTCommunicationChannel : FDTChannel, IFdtCommunication, IFdtChannelSubTopology
  {
    #region Constructor

    internal FDTCommunicationChannel( DtmChannel channel, ISyncCallExecution executionEngine, FDT12Host host )
      : base( channel, executionEngine, host )
    {
      // The assert only rules out process channels; any other channel type is accepted here.
      DbC.Assert( this, channel.ChannelType != DtmChannelType.Process, "Communication channel expected" );
    }

    #endregion

    #region Implementation of IFdtCommunication (called by the child DTM)

    /// <summary>
    /// Runs as a synchronous incoming call with false passed as the default value; the result is
    /// unboxed to bool, so any other returned type makes the cast throw.
    /// </summary>
    public bool SequenceStart( string fieldbusFrame )
    {
      // Synchronous call, so no need to pack through an incoming signal.
      return (bool)_executionEngine.Execute(
        CallRuntimeInformation.CreateSynchronousIncoming(
          ExecutionModes.External, false,
          FDTSignals.IFdtCommunication.SequenceStart.Request, _internalChannel, fieldbusFrame ) );
    }

    public bool SequenceEnd( string fieldbusFrame )
    {
      // Synchronous call, so no need to pack through an incoming signal.
      return (bool)_executionEngine.Execute(
        CallRuntimeInformation.CreateSynchronousIncoming(
          ExecutionModes.External, false,
          FDTSignals.IFdtCommunication.SequenceEnd.Request, _internalChannel, fieldbusFrame ) );
    }

    public bool ConnectRequest( IFdtCommunicationEvents callback, string invokeId, string protocolId, string fieldbusFrame )
    {
      // The callback is stored under invokeId before Execute runs, so it is already in the map
      // while the request is processed.
      _invokeIdToCallback.Add( invokeId, callback );
      IFdtCommunicationDataContainer.Incoming.ConnectRequest.Request request = new IFdtCommunicationDataContainer.Incoming.ConnectRequest.Request( _internalChannel, invokeId, protocolId, fieldbusFrame );
      // Sent as an asynchronous incoming call of type Normal; the result is cast to the
      // ConnectRequest response container, and its RequestAccepted flag becomes the return value.
      var resp = (IFdtCommunicationDataContainer.Incoming.ConnectRequest.Response)_executionEngine.Execute(
        CallRuntimeInformation.CreateAsynchronousIncoming(
          ExecutionModes.External,
          FDTSignals.IFdtCommunication.Incoming.ConnectRequest.Request,
          DefaultReturnValues.IFdtCommunication.ConnectRequestIncoming, AsynchronousCallType.Normal, true, request ) );

      // A rejected request removes its entry again, so the map keeps callbacks only for accepted
      // connect requests.
      if ( !resp.RequestAccepted )
      _invokeIdToCallback.Remove( invokeId );
      return resp.RequestAccepted;
    }

    public bool SequenceBegin( string fieldbusFrame )
    {
      // Synchronous call, so no need to pack through an incoming signal.
      return (bool)_executionEngine.Execute(
        CallRuntimeInformation.CreateSynchronousIncoming(
          ExecutionModes.External, false,
          FDTSignals.IFdtCommunication.SequenceBegin.Request, _internalChannel, fieldbusFrame ) );
    }

    /// <summary>
    /// Unlike ConnectRequest, no callback map is touched here; the response flag is returned as is.
    /// </summary>
    public bool DisconnectRequest( string invokeId, string fieldbusFrame )
    {
      IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Request request = new IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Request( _internalChannel, invokeId, fieldbusFrame );
      var resp = (IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Response)_executionEngine.Execute(
        CallRuntimeInformation.CreateAsynchronousIncoming(
          ExecutionModes.External,
          FDTSignals.IFdtCommunication.Incoming.DisconnectRequest.Request,
          DefaultReturnValues.IFdtCommunication.DisconnectRequestIncoming, AsynchronousCallType.Normal, true, request ) );

      return resp.RequestAccepted;
    }

    public void Abort( string fieldbusFrame )
    {
      IFdtCommunicationDataContainer.Incoming.Abort.Request request = new IFdtCommunicationDataContainer.Incoming.Abort.Request( _internalChannel, fieldbusFrame );
      // Abort is sent with AsynchronousCallType.Synchronous rather than Normal; its response
      // reports whether the abort happened and which communication reference it concerned.
      var resp = _executionEngine.Execute(
        CallRuntimeInformation.CreateAsynchronousIncoming(
          ExecutionModes.External,
          FDTSignals.IFdtCommunication.Incoming.Abort.Request,
          DefaultReturnValues.IFdtCommunication.AbortIncoming, AsynchronousCallType.Synchronous, true, request ) ) 
          as IFdtCommunicationDataContainer.Incoming.Abort.Response;
      // Only a completed abort drops a callback, and it is looked up by the communication
      // reference from the response, not by an invoke ID as in ConnectRequest.
      if ( resp.IsAborted )
      _commRefToCallback.Remove(resp.CommunciationReference);
    }

    public string GetSupportedProtocols()
    {
      #region Create dtm protocols

      XmlDocument protocols = DtmProtocols.CreateDocument();
      // Every bus category of the internal channel adds one entry marked "supported"; its category
      // name is upper-cased with the invariant culture, so an "i" becomes "I" even under a Turkish
      // culture.
      XmlElement deviceType = DtmDeviceType.AppendBusCategories( protocols.DocumentElement );
      // Fill the document with content.
      foreach ( BusCategory busCat in _internalChannel.BusCategories )
        DtmDeviceType.AppendBusCategory( deviceType, busCat.Category.ToString().ToUpper( System.Globalization.CultureInfo.InvariantCulture ), busCat.Name, new string[] { "supported" } );
      // Formatting comes before validation, so the string that is checked is the same string that
      // is returned.
      string result = XmlDocumentFormatter.Format( protocols );

      #endregion

      #region Validate dtm protocols

      // The check runs only when the host's runtime information enables XML validation; otherwise
      // the formatted string is returned unchecked.
      if ( _host.HostRuntimeInformation.XmlValidation )
      {
        FdtDocumentValidator validator = new FdtDocumentValidator( result, @"x-schema:DTMProtocolsSchema.xml" );
        // A failed check goes to DbC.Fail with the whole document in the message.
        if ( !validator.ValidationResult().IsSuccess() )
          DbC.Fail( this, "Validation of GetSupportedProtocols (incoming) document failed: " + result );
      }

      #endregion

      return result;
    }

    /// <summary>
    /// Same request and response shape as DisconnectRequest; the invoke ID travels in the request
    /// container and no callback is stored for it.
    /// </summary>
    public bool TransactionRequest( string invokeId, string fieldbusFrame )
    {
      IFdtCommunicationDataContainer.Incoming.TransactionRequest.Request request = new IFdtCommunicationDataContainer.Incoming.TransactionRequest.Request( _internalChannel, invokeId, fieldbusFrame );
      var resp = (IFdtCommunicationDataContainer.Incoming.TransactionRequest.Response)_executionEngine.Execute(
        CallRuntimeInformation.CreateAsynchronousIncoming(
          ExecutionModes.External,
          FDTSignals.IFdtCommunication.Incoming.TransactionRequest.Request,
          DefaultReturnValues.IFdtCommunication.TransactionRequestIncoming, AsynchronousCallType.Normal, true, request ) );

      return resp.RequestAccepted;
    }

    #endregion

    #region Implementation of IFdtChannelSubTopology (called by the child DTM)

    public void OnRemoveChild( string childsystemTag )
    {
      // Nested synchronous call with null as the default value, matching the void return; the
      // child is named by a DtmReference built from its system tag, and CreateAllowedNestedCalls
      // supplies a fresh allowed-calls list.
      _executionEngine.Execute( CallRuntimeInformation.CreateNestedSynchronousIncoming(
        ExecutionModes.External, FDTSignals.IFdtChannelSubTopology.OnRemoveChild.Request, null, CreateAllowedNestedCalls(), _internalChannel, new DtmReference( childsystemTag ) ) );
    }

    /// <summary>
    /// A plain synchronous call, not nested, so no allowed-calls list is attached; the invoke ID is
    /// the only argument after the channel.
    /// </summary>
    public bool ScanRequest(string invokeId)
    {
      return (bool)_executionEngine.Execute( CallRuntimeInformation.CreateSynchronousIncoming(
        ExecutionModes.External, false, FDTSignals.IFdtChannelSubTopology.ScanRequest.Request, _internalChannel, invokeId ) );
    }

    public void OnAddChild(string childsystemTag)
    {
      _executionEngine.Execute( CallRuntimeInformation.CreateNestedSynchronousIncoming(
        ExecutionModes.External, FDTSignals.IFdtChannelSubTopology.OnAddChild.Request, null, CreateAllowedNestedCalls(), _internalChannel, new DtmReference( childsystemTag ) ) );
    }

    public bool ValidateAddChild( string childsystemTag )
    {
      // The default value here is false, not null as in OnAddChild, because the result is unboxed
      // to bool.
      return (bool)_executionEngine.Execute( CallRuntimeInformation.CreateNestedSynchronousIncoming(
        ExecutionModes.External, FDTSignals.IFdtChannelSubTopology.ValidateAddChild.Request, false, CreateAllowedNestedCalls(), _internalChannel, new DtmReference( childsystemTag ) ) );
    }

    public bool ValidateRemoveChild( string childsystemTag )
    {
      return (bool)_executionEngine.Execute( CallRuntimeInformation.CreateNestedSynchronousIncoming(
        ExecutionModes.External, FDTSignals.IFdtChannelSubTopology.ValidateRemoveChild.Request, false, CreateAllowedNestedCalls(), _internalChannel, new DtmReference( childsystemTag ) ) );
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Builds a new attribute on every call, holding eleven signals: container data set lock,
    /// unlock and save, five topology queries, direct execution, and parameter get and set. The
    /// list is never empty, so the attribute's constructor check always passes.
    /// </summary>
    private static NestedSynchronousAttribute CreateAllowedNestedCalls()
    {
      return new NestedSynchronousAttribute(
        FDTSignals.IFdtContainer.LockDataSet,
        FDTSignals.IFdtContainer.UnlockDataSet,
        FDTSignals.IFdtContainer.SaveRequest,
        FDTSignals.IFdtTopology.GetDtmForSystemTag,
        FDTSignals.IFdtTopology.ReleaseDtmForSystemTag,
        FDTSignals.IFdtTopology.GetChildNodes,
        FDTSignals.IFdtTopology.GetDtmInfoList,
        FDTSignals.IFdtTopology.GetParentNodes,
        InternalSignals.DirectExecution.Outgoing.ExecuteDirect,
        FDTSignals.IDtmParameter.Outgoing.GetParameters,
        FDTSignals.IDtmParameter.Outgoing.SetParameters );
    }

    #endregion
  }
}
