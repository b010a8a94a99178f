/*
 * Lets one device-model client use a master server that other clients share. Each of the three
 * server requests received here starts a coroutine sequence. The sequence calls the matching
 * sequence on the master, passing this wrapper's own coroutine client instead of the original
 * client. It then suspends until the master's result arrives and passes that result to the
 * original client's matching response method. Progress notifications raised on the coroutine
 * client during multi-parameter reads and writes go straight on to the original client.
 */
#region File Imports
#endregion

namespace PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService
{
   using BrinoLin.Infrastructure.AsynchronousExecution;
   using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
   using BrinoLin.Infrastructure.DesignByContract;
   using BrinoLin.Services.Application.Communication;

   using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
   using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;

   /// <summary>
   /// Lets a single original client use a shared multi-client server.
   /// </summary>
   public class DeviceModelCommunicationMultiClientServerWrapper
      : TransactionManagementServer, IDeviceModelCommunicationServer
   {
      // These members store references to original client and master.
      private IDeviceModelCommunicationClient _originalClient;
      /// <summary>
      /// Every sequence asserts this is non-null before calling the master, so no request can start
      /// once Dispose has cleared it.
      /// </summary>
      private IDeviceModelCommunicationMultiClientServer _master;

      private DeviceModelCommunicationClient _myCoRoutineClient;  // Client instance required by MasterServer

      #region Constructor - DeviceModelCommunicationMultiClientServerWrapper(string sequenceDomainName, IDeviceModelCommunicationMultiClientServer master, IDeviceModelCommunicationClient originalClient)
      /// <summary>
      /// This constructor.
      /// </summary>
      /// <param name="sequenceDomainName"></param>
      /// <param name="master"></param>
      /// <param name="originalClient"></param>
      public DeviceModelCommunicationMultiClientServerWrapper(string sequenceDomainName, IDeviceModelCommunicationMultiClientServer master, IDeviceModelCommunicationClient originalClient)
         : this(sequenceDomainName, master, originalClient, new DeviceModelCommunicationClient())
      {
      }
      #endregion

      #region Constructor - DeviceModelCommunicationMultiClientServerWrapper(string sequenceDomainName, IDeviceModelCommunicationMultiClientServer master, IDeviceModelCommunicationClient originalClient, DeviceModelCommunicationClient myCoRoutineClient)
      /// <summary>
      /// This constructor.
      /// </summary>
      /// <param name="sequenceDomainName"></param>
      /// <param name="master"></param>
      /// <param name="originalClient"></param>
      /// <param name="myCoRoutineClient"></param>
      public DeviceModelCommunicationMultiClientServerWrapper(string sequenceDomainName, IDeviceModelCommunicationMultiClientServer master, IDeviceModelCommunicationClient originalClient, DeviceModelCommunicationClient myCoRoutineClient)
         : base(sequenceDomainName, master, originalClient, myCoRoutineClient)
      {
         // The same master and original client also go to the base constructor; the sequences and
         // callbacks below use these copies.
         _master = master;
         _originalClient = originalClient;
         _myCoRoutineClient = myCoRoutineClient;

         // The master gets the coroutine client, not the original client, so these two handlers
         // are this class's path for carrying multi-transaction progress back to the original
         // client.
         _myCoRoutineClient.ReadMultipleProgressNotification += new DeviceModelCommunicationClient.ReadWriteMultipleProgressNotification(_myCoRoutineClient_ReadMultipleProgressNotification);
         _myCoRoutineClient.WriteMultipleProgressNotification += new DeviceModelCommunicationClient.ReadWriteMultipleProgressNotification(_myCoRoutineClient_WriteMultipleProgressNotification);
      }
      #endregion

      #region Dispose
      ///<summary>
      /// Free up disposable resources.
      ///</summary>
      ///<param name="disposing">The consumer sets __disposing__ to __true__ if it is actively disposing the object, and to __false__ if it is simply doing garbage collection.</param>
      protected override void Dispose(bool disposing)
      {
         // References are released only on explicit disposal; a finalizer pass only runs the base
         // class's cleanup.
         if (disposing)
         {
            // The wrapper owns the original client and disposes it. The master is shared with
            // the other wrappers and stays with its owner; the wrapper only lets go of it.
            if (_originalClient != null && _originalClient is System.IDisposable)
            {
               (_originalClient as System.IDisposable).Dispose();
            }
            _originalClient = null;
            _master = null;

            // The coroutine client is disposed here, whether the shorter constructor created it or
            // the caller passed it in.
            if (_myCoRoutineClient != null)
            {
               _myCoRoutineClient.Dispose();
            }
            _myCoRoutineClient = null;
         }
         // Base disposal runs last, after this class has released its own references.
         base.Dispose(disposing);
      }
      #endregion

      #region "Interface Client Impl"

      #region ReadDeviceParametersRequest
      /// <summary>
      /// Each request runs as a new sequence under a fresh context named by the inherited sequence
      /// domain. The reply comes back later through the original client's response method, not as a
      /// return value.
      /// </summary>
      void IDeviceModelCommunicationServer.ReadDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
      {
         Sequence_ReadDeviceParametersRequest(new SequenceContext(_sequenceDomainName), requestId, handle, clientRef, deviceParameters);
      }
      #endregion

      #region WriteDeviceParametersRequest
      /// <summary>
      /// This follows the same pattern as the read request but carries parameter values to be
      /// written.
      /// </summary>
      void IDeviceModelCommunicationServer.WriteDeviceParametersRequest(int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
      {
         Sequence_WriteDeviceParametersRequest(new SequenceContext(_sequenceDomainName), requestId, handle, clientRef, deviceParameters);
      }
      #endregion

      #region GetConnectionStateRequest
      /// <summary>
      /// This follows the same pattern, but only the request id and the handle are carried into the
      /// sequence.
      /// </summary>
      void IDeviceModelCommunicationServer.GetConnectionStateRequest(int requestId, ConnectionHandle handle)
      {
         Sequence_GetConnectionStateRequest(new SequenceContext(_sequenceDomainName), requestId, handle);
      }
      #endregion

      #endregion |Interface Client Impl|

      #region "Sequences"

      #region ReadDeviceParametersRequest
      /// <summary>
      /// This is the body of the read sequence, which is entered with ExecutionPosition 0 on the
      /// first run and 1 after resuming. For example, a first entry at 0 pops nothing and calls the
      /// master with a child context; if it must wait, it pushes one placeholder and returns. The
      /// next entry at 1 pops that placeholder, skips the call block and reads the result. A
      /// position below 0 or above 1 throws.
      /// </summary>
      private void Sequence_ReadDeviceParametersRequest_Impl_47506D24(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
      {
         DeviceModelCommunicationClientData.ReadDeviceParametersResponse resultRet1 = default(DeviceModelCommunicationClientData.ReadDeviceParametersResponse);

         if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

         context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

         // This pop matches the single push made before suspending, which keeps the context's
         // object stack balanced; the result below overwrites the popped value.
         if (context.ExecutionPosition != 0) resultRet1 = (DeviceModelCommunicationClientData.ReadDeviceParametersResponse)context.PopObject();

         if (context.ExecutionPosition != 1)
         {
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            { System.Diagnostics.Debugger.Break(); }

            // The master receives the coroutine client, so the result is collected by this
            // wrapper's sequence rather than going straight to the original client. The handle,
            // clientRef and parameter descriptions pass through unchanged, but requestId stays
            // here.
            DbC.Assert(this, _master != null, "I have no master to call!");
            _master.Sequence_ReadDeviceParametersRequest(context.NewChild(), _myCoRoutineClient, handle, clientRef, deviceParameters);

            context.Yield();

            // If a wait is reported, the arguments are written back into SequenceParameters so the
            // proxy can call this method again with the same values on resumption.
            if (context.WaitForResponse(1))
            {
               context.PushObject(resultRet1);

               context.SequenceParameters[0] = requestId;
               context.SequenceParameters[1] = handle;
               context.SequenceParameters[2] = clientRef;
               context.SequenceParameters[3] = deviceParameters;
               return;
            }
            // If no wait is reported, the method goes on in this same call to read the result,
            // with BreakAfterYield set on the context.
            context.BreakAfterYield = true;
         }

         if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
         { System.Diagnostics.Debugger.Break(); }

         // The master's result is unpacked field by field into the original client's response, and
         // this sequence's own requestId is added back because the master never received it.
         resultRet1 = context.GetResult<DeviceModelCommunicationClientData.ReadDeviceParametersResponse>();

         _originalClient.ReadDeviceParametersResponse(requestId, resultRet1.ResponseCode, resultRet1.Handle, resultRet1.ClientRef, resultRet1.DeviceParameters);

         // Finished is set only on this path; a sequence that suspended and returned above is left
         // in the Executing state.
         context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      }

      /// <summary>
      /// The coroutine runner calls this entry point, which casts the four stored parameters back
      /// to their types by index. That order must match both the array built in the starter method
      /// and the write-back before suspending.
      /// </summary>
      [SequenceImplementationFound]
      private void Sequence_ReadDeviceParametersRequest_Proxy_47506D24(SequenceContext context)
      {
         var __ListParameter = context.SequenceParameters;
         Sequence_ReadDeviceParametersRequest_Impl_47506D24(context, (System.Int32)__ListParameter[0], (ConnectionHandle)__ListParameter[1], (System.Int32)__ListParameter[2], (DeviceParameterDescription[])__ListParameter[3]);
      }

      /// <summary>
      /// Binds the proxy to the context and runs it with the arguments packed in the proxy's order.
      /// A null context is replaced with a new one, and a disposed context is refused.
      /// </summary>
      private void Sequence_ReadDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterDescription[] deviceParameters)
      {
         SequenceFunction sequenceFunction = new SequenceFunction(Sequence_ReadDeviceParametersRequest_Proxy_47506D24);

         if (context == null) context = new SequenceContext();

         if (context.IsDisposed())
         {
            throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
         }

         context.ContextInformation.SequenceFunction = sequenceFunction;
         CoRoutine.ExecuteSequence(context, new object[4] { requestId, handle, clientRef, deviceParameters });
      }
      /// <summary>
      /// This is the write counterpart of the read sequence, with the same two-position flow and
      /// the same single push and pop. It carries DeviceParameterValue arrays and forwards the
      /// write response.
      /// </summary>
      private void Sequence_WriteDeviceParametersRequest_Impl_397FF129(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
      {
         DeviceModelCommunicationClientData.WriteDeviceParametersResponse resultRet1 = default(DeviceModelCommunicationClientData.WriteDeviceParametersResponse);

         if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

         context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

         if (context.ExecutionPosition != 0) resultRet1 = (DeviceModelCommunicationClientData.WriteDeviceParametersResponse)context.PopObject();

         if (context.ExecutionPosition != 1)
         {
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            { System.Diagnostics.Debugger.Break(); }

            DbC.Assert(this, _master != null, "I have no master to call!");
            // As with reads, requestId is kept here while the handle, clientRef and values go to
            // the master with the coroutine client.
            _master.Sequence_WriteDeviceParametersRequest(context.NewChild(), _myCoRoutineClient, handle, clientRef, deviceParameters);

            context.Yield();

            if (context.WaitForResponse(1))
            {
               context.PushObject(resultRet1);

               context.SequenceParameters[0] = requestId;
               context.SequenceParameters[1] = handle;
               context.SequenceParameters[2] = clientRef;
               context.SequenceParameters[3] = deviceParameters;
               return;
            }
            context.BreakAfterYield = true;
         }

         if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
         { System.Diagnostics.Debugger.Break(); }

         resultRet1 = context.GetResult<DeviceModelCommunicationClientData.WriteDeviceParametersResponse>();

         // Every response field comes from the master's result except requestId, which comes from
         // this sequence's own arguments.
         _originalClient.WriteDeviceParametersResponse(requestId, resultRet1.ResponseCode, resultRet1.Handle, resultRet1.ClientRef, resultRet1.DeviceParameters);

         context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      }

      [SequenceImplementationFound]
      private void Sequence_WriteDeviceParametersRequest_Proxy_397FF129(SequenceContext context)
      {
         var __ListParameter = context.SequenceParameters;
         Sequence_WriteDeviceParametersRequest_Impl_397FF129(context, (System.Int32)__ListParameter[0], (ConnectionHandle)__ListParameter[1], (System.Int32)__ListParameter[2], (DeviceParameterValue[])__ListParameter[3]);
      }

      private void Sequence_WriteDeviceParametersRequest(SequenceContext context, int requestId, ConnectionHandle handle, int clientRef, DeviceParameterValue[] deviceParameters)
      {
         SequenceFunction sequenceFunction = new SequenceFunction(Sequence_WriteDeviceParametersRequest_Proxy_397FF129);

         if (context == null) context = new SequenceContext();

         if (context.IsDisposed())
         {
            throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
         }

         context.ContextInformation.SequenceFunction = sequenceFunction;
         CoRoutine.ExecuteSequence(context, new object[4] { requestId, handle, clientRef, deviceParameters });
      }
      /// <summary>
      /// The connection-state sequence follows the same two-position flow with only two parameters.
      /// The two-element array in the starter and the two write-backs before suspending must stay
      /// aligned with the proxy's casts at indexes 0 and 1.
      /// </summary>
      private void Sequence_GetConnectionStateRequest_Impl_5CF337D4(SequenceContext context, int requestId, ConnectionHandle handle)
      {
         DeviceModelCommunicationClientData.GetConnectionStateResponse resultRet1 = default(DeviceModelCommunicationClientData.GetConnectionStateResponse);

         if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();

         context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

         if (context.ExecutionPosition != 0) resultRet1 = (DeviceModelCommunicationClientData.GetConnectionStateResponse)context.PopObject();

         if (context.ExecutionPosition != 1)
         {
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
            { System.Diagnostics.Debugger.Break(); }

            DbC.Assert(this, _master != null, "I have no master to call!");
            _master.Sequence_GetConnectionStateRequest(context.NewChild(), _myCoRoutineClient, handle);

            context.Yield();

            if (context.WaitForResponse(1))
            {
               context.PushObject(resultRet1);

               context.SequenceParameters[0] = requestId;
               context.SequenceParameters[1] = handle;
               return;
            }
            context.BreakAfterYield = true;
         }

         if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
         { System.Diagnostics.Debugger.Break(); }

         resultRet1 = context.GetResult<DeviceModelCommunicationClientData.GetConnectionStateResponse>();

         // Only the response code and the state are forwarded; this response carries no handle or
         // clientRef.
         _originalClient.GetConnectionStateResponse(requestId, resultRet1.ResponseCode, resultRet1.State);

         context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
      }

      [SequenceImplementationFound]
      private void Sequence_GetConnectionStateRequest_Proxy_5CF337D4(SequenceContext context)
      {
         var __ListParameter = context.SequenceParameters;
         Sequence_GetConnectionStateRequest_Impl_5CF337D4(context, (System.Int32)__ListParameter[0], (ConnectionHandle)__ListParameter[1]);
      }

      private void Sequence_GetConnectionStateRequest(SequenceContext context, int requestId, ConnectionHandle handle)
      {
         SequenceFunction sequenceFunction = new SequenceFunction(Sequence_GetConnectionStateRequest_Proxy_5CF337D4);

         if (context == null) context = new SequenceContext();

         if (context.IsDisposed())
         {
            throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
         }

         context.ContextInformation.SequenceFunction = sequenceFunction;
         CoRoutine.ExecuteSequence(context, new object[2] { requestId, handle });
      }
      #endregion

      #endregion |Sequences|

      #region "Callbacks"
      /// <summary>
      /// Runs when the coroutine client reports read progress and passes the handle, clientRef and
      /// counts on unchanged, so 3 finished out of 10 total reaches the original client as 3 of 10.
      /// </summary>
      private void _myCoRoutineClient_ReadMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions)
      {
         DbC.Assert(this, _originalClient != null, "I have no client to call!");
         _originalClient.ReadMultipleProgressNotification(handle, clientRef, totalTransactions, finishedTransactions);
      }

      /// <summary>
      /// Write progress is forwarded the same way as read progress, with the same assertion on the
      /// original client.
      /// </summary>
      private void _myCoRoutineClient_WriteMultipleProgressNotification(ConnectionHandle handle, int clientRef, int totalTransactions, int finishedTransactions)
      {
         DbC.Assert(this, _originalClient != null, "I have no client to call!");
         _originalClient.WriteMultipleProgressNotification(handle, clientRef, totalTransactions, finishedTransactions);
      }
      #endregion |Callbacks|

   }
}
