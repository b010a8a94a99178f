/*
 * Bridges Obtanor connection and transaction requests onto one parent connection opened through an
 * IDeviceModelCommunicationServer. Each Obtanor read or write is tunnelled as Profinet write and
 * read transactions sent to a slot derived from the connection's channel. The first open registers
 * the bridge's communication port once, opens the parent connection and probes the slave with a
 * status read; later opens reuse that parent. When the last Obtanor connection goes away,
 * Sequence_CheckCloseParentConnection closes the parent; an abort of the parent itself notifies
 * every stored client and forgets all connections. Every sequence that touches _openConnections or
 * _parentHandle holds one CoRoutineMutex, or runs as a child of a sequence that holds it. Each
 * sequence saves its locals on its context before waiting and pops them in reverse order when
 * re-entered at the saved position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using PrireLin.Infrastructure.Helper;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using static BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine;
using BrinoLin.Infrastructure.DesignByContract;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService;
using BrinoLin.Services.Implementation;
using PrireLin.Services.ProtocolSpecific.Profinet;
using PrireLin.Services.ProtocolSpecific.Obtanor;
using PnpbDtm.Shared;
using OpenConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.OpenConnectionResponse;
using CloseConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.CloseConnectionResponse;
using AbortConnectionResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.CommunicationManagementService.CommunicationManagementClientData.AbortConnectionResponse;
using ExecuteTransactionsResponse = BrinoLin.Services.Implementation.Clients.Application.Communication.TransactionManagementService.TransactionManagementClientData.ExecuteTransactionsResponse;

namespace PnpbDtm.DeviceModel
{
  /// <summary>
  /// Serves connection management (open, close, abort) and transaction management (execute, lock,
  /// unlock) to Obtanor clients while acting as a client of the parent server itself. Lock and
  /// unlock are not supported.
  /// </summary>
  public class ObtanorBridge : BrinoLin.Services.Implementation.ServiceBase,
    ITransactionManagementMasterServer, ICommunicationManagementMasterServer
  {
    /// <summary>
    /// Server that owns the parent connection; SetParent must be called before any open,
    /// transaction or close sequence reaches it.
    /// </summary>
    private IDeviceModelCommunicationServer _parent;
    /// <summary>
    /// One mutex for the whole bridge: open, close, abort, execute-transactions and the
    /// parent-abort sequence each acquire it first and release it on every finishing path, so they
    /// run one at a time.
    /// </summary>
    private readonly CoRoutineMutex _mutex = new CoRoutineMutex(typeof(ObtanorBridge).Name);

    /// <summary>
    /// Used only for the context of the sequence started when the parent connection is aborted.
    /// </summary>
    private readonly string _sequenceDomain;
    /// <summary>
    /// Handle of the shared parent connection; null means no parent is open. Open sets it, and
    /// Sequence_CheckCloseParentConnection or the parent-abort sequence clears it.
    /// </summary>
    private ConnectionHandle _parentHandle;
    private PrireLin.Frameworks.BaseModules.IDeviceModelStaticMainPort _mainPort;
    private PrireLin.Frameworks.BaseModules.DeviceModelDynamicPortBase _communicationPort;
    /// <summary>
    /// Guards the one-time registration of _communicationPort; it is set before the registration
    /// runs and never reset in this class.
    /// </summary>
    private bool _communicationPortAdded;
    /// <summary>
    /// Open Obtanor connections and the client that opened each; only connections that passed the
    /// open probe are stored, and an empty map lets the parent connection be closed.
    /// </summary>
    private readonly Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient> _openConnections = new Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient>();
    /// <summary>
    /// Client end handed to the parent server through GetClient; its ConnectionAborted event is
    /// what tells the bridge the parent connection was lost.
    /// </summary>
    private readonly DeviceModelCommunicationClient _commClient = new DeviceModelCommunicationClient();

    public ObtanorBridge(string sequenceDomain)
    {
      _sequenceDomain = sequenceDomain;
      // Subscribed once per bridge, so a parent abort arriving at any time reaches
      // OnConnectionAborted.
      _commClient.ConnectionAborted += OnConnectionAborted;
    }

    /// <summary>
    /// Returns the same client instance on every call, so the abort subscription made in the
    /// constructor stays in effect.
    /// </summary>
    public IDeviceModelCommunicationClient GetClient()
    {
      return _commClient;
    }

    /// <summary>
    /// Replaces the parent server without touching _parentHandle; a handle obtained from an earlier
    /// parent would still be used.
    /// </summary>
    public void SetParent(IDeviceModelCommunicationServer parent)
    {
      _parent = parent;
    }

    /// <summary>The bridge's port, registered with the main port as a communication port when the bridge first opens its parent connection.</summary>
    internal void SetCommunicationPort(PrireLin.Frameworks.BaseModules.IDeviceModelStaticMainPort mainPort, PrireLin.Frameworks.BaseModules.DeviceModelDynamicPortBase port)
    {
      // Both stay null until this is called; with a null port the open sequence skips registration
      // and goes straight to opening the parent.
      _mainPort = mainPort;
      _communicationPort = port;
    }

    /// <summary>True once the bridge's port is registered as a communication port (its deactivation removes it).</summary>
    internal bool CommunicationPortAdded
    {
      get { return _communicationPortAdded; }
    }

    /// <summary>
    /// Builds the body of a tunnelled Obtanor write: the 7-byte header, one length byte, then the
    /// data bytes. For slot 3, index 10, address 5 and data {0xAA, 0xBB} the result is 00 00 00 01
    /// 05 03 0A 02 AA BB (11 bytes).
    /// </summary>
    private static byte[] CreateWritePayload(byte slot, byte index, byte address, byte[] data)
    {
      var ms = new MemoryStream();
      var w = new EndianBinaryWriter(ms, Endianness.BigEndian);
      CreateHeader(w, slot, index, address);
      // The data length is written as a single byte ahead of the data.
      w.Write((byte)data.Length);
      w.Write(data);
      return ms.ToArray();
    }

    /// <summary>
    /// Builds the 8-byte body that starts a tunnelled Obtanor read: the header followed by the
    /// largest answer length the slave may return. For slot 2, index 5 and address 7 it is 00 00 00
    /// 01 07 02 05 followed by maxDataLength.
    /// </summary>
    private static byte[] CreateReadConfigPayload(byte slot, byte index, byte address, byte maxDataLength)
    {
      var ms = new MemoryStream();
      var w = new EndianBinaryWriter(ms, Endianness.BigEndian);
      CreateHeader(w, slot, index, address);
      w.Write(maxDataLength);
      return ms.ToArray();
    }

    /// <summary>
    /// Writes the 7 header bytes shared by both payloads in big-endian order, so the ushort 1 goes
    /// out as 00 01. Address comes before slot and index, not in the parameter order.
    /// </summary>
    private static void CreateHeader(EndianBinaryWriter w, byte slot, byte index, byte address)
    {
      // see https://www2.hms-networks.com/KnowledgeBase/KB/KB00000258, Cyclic vs. Acyclic data. 
      w.Write((byte)0); // Source 0 = Ethernet
      w.Write((byte)0); // Service 0 = Unconfirmed write
      w.Write((ushort)1); // SlotNumber 1: Fixed to 1
      w.Write(address); // OBTANOR address
      w.Write(slot); // OBTANOR slot
      w.Write(index); // OBTANOR index
    }

    /// <summary>
    /// Keeps no record of the client; clients are stored per connection in _openConnections by the
    /// open sequence.
    /// </summary>
    public void AddClient(string clientSequenceDomain, ICommunicationManagementClient client)
    {
    }

    /// <summary>
    /// Does nothing; a client's connections leave _openConnections only through close, abort, a
    /// lost connection or a parent abort.
    /// </summary>
    public void RemoveClient(ICommunicationManagementClient client)
    {
    }

    /// <summary>
    /// Raised by the parent-side client when one of its connections is aborted.
    /// </summary>
    void OnConnectionAborted(ConnectionHandle handle, AbortResponseParameters parameters)
    {
      // Only an abort of the parent connection matters; for any other handle nothing happens. The
      // cleanup runs as its own sequence so it waits for the mutex like every other change to the
      // connection map.
      if (handle.Equals(_parentHandle))
        Sequence_OnConnectionAborted(new SequenceContext(_sequenceDomain));
    }

    /// <summary>
    /// Connection handle given to Obtanor clients. It carries the open parameters and the slot used
    /// to reach the slave through the parent connection.
    /// </summary>
    private class ObtanorBridgeHandle : ConnectionHandle
    {
      /// <summary>
      /// Fresh for every handle, so two handles built from the same name, client reference and
      /// parameters still produce different hash data.
      /// </summary>
      private readonly Guid _uniqueKey = Guid.NewGuid();
      public readonly ushort FapSlot;
      public readonly ObtanorOpenRequestParameters Parameters;

      public ObtanorBridgeHandle(string connectionName, int clientReference, ObtanorOpenRequestParameters openRequest) : base(connectionName, clientReference)
      {
        Parameters = openRequest;
        // The tunnel slot is one above the channel number: a channel mapped to number 0 gives
        // FapSlot 1, number 1 gives FapSlot 2. The constructor dereferences openRequest, so it
        // must not be null.
        FapSlot = (ushort) (PnpbConst.Fdt.ChannelIdent2ChannelNo(openRequest.Channel) + 1);
      }

      /// <summary>
      /// Appends the per-instance Guid after the base hash fields, which makes every handle
      /// distinct as a key in _openConnections.
      /// </summary>
      protected override void OnGetHashData(ArrayList customHashFields)
      {
        base.OnGetHashData(customHashFields);
        customHashFields.Add(_uniqueKey);
      }

      /// <summary>
      /// Appends the open parameters (which carry the slave address) to the base description, used
      /// in log and error messages.
      /// </summary>
      public override string ToString()
      {
        return base.ToString() + " " + Parameters;
      }
    }

    #region Sequences

    #region Sequence_OnConnectionAborted

    /// <summary>
    /// Runs when the parent connection is aborted: under the mutex, tells every stored client its
    /// Obtanor connection is gone, then forgets all connections and the parent handle.
    /// </summary>
    private void Sequence_OnConnectionAborted_Impl_9CB4FFCB(SequenceContext context)
    {
      KeyValuePair<ObtanorBridgeHandle, ICommunicationManagementClient> kvp = default(KeyValuePair<ObtanorBridgeHandle, ICommunicationManagementClient>);
      Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient>.Enumerator enumerator = default(Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient>.Enumerator);
      // A negative position means the context was never started; 0 is a fresh start, and a higher
      // value is a resume after a wait.
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      // On a resume, locals come back in the reverse of the order they were pushed at the end of
      // the method.
      if (context.ExecutionPosition > 0)
      {
        enumerator = (Dictionary<ObtanorBridgeHandle, ICommunicationManagementClient>.Enumerator)context.PopObject();
        kvp = (KeyValuePair<ObtanorBridgeHandle, ICommunicationManagementClient>)context.PopObject();
      }
      // Each case is a resume point. When a wait completes immediately, the code jumps to the next
      // case itself, so the same steps run whether or not the sequence was suspended.
      switch (context.ExecutionPosition)
      {
        case 0:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          // When WaitOne returns false, control jumps straight to the protected body. Otherwise
          // the sequence yields and continues at position 1 once the mutex is handed over.
          if (!_mutex.WaitOne(context.RequestIdentifier))
            goto mutexAcquired;
          context.Yield();
          // A true result means the sequence must suspend: break leaves the switch, pushes the
          // locals and returns, and the framework re-enters at position 1. Otherwise the response
          // is already there and execution continues directly.
          if (context.WaitForResponse(1)) break;
          context.BreakAfterYield = true;
          goto case 1;
        }

        case 1:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        mutexAcquired:
        {
          // None of the steps below yield, so the enumerator and kvp never need to survive a
          // resume; they are locals only so the shared push and pop code stays uniform.
          enumerator = _openConnections.GetEnumerator();
          try
          {
            while (enumerator.MoveNext()) {
              kvp = enumerator.Current;
              // Each client is told about its own handle with fresh abort parameters; the map is
              // not touched while it is being enumerated.
              kvp.Value.ConnectionAbortedNotification(kvp.Key, new ObtanorAbortResponseParameters());
            }
          }
          finally
          {
            enumerator.Dispose();
          }

          // Cleared after the loop because changing a Dictionary during enumeration makes MoveNext
          // throw InvalidOperationException.
          _openConnections.Clear();
          // With no parent handle, the next open reopens the parent, and transaction batches
          // meanwhile answer every request with ResourceUnavailable. _communicationPortAdded stays
          // true, so the port is not registered again.
          _parentHandle = null;
          _mutex.ReleaseMutex();
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;
        }

        default:
        {
          throw new ExecutionFinishedException();
        }
      }
      // Reached only through a break from the switch: saves the locals in the reverse of the pop
      // order above. A new local needs a matching push here and a pop above, in mirrored
      // positions.
      context.PushObject(kvp);
      context.PushObject(enumerator);
    }

    /// <summary>
    /// Entry point the framework calls on the first run and on every resume; it unpacks
    /// SequenceParameters and calls the implementation.
    /// </summary>
    [SequenceImplementationFound]
    private void Sequence_OnConnectionAborted_Proxy_9CB4FFCB(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_OnConnectionAborted_Impl_9CB4FFCB(context);
    }

    /// <summary>
    /// Starts the parent-abort sequence on the given context, or on a new one when null; a disposed
    /// context throws instead of silently doing nothing. The sequence takes no parameters.
    /// </summary>
    private void Sequence_OnConnectionAborted(SequenceContext context)
    {
      SequenceFunction aProxyMethod = Sequence_OnConnectionAborted_Proxy_9CB4FFCB;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }

    #endregion

    #region Sequence_OpenConnectionRequest

    /// <summary>
    /// Opens one Obtanor connection. It makes sure the parent connection exists, probes the slave
    /// through it, and stores the connection only if the probe does not report ResourceUnavailable.
    /// </summary>
    private void Sequence_OpenConnectionRequest_Impl_2BD40A98(SequenceContext context, ICommunicationManagementClient client, int clientReference, string connectionName, OpenRequestParameters parameters)
    {
      ObtanorOpenRequestParameters obtanorOpenRequestParameters = default(ObtanorOpenRequestParameters);
      ObtanorBridgeHandle outerConnectionHandle = default(ObtanorBridgeHandle);
      String errorDescription = default(String);
      OpenConnectionResponse response = default(OpenConnectionResponse);
      ObtanorReadRequest probeRequest = default(ObtanorReadRequest);
      ObtanorErrorResponse probeErrorResponse = default(ObtanorErrorResponse);
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      // Pop order mirrors the six pushes at the end of the method.
      if (context.ExecutionPosition > 0)
      {
        probeErrorResponse = (ObtanorErrorResponse)context.PopObject();
        probeRequest = (ObtanorReadRequest)context.PopObject();
        response = (OpenConnectionResponse)context.PopObject();
        errorDescription = (String)context.PopObject();
        outerConnectionHandle = (ObtanorBridgeHandle)context.PopObject();
        obtanorOpenRequestParameters = (ObtanorOpenRequestParameters)context.PopObject();
      }
      switch (context.ExecutionPosition)
      {
        case 0:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          // Opens are serialized with everything else, so two first opens cannot both see a null
          // _parentHandle and open two parents.
          if (!_mutex.WaitOne(context.RequestIdentifier))
            goto mutexAcquired;
          context.Yield();
          if (context.WaitForResponse(1)) break;
          context.BreakAfterYield = true;
          goto case 1;
        }

        case 1:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        mutexAcquired:
        {
          Log.Debug(this, "Sequence_OpenConnectionRequest");
          // The parameters must be ObtanorOpenRequestParameters: any other type becomes null here
          // and the handle constructor on the next line then throws NullReferenceException.
          obtanorOpenRequestParameters = parameters as ObtanorOpenRequestParameters;
          // A new handle is made on every open, even one that later fails; only a successful probe
          // stores it.
          outerConnectionHandle = new ObtanorBridgeHandle(connectionName, clientReference, obtanorOpenRequestParameters);
          // An empty description means no error so far; only a failed parent open or a
          // ResourceUnavailable probe sets it.
          errorDescription = string.Empty;
          // A parent already open is shared: the open skips straight to the probe and sends no
          // second parent open.
          if (_parentHandle == null)
          {
            // The parent connection fills the gateway's online device model, which exists while a communication
            // port is registered: the bridge's port registers once, when the bridge first needs the connection.
            if (_communicationPort == null || _communicationPortAdded) goto openParent;
            // Set before the registration runs, so a later open never registers the port twice,
            // even if opening the parent then fails.
            _communicationPortAdded = true;
            // Registration runs as a child sequence on the main port; this sequence resumes at
            // position 5 and then opens the parent.
            _mainPort.Sequence_AddCommunicationPort(context.NewChild(), _communicationPort);
            context.Yield();
            if (context.WaitForResponse(5)) break;
            context.BreakAfterYield = true;
            goto case 5;
          }
          goto probe;
        }

        // Reached after the port registration, or directly through the openParent label when no
        // registration is needed.
        case 5:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        openParent:
        {
          Log.Debug(this, "Open parent PNIO connection");
          // Opens the parent with client reference 0, the bridge's type name as connection name
          // and no parameters; the response arrives at position 2.
          _parent.OpenConnectionRequest(context.RequestIdentifier, 0, typeof(ObtanorBridge).Name, null);
          context.Yield();
          if (context.WaitForResponse(2)) break;
          context.BreakAfterYield = true;
          goto case 2;
        }

        case 2:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // The result is read before the success check because the failure path also needs its
          // response data.
          response = context.GetResult<OpenConnectionResponse>();
          // On failure the error description comes from the parent's Profinet open response, and
          // the caller gets no handle and a ResourceUnavailable error array. Nothing has been
          // stored, so the mutex is released here and the common release step is skipped.
          if(!context.ExecutionResult.IsSuccessful())
          {
            Log.Debug(this, "Open parent PNIO connection failed");
            errorDescription = ((ProfinetOpenResponseParameters)response.ResponseData).ErrorDescription;
            context.SetSequenceResult(new OpenConnectionResponse(0, context.ExecutionResult.ResponseCode, null,
              new ObtanorOpenResponseParameters(obtanorOpenRequestParameters,
                ObtanorErrorResponse.CreateErrorCodeArray(ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable), errorDescription)));
            _mutex.ReleaseMutex();
            goto finished;
          }
          // Every later tunnelled read and write, and the eventual close, use this handle.
          _parentHandle = response.Handle;
        }
        probe:
        {
          Log.Debug(this, "Perform dummy read on slave to check whether slave is alive");
          // slot=0 and index=1 is always existing and specifies status information, see: https://www:hms-networks:com/activec/KB/KB00000258
          probeRequest = new ObtanorReadRequest(0, true, 1, 0); 
          // The probe runs through the same read sequence as client reads, using the new but not
          // yet stored handle; its result is checked at position 3.
          Sequence_Read(context.NewChild(), probeRequest, outerConnectionHandle);
          context.Yield();
          if (context.WaitForResponse(3)) break;
          context.BreakAfterYield = true;
          goto case 3;
        }

        case 3:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // Success and most errors both count as a working connection; only the
          // ResourceUnavailable case below counts as failure.
          if (context.ExecutionResult.IsSuccessful())
            Log.Debug(this, "Read successful: We have a connection and the index exists in the slave by coincidence");
          else // read request failed
          {
            // Only failed reads reach here, and their result object is the ObtanorErrorResponse
            // built by Sequence_Read.
            probeErrorResponse = (ObtanorErrorResponse) context.ExecutionResult.ToObject();
            // ResourceUnavailable comes from PNPB GW in case the C2 connection was not established.
            if (probeErrorResponse.ErrorCode1 == (byte) ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable &&
                probeErrorResponse.ErrorCode2 == 0)
            {
              Log.Debug(this, "Read not successful: PNPB GW says \"ResourceUnavailable\" -> C2 connection to the slave has failed");
              errorDescription = "Unable to open a C2 connection to slave " + obtanorOpenRequestParameters;
              Log.Debug(this, errorDescription);
            }
            else // every other error indicates a proper connection but the slot or index is not accessible
              Log.Debug(this, "Read not successful: PNPB GW did not say \"ResourceUnavailable\" -> Connection OK, but slot/index does not exist in PB slave");
          }
          // Empty means neither the parent open nor the probe failed.
          if (string.IsNullOrEmpty(errorDescription))
          {
            Log.Debug(this, "Connection OK to C2 slave");
            // The stored client is the one later notified if the parent connection is aborted or a
            // batch loses the connection.
            _openConnections.Add(outerConnectionHandle, client);
            // The success response carries the new handle and PnpbConst.ObtanorMaxDataLength, the
            // same limit a tunnelled read asks the slave for.
            context.SetSequenceResult(new OpenConnectionResponse(0, CoDIAException.Success, outerConnectionHandle,
              new ObtanorOpenResponseParameters(obtanorOpenRequestParameters, PnpbConst.ObtanorMaxDataLength)));
            goto release;
          }
          // The failed handle was never stored, so if no other Obtanor connection is open, this
          // child closes the parent just opened. For example, a first open whose probe fails
          // leaves the map empty, the parent closes and _parentHandle returns to null.
          Sequence_CheckCloseParentConnection(context.NewChild());
          context.Yield();
          if (context.WaitForResponse(4)) break;
          context.BreakAfterYield = true;
          goto case 4;
        }

        case 4:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // The failure result carries a null handle, and the same ResourceUnavailable error array
          // as a failed parent open, together with the description.
          context.SetSequenceResult(
            new OpenConnectionResponse(0,
              new CannotOpenConnectionException("Unable to open a C2 connection to slave: " + errorDescription),
              null,
              new ObtanorOpenResponseParameters(obtanorOpenRequestParameters,
                ObtanorErrorResponse.CreateErrorCodeArray(ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable), errorDescription)));
          Log.Debug(this, context.ExecutionResult.ResponseCode.Message);
        }
        // Shared by the success and probe-failure paths; a failed parent open jumps past this
        // because it already released the mutex.
        release:
          _mutex.ReleaseMutex();
        finished:
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;

        default:
        {
          throw new ExecutionFinishedException();
        }
      }
      // Saved in the reverse of the pop order; the parameters are written back too, so the proxy
      // sees the same values on resume.
      context.PushObject(obtanorOpenRequestParameters);
      context.PushObject(outerConnectionHandle);
      context.PushObject(errorDescription);
      context.PushObject(response);
      context.PushObject(probeRequest);
      context.PushObject(probeErrorResponse);
      ((object[])context.SequenceParameters)[0] = client;
      ((object[])context.SequenceParameters)[1] = clientReference;
      ((object[])context.SequenceParameters)[2] = connectionName;
      ((object[])context.SequenceParameters)[3] = parameters;
    }

    [SequenceImplementationFound]
    private void Sequence_OpenConnectionRequest_Proxy_2BD40A98(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_OpenConnectionRequest_Impl_2BD40A98(context, (ICommunicationManagementClient)aParameter[0], (int)aParameter[1], (String)aParameter[2], (OpenRequestParameters)aParameter[3]);
    }

    /// <summary>
    /// Public entry for an open: packs the four arguments in the order the proxy unpacks them and
    /// hands the sequence to the coroutine framework.
    /// </summary>
    public void Sequence_OpenConnectionRequest(SequenceContext context, ICommunicationManagementClient client, int clientReference, String connectionName, OpenRequestParameters parameters)
    {
      SequenceFunction aProxyMethod = Sequence_OpenConnectionRequest_Proxy_2BD40A98;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
        client,
        clientReference,
        connectionName,
        parameters,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }

    #endregion

    #region Sequence_CloseConnectionRequest

    /// <summary>
    /// Closes one Obtanor connection and lets the parent close when it was the last one; the caller
    /// always gets success.
    /// </summary>
    private void Sequence_CloseConnectionRequest_Impl_F12A5DA5(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle /*ObtanorBridgeHandle*/ handle, CloseRequestParameters parameters)
    {
      ObtanorCloseRequestParameters obtanorCloseRequestParameters = default(ObtanorCloseRequestParameters);
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      // The close parameters are the only local kept across the wait for the child sequence.
      if (context.ExecutionPosition > 0) obtanorCloseRequestParameters = (ObtanorCloseRequestParameters)context.PopObject();
      switch (context.ExecutionPosition)
      {
        case 0:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          if (!_mutex.WaitOne(context.RequestIdentifier))
            goto mutexAcquired;
          context.Yield();
          if (context.WaitForResponse(1)) break;
          context.BreakAfterYield = true;
          goto case 1;
        }

        case 1:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        mutexAcquired:
        {
          Log.Debug(this, "Sequence_CloseConnectionRequest");
          // Close parameters of another type become null and are passed on into the response as
          // null.
          obtanorCloseRequestParameters = parameters as ObtanorCloseRequestParameters;
          // A handle that is not an ObtanorBridgeHandle becomes null here, and Dictionary.Remove
          // throws ArgumentNullException for a null key; an unknown handle is simply not found.
          _openConnections.Remove(handle as ObtanorBridgeHandle);
          // Runs even when the handle was not stored, so the parent closes whenever the map is
          // empty and the parent is open.
          Sequence_CheckCloseParentConnection(context.NewChild());
          context.Yield();
          if (context.WaitForResponse(2)) break;
          context.BreakAfterYield = true;
          goto case 2;
        }

        case 2:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // Success is reported whatever the parent close did; that sequence only warns on
          // failure.
          context.SetSequenceResult(new CloseConnectionResponse(0, CoDIAException.Success, new ObtanorCloseResponseParameters(obtanorCloseRequestParameters)));
          _mutex.ReleaseMutex();
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;
        }

        default:
        {
          throw new ExecutionFinishedException();
        }
      }
      context.PushObject(obtanorCloseRequestParameters);
      ((object[])context.SequenceParameters)[0] = client;
      ((object[])context.SequenceParameters)[1] = handle;
      ((object[])context.SequenceParameters)[2] = parameters;
    }

    [SequenceImplementationFound]
    private void Sequence_CloseConnectionRequest_Proxy_F12A5DA5(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_CloseConnectionRequest_Impl_F12A5DA5(context, (ICommunicationManagementClient)aParameter[0], (ConnectionHandle)aParameter[1], (CloseRequestParameters)aParameter[2]);
    }

    /// <summary>
    /// Public entry for a close; argument order must match the proxy's unpacking.
    /// </summary>
    public void Sequence_CloseConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, CloseRequestParameters parameters)
    {
      SequenceFunction aProxyMethod = Sequence_CloseConnectionRequest_Proxy_F12A5DA5;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
				client,
				handle,
				parameters,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }

    #endregion

    #region Sequence_AbortConnectionRequest

    /// <summary>
    /// Handles an abort exactly like a close: removes the handle, lets the parent close if nothing
    /// is left, and reports success. It has no locals to save across the wait.
    /// </summary>
    private void Sequence_AbortConnectionRequest_Impl_2D3BA5F5(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle /*ObtanorBridgeHandle*/ handle, AbortRequestParameters parameters)
    {
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      switch (context.ExecutionPosition)
      {
        case 0:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          if (!_mutex.WaitOne(context.RequestIdentifier))
            goto mutexAcquired;
          context.Yield();
          if (context.WaitForResponse(1)) break;
          context.BreakAfterYield = true;
          goto case 1;
        }

        case 1:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        mutexAcquired:
        {
          Log.Debug(this, "Sequence_AbortConnectionRequest");
          // Same precondition as close: the handle must be an ObtanorBridgeHandle, because a null
          // key makes Remove throw.
          _openConnections.Remove(handle as ObtanorBridgeHandle);
          Sequence_CheckCloseParentConnection(context.NewChild());
          context.Yield();
          if (context.WaitForResponse(2)) break;
          context.BreakAfterYield = true;
          goto case 2;
        }

        case 2:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // The response carries fresh abort parameters; the request's parameters are not used.
          context.SetSequenceResult(new AbortConnectionResponse(0, CoDIAException.Success, new ObtanorAbortResponseParameters()));
          _mutex.ReleaseMutex();
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;
        }

        default:
        {
          throw new ExecutionFinishedException();
        }
      }
      ((object[])context.SequenceParameters)[0] = client;
      ((object[])context.SequenceParameters)[1] = handle;
      ((object[])context.SequenceParameters)[2] = parameters;
    }

    [SequenceImplementationFound]
    private void Sequence_AbortConnectionRequest_Proxy_2D3BA5F5(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_AbortConnectionRequest_Impl_2D3BA5F5(context, (ICommunicationManagementClient)aParameter[0], (ConnectionHandle)aParameter[1], (AbortRequestParameters)aParameter[2]);
    }

    /// <summary>
    /// Public entry for an abort; argument order must match the proxy's unpacking.
    /// </summary>
    public void Sequence_AbortConnectionRequest(SequenceContext context, ICommunicationManagementClient client, ConnectionHandle handle, AbortRequestParameters parameters)
    {
      SequenceFunction aProxyMethod = Sequence_AbortConnectionRequest_Proxy_2D3BA5F5;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
				client,
				handle,
				parameters,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }


    #endregion

    #region Sequence_ExecuteTransactionsRequest

    /// <summary>
    /// Runs a batch of Obtanor reads and writes in order, one tunnelled exchange at a time. It
    /// collects a response per request and, if any request reported a lost connection, drops that
    /// connection after the batch.
    /// </summary>
    private void Sequence_ExecuteTransactionsRequest_Impl_1DD9BA5D(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, String lockKey, TransactionRequestBase[] transactions)
    {
      ObtanorBridgeHandle obtanorBridgeHandle = default(ObtanorBridgeHandle);
      CoDIAException result = default(CoDIAException);
      List<TransactionResponseBase> response = default(List<TransactionResponseBase>);
      Boolean lostConnection = default(Boolean);
      ObtanorRequest request = default(ObtanorRequest);
      ObtanorErrorResponse pesp = default(ObtanorErrorResponse);
      ObtanorReadRequest preq = default(ObtanorReadRequest);
      ObtanorReadResponse prso = default(ObtanorReadResponse);
      ObtanorErrorResponse pese = default(ObtanorErrorResponse);
      ObtanorWriteRequest pwreq = default(ObtanorWriteRequest);
      ObtanorWriteResponse pwrso = default(ObtanorWriteResponse);
      ObtanorErrorResponse pwese = default(ObtanorErrorResponse);
      TransactionRequestBase[] requests = default(TransactionRequestBase[]);
      int i = default(int);
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      // Fourteen locals are restored here, in the reverse of the push order at the end of the
      // method.
      if (context.ExecutionPosition > 0)
      {
        i = (int)context.PopObject();
        requests = (TransactionRequestBase[])context.PopObject();
        pwese = (ObtanorErrorResponse)context.PopObject();
        pwrso = (ObtanorWriteResponse)context.PopObject();
        pwreq = (ObtanorWriteRequest)context.PopObject();
        pese = (ObtanorErrorResponse)context.PopObject();
        prso = (ObtanorReadResponse)context.PopObject();
        preq = (ObtanorReadRequest)context.PopObject();
        pesp = (ObtanorErrorResponse)context.PopObject();
        request = (ObtanorRequest)context.PopObject();
        lostConnection = (Boolean)context.PopObject();
        response = (List<TransactionResponseBase>)context.PopObject();
        result = (CoDIAException)context.PopObject();
        obtanorBridgeHandle = (ObtanorBridgeHandle)context.PopObject();
      }
      switch (context.ExecutionPosition)
      {
        case 0:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          if (!_mutex.WaitOne(context.RequestIdentifier))
            goto mutexAcquired;
          context.Yield();
          if (context.WaitForResponse(1)) break;
          context.BreakAfterYield = true;
          goto case 1;
        }

        case 1:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        mutexAcquired:
          Log.Debug(this, "Sequence_ExecuteTransactionsRequest");
          // This handle supplies the slot and address for every tunnelled request in the batch.
          obtanorBridgeHandle = handle as ObtanorBridgeHandle;
          // Starts as success; each failure of a request that may not fail replaces it, so the
          // last such failure is the one reported.
          result = CoDIAException.Success;
          // Responses are appended in request order, each one paired with the request it answers.
          response = new List<TransactionResponseBase>();
          lostConnection = false;
          // Copied into a local so the array is saved and restored together with the index i.
          requests = transactions;
          i = 0;
          // Starts the loop at the bound check; an empty batch goes straight to the response with
          // success and no entries.
          goto loop;

        // Resume point after a tunnelled read finished.
        case 2:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (context.ExecutionResult.IsSuccessful())
          {
            prso = (ObtanorReadResponse)context.ExecutionResult.ToObject();
            response.Add(prso);
          }
          else
          {
            pese = (ObtanorErrorResponse)context.ExecutionResult.ToObject();
            response.Add(pese);
            // A request marked MayFail still gets its error response, but does not turn the batch
            // result into a failure.
            if (!preq.MayFail)
              result = new CommunicationErrorException("Transaction failed: " + pese);
            // Any ResourceUnavailable/0 error, even on a MayFail request, marks the connection as
            // lost for after the batch.
            if (pese.ErrorCode1 == (byte)ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable &&
              pese.ErrorCode2 == 0)
              lostConnection = true;
          }
          // Continues with the next request.
          goto next;
        // Resume point after a tunnelled write; it applies the same result and lost-connection
        // rules as reads.
        case 3:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (context.ExecutionResult.IsSuccessful())
          {
            pwrso = (ObtanorWriteResponse)context.ExecutionResult.ToObject();
            response.Add(pwrso);
          }
          else
          {
            pwese = (ObtanorErrorResponse)context.ExecutionResult.ToObject();
            response.Add(pwese);
            if (!pwreq.MayFail)
              result = new CommunicationErrorException("Transaction failed: " + pwese);
            if (pwese.ErrorCode1 == (byte)ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable &&
              pwese.ErrorCode2 == 0)
              lostConnection = true;
          }
        }
        // Common step after each request: advance, then test the bound.
        next:
          ++i;
        loop:
          if (i >= requests.Length) goto transactionsDone;
          // Every element must be an ObtanorRequest; any other element makes this cast throw
          // InvalidCastException.
          request = (ObtanorRequest)requests[i];
          // Checked for every request, so requests after a parent abort get a synthetic
          // ResourceUnavailable answer without any traffic. Those answers do not set
          // lostConnection.
          if (ReferenceEquals(_parentHandle, null))
          {
            Log.Debug(this, "Sequence_ExecuteTransactionsRequest: no parent connection");
            pesp = new ObtanorErrorResponse(request, ObtanorErrorResponse.EObtanorErrorCode1.ResourceUnavailable, "Connection already closed");
            response.Add(pesp);
            // Only requests that may not fail set the batch result; the synthetic error response
            // is added in both cases.
            if (!request.MayFail)
              result = new CommunicationErrorException("Transaction failed - no parent connection: " + pesp);
            goto next;
          }
          // Reads resume at position 2 and writes at position 3; each runs as a child sequence
          // using the parent connection.
          if (request is ObtanorReadRequest)
          {
            Log.Debug(this, "Sequence_ExecuteTransactionsRequest: ObtanorReadRequest");
            preq = request as ObtanorReadRequest;
            Sequence_Read(context.NewChild(), preq, obtanorBridgeHandle);
            context.Yield();
            if (context.WaitForResponse(2)) break;
            context.BreakAfterYield = true;
            goto case 2;
          }
          else if (request is ObtanorWriteRequest)
          {
            Log.Debug(this, "Sequence_ExecuteTransactionsRequest: ObtanorWriteRequest");
            pwreq = request as ObtanorWriteRequest;
            Sequence_Write(context.NewChild(), pwreq, obtanorBridgeHandle);
            context.Yield();
            if (context.WaitForResponse(3)) break;
            context.BreakAfterYield = true;
            goto case 3;
          }
          else
          {
            // A request of an unknown type goes to the contract check and gets no entry in the
            // response list, so the list can then be shorter than the batch.
            DbC.Fail(this, "Unknown request type" + request);
            goto next;
          }
        // Runs once after the last request; without a lost connection it answers at once.
        transactionsDone:
          if (!lostConnection) goto respond;
          Log.Debug(this, "Sequence_ExecuteTransactionsRequest: Connection lost to underlying PA slave " + obtanorBridgeHandle);
          // The client learns about the loss before the batch response is sent, while the mutex is
          // still held.
          client.ConnectionAbortedNotification(obtanorBridgeHandle, new ObtanorAbortResponseParameters());

          // Removed so that the parent close check below can see an empty map when this was the
          // last connection.
          _openConnections.Remove(obtanorBridgeHandle);

          // The batch response is sent only after this child finishes, at position 4.
          Sequence_CheckCloseParentConnection(context.NewChild());
          context.Yield();
          if (context.WaitForResponse(4)) break;
          context.BreakAfterYield = true;
          goto case 4;
        case 4:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
        // Answers with the handle as received, the combined result, and the responses in request
        // order.
        respond:
          context.SetSequenceResult(new ExecuteTransactionsResponse(0, result, handle, response.ToArray()));
          _mutex.ReleaseMutex();
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;
        default:
          throw new ExecutionFinishedException();
      }
      // Saves all locals, followed by the parameters, so a resume can continue the loop at the
      // same index.
      context.PushObject(obtanorBridgeHandle);
      context.PushObject(result);
      context.PushObject(response);
      context.PushObject(lostConnection);
      context.PushObject(request);
      context.PushObject(pesp);
      context.PushObject(preq);
      context.PushObject(prso);
      context.PushObject(pese);
      context.PushObject(pwreq);
      context.PushObject(pwrso);
      context.PushObject(pwese);
      context.PushObject(requests);
      context.PushObject(i);
      ((object[])context.SequenceParameters)[0] = client;
      ((object[])context.SequenceParameters)[1] = handle;
      ((object[])context.SequenceParameters)[2] = lockKey;
      ((object[])context.SequenceParameters)[3] = transactions;
    }

    [SequenceImplementationFound]
    private void Sequence_ExecuteTransactionsRequest_Proxy_1DD9BA5D(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_ExecuteTransactionsRequest_Impl_1DD9BA5D(context, (ITransactionManagementClient)aParameter[0], (ConnectionHandle)aParameter[1], (String)aParameter[2], (TransactionRequestBase[])aParameter[3]);
    }

    /// <summary>
    /// Public entry for a transaction batch; lockKey is carried along but not used by the batch.
    /// </summary>
    public void Sequence_ExecuteTransactionsRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, String lockKey, TransactionRequestBase[] transactions)
    {
      SequenceFunction aProxyMethod = Sequence_ExecuteTransactionsRequest_Proxy_1DD9BA5D;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
				client,
				handle,
				lockKey,
				transactions,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }

    #endregion

    #region Sequence_Read

    /// <summary>
    /// Performs one Obtanor read as two parent transactions: a write that asks the slave for slot
    /// and index data, then a read that fetches the answer. The result is an ObtanorReadResponse or
    /// an ObtanorErrorResponse.
    /// </summary>
    private void Sequence_Read_Impl_A891B1D4(SequenceContext context, ObtanorReadRequest readRequest, ObtanorBridgeHandle obtanorBridgeHandle)
    {
      // read then works like this: pa controller --> wirte request -> fap slot --> write callback to pa slave --> obtanor read request --> write response from slave containing read response --> pa controller
      // respectively error responses in case something goes wrong. 
      ProfinetWriteRequest writerequest = default(ProfinetWriteRequest);
      ProfinetRequest readrequest = default(ProfinetRequest);
      ExecuteTransactionsResponse result = default(ExecuteTransactionsResponse);
      ProfinetReadResponse pfreadresponse = default(ProfinetReadResponse);
      ProfinetErrorResponse pfresponseerror = default(ProfinetErrorResponse);
      TransactionRequestBase[] request = default(TransactionRequestBase[]);
      TransactionRequestBase[] request2 = default(TransactionRequestBase[]);
      object[] response = default(object[]);
      object[] response2 = default(object[]);
      object[] response5 = default(object[]);
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      if (context.ExecutionPosition > 0)
      {
        response5 = (object[])context.PopObject();
        response2 = (object[])context.PopObject();
        response = (object[])context.PopObject();
        request2 = (TransactionRequestBase[])context.PopObject();
        request = (TransactionRequestBase[])context.PopObject();
        pfresponseerror = (ProfinetErrorResponse)context.PopObject();
        pfreadresponse = (ProfinetReadResponse)context.PopObject();
        result = (ExecuteTransactionsResponse)context.PopObject();
        readrequest = (ProfinetRequest)context.PopObject();
        writerequest = (ProfinetWriteRequest)context.PopObject();
      }
      switch(context.ExecutionPosition)
        {
        case 0:
          {
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
            // The write goes to the handle's FapSlot and carries the 8-byte read payload built
            // from the request's slot and index, the connection's address and
            // PnpbConst.ObtanorMaxDataLength.
            writerequest = new ProfinetWriteRequest(0, true, 0, obtanorBridgeHandle.FapSlot, 1, 8,
            CreateReadConfigPayload(readRequest.Slot, readRequest.Index, obtanorBridgeHandle.Parameters.Address, PnpbConst.ObtanorMaxDataLength));
            request = new TransactionRequestBase[] { writerequest };
            // Sent on the shared parent handle with an empty lock key; its outcome arrives at
            // position 1.
            _parent.ExecuteTransactionsRequest(context.RequestIdentifier, _parentHandle, string.Empty, request);
            context.Yield();
            if (context.WaitForResponse(1)) break;
            context.BreakAfterYield = true;
            goto case 1;
          }
        case 1:
          {
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            // The answer is fetched only if the request write succeeded; a failure goes straight
            // to the error reply.
            if (context.ExecutionResult.IsSuccessful())
            {
              // Fetches the answer from the same FapSlot with the arguments shown; the outcome
              // arrives at position 2.
              readrequest = new ProfinetReadRequest(0, true, 0, obtanorBridgeHandle.FapSlot, 1, 7, 240);
              request2 = new TransactionRequestBase[] { readrequest };
              _parent.ExecuteTransactionsRequest(context.RequestIdentifier, _parentHandle, string.Empty, request2);
              context.Yield();
              if (context.WaitForResponse(2)) break;
              context.BreakAfterYield = true;
              goto case 2;
            }
            else
            {
              goto readFailed;
            }

          }
        case 2:
          {
            if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
            if (context.ExecutionResult.IsSuccessful())
            {
              result = context.GetResult<ExecuteTransactionsResponse>();
              // Only one transaction was sent, so the first response is the only one. It is either
              // read data or a Profinet error.
              pfreadresponse = result.TransactionResponses[0] as ProfinetReadResponse;
              if (pfreadresponse != null)
              {
                // The slave's data is passed through as the Obtanor read data.
                response = new object[] { new ObtanorReadResponse(readRequest, pfreadresponse.Data) };
                context.SetSequenceResult(CoDIAException.Success, response);
              }
              else
              {
                // The parent exchange itself worked but the slave side failed: its error decode,
                // both error codes and description are copied into the Obtanor error.
                pfresponseerror = result.TransactionResponses[0] as ProfinetErrorResponse;
                response2 = new object[] { new ObtanorErrorResponse(readRequest, pfresponseerror.ErrorDecode, pfresponseerror.ErrorCode1, pfresponseerror.ErrorCode2, pfresponseerror.Description) };
                context.SetSequenceResult(new CommunicationErrorException(pfresponseerror.Description), response2);
                goto readDone;
              }
            }
          }
        // Reached from a failed request write, from a failed answer read, and by falling through
        // after a good read. The check below lets only the two failures build a ReadError
        // response.
        readFailed:
          if (!context.ExecutionResult.IsSuccessful())
          {
            // Uses the ReadError code with the parent's message, and keeps the parent's failure as
            // the sequence result.
            response5 = new object[] { new ObtanorErrorResponse(readRequest, ObtanorErrorResponse.EObtanorErrorCode1.ReadError, context.ExecutionResult.ResponseCode.Message) };
            context.SetSequenceResult(context.ExecutionResult.ResponseCode, response5);
          }
        // This sequence holds no mutex; its caller holds the bridge mutex for the whole exchange.
        readDone:
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;
        default:
          throw new ExecutionFinishedException();
      }
      // Ten locals saved in the reverse of the pop order, then the two parameters.
      context.PushObject(writerequest);
      context.PushObject(readrequest);
      context.PushObject(result);
      context.PushObject(pfreadresponse);
      context.PushObject(pfresponseerror);
      context.PushObject(request);
      context.PushObject(request2);
      context.PushObject(response);
      context.PushObject(response2);
      context.PushObject(response5);
      ((object[])context.SequenceParameters)[0] = readRequest;
      ((object[])context.SequenceParameters)[1] = obtanorBridgeHandle;
    }

    [SequenceImplementationFound]
    private void Sequence_Read_Proxy_A891B1D4(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_Read_Impl_A891B1D4(context, (ObtanorReadRequest)aParameter[0], (ObtanorBridgeHandle)aParameter[1]);
    }

    /// <summary>
    /// Private entry used by the open probe and by transaction batches, always on a child context
    /// of a sequence holding the mutex.
    /// </summary>
    private void Sequence_Read(SequenceContext context, ObtanorReadRequest readRequest, ObtanorBridgeHandle obtanorBridgeHandle)
    {
      SequenceFunction aProxyMethod = Sequence_Read_Proxy_A891B1D4;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
				readRequest,
				obtanorBridgeHandle,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }

    #endregion

    #region Sequence_Write

    /// <summary>
    /// Performs one Obtanor write as a single parent write transaction to the handle's FapSlot. The
    /// result is an ObtanorWriteResponse, or an ObtanorErrorResponse with either the slave's codes
    /// or WriteError.
    /// </summary>
    private void Sequence_Write_Impl_3312BB6A(SequenceContext context, ObtanorWriteRequest writeRequest, ObtanorBridgeHandle obtanorBridgeHandle)
    {
      ExecuteTransactionsResponse result = default(ExecuteTransactionsResponse);
      ProfinetWriteResponse pfWriteResponse = default(ProfinetWriteResponse);
      ProfinetErrorResponse pfResponseError = default(ProfinetErrorResponse);
      object[] response = default(object[]);
      object[] response2 = default(object[]);
      object[] response3 = default(object[]);
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      ProfinetWriteRequest request;
      TransactionRequestBase[] requests;
      if (context.ExecutionPosition > 0)
      {
        response3 = (object[])context.PopObject();
        response2 = (object[])context.PopObject();
        response = (object[])context.PopObject();
        requests = (TransactionRequestBase[])context.PopObject();
        pfResponseError = (ProfinetErrorResponse)context.PopObject();
        pfWriteResponse = (ProfinetWriteResponse)context.PopObject();
        result = (ExecuteTransactionsResponse)context.PopObject();
        request = (ProfinetWriteRequest)context.PopObject();
      }
      switch (context.ExecutionPosition)
      {
        case 0:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          // The payload holds the request's slot, index and data with the connection's address;
          // the arguments before it differ from the read's request write only in 7 against 8.
          request = new ProfinetWriteRequest(0, true, 0, obtanorBridgeHandle.FapSlot, 1, 7,
           CreateWritePayload(writeRequest.Slot, writeRequest.Index, obtanorBridgeHandle.Parameters.Address, writeRequest.Data));

          requests = new TransactionRequestBase[] { request };
          // The outcome arrives at position 1, the only resume point.
          _parent.ExecuteTransactionsRequest(context.RequestIdentifier, _parentHandle, string.Empty, requests);
          context.Yield();
          if (context.WaitForResponse(1)) break;
          context.BreakAfterYield = true;
          goto case 1;
        case 1:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          if (context.ExecutionResult.IsSuccessful())
          {
            result = context.GetResult<ExecuteTransactionsResponse>();
            // Only one transaction was sent, so the first response decides between success and a
            // slave error.
            pfWriteResponse = result.TransactionResponses[0] as ProfinetWriteResponse;
            if (pfWriteResponse != null)
            {
              response = new object[] { new ObtanorWriteResponse(writeRequest) };
              context.SetSequenceResult(CoDIAException.Success, response);
            }
            else
            {
              // The parent exchange worked but the slave refused: its decode, codes and
              // description are copied into the Obtanor error, with CommunicationErrorException as
              // the result.
              pfResponseError = result.TransactionResponses[0] as ProfinetErrorResponse;
              response2 = new object[] { new ObtanorErrorResponse(writeRequest, pfResponseError.ErrorDecode, pfResponseError.ErrorCode1, pfResponseError.ErrorCode2, pfResponseError.Description) };
              context.SetSequenceResult(new CommunicationErrorException(pfResponseError.Description), response2);
            }
          }
          else
          {
            // The parent exchange itself failed: the answer uses the WriteError code with the
            // parent's message, and keeps the parent's failure as the result.
            response3 = new object[] { new ObtanorErrorResponse(writeRequest, ObtanorErrorResponse.EObtanorErrorCode1.WriteError, context.ExecutionResult.ResponseCode.Message) };
            context.SetSequenceResult(context.ExecutionResult.ResponseCode, response3);
          }
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;
        default:
          throw new ExecutionFinishedException();
      }
      context.PushObject(request);
      context.PushObject(result);
      context.PushObject(pfWriteResponse);
      context.PushObject(pfResponseError);
      context.PushObject(requests);
      context.PushObject(response);
      context.PushObject(response2);
      context.PushObject(response3);
      ((object[])context.SequenceParameters)[0] = writeRequest;
      ((object[])context.SequenceParameters)[1] = obtanorBridgeHandle;
    }

    [SequenceImplementationFound]
    private void Sequence_Write_Proxy_3312BB6A(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_Write_Impl_3312BB6A(context, (ObtanorWriteRequest)aParameter[0], (ObtanorBridgeHandle)aParameter[1]);
    }

    /// <summary>
    /// Private entry used only by transaction batches, which hold the mutex while it runs.
    /// </summary>
    private void Sequence_Write(SequenceContext context, ObtanorWriteRequest writeRequest, ObtanorBridgeHandle obtanorBridgeHandle)
    {
      SequenceFunction aProxyMethod = Sequence_Write_Proxy_3312BB6A;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
				writeRequest,
				obtanorBridgeHandle,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }


    #endregion

    #region Sequence_LockConnectionRequest

    /// <summary>
    /// Connection locking is not offered by the bridge; the first step throws.
    /// </summary>
    private void Sequence_LockConnectionRequest_Impl_8DA92440(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
    {
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      switch (context.ExecutionPosition)
      {
        case 0:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          // Thrown before any state is touched or the mutex is taken.
          throw new NotSupportedException();
        default:
          throw new ExecutionFinishedException();
      }
    }

    [SequenceImplementationFound]
    private void Sequence_LockConnectionRequest_Proxy_8DA92440(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_LockConnectionRequest_Impl_8DA92440(context, (ITransactionManagementClient)aParameter[0], (ConnectionHandle)aParameter[1]);
    }

    public void Sequence_LockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle)
    {
      SequenceFunction aProxyMethod = Sequence_LockConnectionRequest_Proxy_8DA92440;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
				client,
				handle,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }

    #endregion

    #region Sequence_UnlockConnectionRequest

    /// <summary>
    /// Unlocking is not offered either; the first step throws in the same way.
    /// </summary>
    private void Sequence_UnlockConnectionRequest_Impl_D299983A(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, String lockContext)
    {
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      switch (context.ExecutionPosition)
      {
        case 0:
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          // Thrown before any state is touched or the mutex is taken.
          throw new NotSupportedException();
        default:
          throw new ExecutionFinishedException();
      }
    }

    [SequenceImplementationFound]
    private void Sequence_UnlockConnectionRequest_Proxy_D299983A(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_UnlockConnectionRequest_Impl_D299983A(context, (ITransactionManagementClient)aParameter[0], (ConnectionHandle)aParameter[1], (String)aParameter[2]);
    }

    public void Sequence_UnlockConnectionRequest(SequenceContext context, ITransactionManagementClient client, ConnectionHandle handle, String lockContext)
    {
      SequenceFunction aProxyMethod = Sequence_UnlockConnectionRequest_Proxy_D299983A;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
				client,
				handle,
				lockContext,
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }

    #endregion

    #region Sequence_CheckCloseParentConnection

    /// <summary>
    /// Closes the parent connection when no Obtanor connection is left. Callers run it as a child
    /// while holding the mutex, so the map cannot change between the test and the close.
    /// </summary>
    private void Sequence_CheckCloseParentConnection_Impl_F41C9D69(SequenceContext context)
    {
      if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
      context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
      switch (context.ExecutionPosition)
      {
        case 0:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break(); // NEVER STEP INTO!
          Log.Debug(this, "Sequence_CheckCloseParentConnection");
          // Does nothing while any connection is stored or when no parent is open; for example,
          // closing one of two connections leaves the parent open.
          if (_openConnections.Count != 0 || _parentHandle == null) goto done;
          Log.Debug(this, "Sequence_CheckCloseParentConnection: No more Obtanor connections, close parent connection");
          // Closes with no parameters; the outcome arrives at position 1.
          _parent.CloseConnectionRequest(context.RequestIdentifier, _parentHandle, null);
          context.Yield();
          // Returns without saving anything because this sequence has no locals to keep.
          if (context.WaitForResponse(1)) return;
          context.BreakAfterYield = true;
          goto case 1;
        }

        case 1:
        {
          if (AutomaticBreakpoints.ProcessAtomaticBreak(context)) Debugger.Break();
          // The response type is checked and a failed close only produces a warning, so the
          // sequence goes on either way.
          DbC.AssertResponseType(this, context, typeof(CloseConnectionResponse));
          DbC.WarnIfNotSuccess(this, context, "CloseConnectionRequest");
          // Cleared even after a failed close, so the next open always starts a new parent
          // connection.
          _parentHandle = null;
          goto done;
        }

        done:
          context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
          return;
        default:
        {
          throw new ExecutionFinishedException();
        }
      }
    }

    [SequenceImplementationFound]
    private void Sequence_CheckCloseParentConnection_Proxy_F41C9D69(SequenceContext context)
    {
      object[] aParameter = context.SequenceParameters;
      Sequence_CheckCloseParentConnection_Impl_F41C9D69(context);
    }

    /// <summary>
    /// Private entry used by open, close, abort and transaction batches; it takes no parameters
    /// because it reads only the bridge's fields.
    /// </summary>
    private void Sequence_CheckCloseParentConnection(SequenceContext context)
    {
      SequenceFunction aProxyMethod = Sequence_CheckCloseParentConnection_Proxy_F41C9D69;
      if (context == null) { context = new SequenceContext(); }
      if (context.IsDisposed()) { throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again."); }
      context.ContextInformation.SequenceFunction = aProxyMethod;
      Object[] aParameter = new Object[]
			{
			};
      CoRoutine.ExecuteSequence(context, aParameter);
    }
    #endregion

    #endregion
  }
}
