/*
 * Serves start and stop server requests by running each one as a resumable sequence on the
 * BrinoLin coroutine infrastructure. An interface call creates a SequenceContext for the
 * configured domain and hands it to Sequence_*Request. That method registers the matching proxy as
 * the context's sequence function, packs requestId into the parameter array and starts
 * CoRoutine.ExecuteSequence. The proxy unpacks requestId and calls the Impl method, which runs the
 * adapter delegate given to the constructor and then answers the client with
 * CoDIAException.Success. Start and stop follow the same steps, each with its own delegate and
 * client callback.
 */
using BrinoLin.Infrastructure.AsynchronousExecution;
using PrireLin.Services.Application.StartStopServerService;

namespace PrireLin.Services.Implementation.Application.StartStopServerService
{
   public sealed class StartStopServerServer : BrinoLin.Services.Implementation.ServiceBase,
      PrireLin.Services.Application.StartStopServerService.IStartStopServerServer
   {
      /// <summary>
      /// Client, domain and delegates come from the constructor unchecked; Dispose(true) nulls the
      /// client and delegates, so a sequence run after that would throw NullReferenceException when
      /// invoking them.
      /// </summary>
      IStartStopServerClient _client;
      readonly string _sequenceDomain;
      /// <summary>
      /// Adapter callback that does the actual start or stop; it receives a child of the running
      /// sequence's context.
      /// </summary>
      public delegate void StartStopServerDelegate(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context);
      StartStopServerDelegate _startServerDelegate;
      StartStopServerDelegate _stopServerDelegate;
      
      public StartStopServerServer(
         IStartStopServerClient client,
         string sequenceDomain,
         StartStopServerDelegate startAdapterDelegate, 
         StartStopServerDelegate stopAdapterDelegate) {
         _client = client;
         _sequenceDomain = sequenceDomain;
         _startServerDelegate = startAdapterDelegate;
         _stopServerDelegate = stopAdapterDelegate;
      }

      /// <summary>
      /// Clears the references only on explicit disposal; base disposal runs in both cases.
      /// </summary>
      protected override void Dispose(bool disposing) {
         if (disposing)
         {
            _startServerDelegate = null;
            _stopServerDelegate = null;
            _client = null;
         }
         base.Dispose(disposing);
      }

      void IStartStopServerServer.StartServerRequest(int requestId)
      {
         // Each request gets a fresh context in the service's sequence domain, so the null-context
         // branch in Sequence_StartServerRequest is not taken from here.
         Sequence_StartServerRequest(
            new SequenceContext(_sequenceDomain),
            requestId);
      }
      void Sequence_StartServerRequest_Impl_02358A8C(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
      {
         // ExecutionPosition selects where the run picks up: below 0 is rejected, 0 runs the
         // delegate step, 1 skips straight to the client response, and above 1 throws
         // ExecutionFinishedException.
         if(context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
         context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
      
         
         if(context.ExecutionPosition != 0)
         {
            {} // short pipe
         }

         if(context.ExecutionPosition != 1)
         {
            if(context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            
            {   if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Starts the adapter on a child context, yields, then calls WaitForResponse(1).
                // When that returns true the method jumps to l0 and returns without answering,
                // leaving a run at position 1 to send the response. When it returns false it sets
                // BreakAfterYield and falls through to answer at once.
                _startServerDelegate(context.NewChild());
                context.Yield();
            if (context.WaitForResponse(1))
               goto l0;
             context.BreakAfterYield = true;
            }
         }else{
            {} // short pipe
         }
         if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
               // Success is reported unconditionally; nothing in this method inspects what the
               // adapter delegate did.
               _client.StartServerResponse(
                  requestId,
                              BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);
            
      
         context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
         return;
   // Writes requestId back into SequenceParameters[0] before returning, since the proxy reads
   // args[0] from there on any later run.
   l0:
         context.SequenceParameters[0] = 
   requestId;
      }

      [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
      void Sequence_StartServerRequest_Proxy_02358A8C(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
      {
         object[] args = context.SequenceParameters;
         Sequence_StartServerRequest_Impl_02358A8C(context, 
            (int)args[0]
         );
      }
      void Sequence_StartServerRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
      {
         // A null context is replaced by a default one, while a disposed context throws
         // ObjectDisposedException; the order of the parameter array must match the (int)args[0]
         // cast in the proxy.
         BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceDb = Sequence_StartServerRequest_Proxy_02358A8C;
         if(context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
         if(context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
         context.ContextInformation.SequenceFunction = 
        sequenceDb;
           object[] sequenceParameters = new object[] {
              requestId
           };
           BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
              context,
              sequenceParameters);
      }
      
      void PrireLin.Services.Application.StartStopServerService.IStartStopServerServer.StopServerRequest(int requestId)
      {
         Sequence_StopServerRequest(
            new SequenceContext(_sequenceDomain),
            requestId);
      }
      void Sequence_StopServerRequest_Impl_708E814D(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
      {
         if(context.ExecutionPosition < 0) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionNotStartedException();
         context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Executing;
      
         
         if(context.ExecutionPosition != 0)
         {
            {} // short pipe
         }

         if(context.ExecutionPosition != 1)
         {
            if(context.ExecutionPosition > 1) throw new BrinoLin.Infrastructure.AsynchronousExecution.Implementation.ExecutionFinishedException();
            
            {   if(BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
                // Mirrors the start sequence: it runs the stop delegate on a child context, then
                // either suspends at l0 or answers StopServerResponse directly.
                _stopServerDelegate(context.NewChild());
                context.Yield();
            if (context.WaitForResponse(1))
               goto l0;
             context.BreakAfterYield = true;
            }
         }else{
            {} // short pipe
         }
         if (BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context)) System.Diagnostics.Debugger.Break();
               _client.StopServerResponse(
                  requestId,
                              BrinoLin.Infrastructure.Exceptions.CoDIAException.Success);
            
      
         context.ExecutionState = BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext.SequenceExecutionState.Finished;
         return;
   l0:
         context.SequenceParameters[0] = 
   requestId;
      }

      [BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceImplementationFound]
      void Sequence_StopServerRequest_Proxy_708E814D(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context)
      {
         object[] args = context.SequenceParameters;
         Sequence_StopServerRequest_Impl_708E814D(context, 
            (int)args[0]
         );
      }
      void Sequence_StopServerRequest(BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext context, int requestId)
      {
         // Same setup as the start path, bound to the stop proxy.
         BrinoLin.Infrastructure.AsynchronousExecution.Implementation.SequenceFunction sequenceDb = Sequence_StopServerRequest_Proxy_708E814D;
         if(context == null) context = new BrinoLin.Infrastructure.AsynchronousExecution.SequenceContext();
         if(context.IsDisposed()) throw new System.ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
         context.ContextInformation.SequenceFunction = 
        sequenceDb;
           object[] sequenceParameters = new object[] {
              requestId
           };
           BrinoLin.Infrastructure.AsynchronousExecution.CoRoutine.ExecuteSequence(
              context,
              sequenceParameters);
      }
   }
}
