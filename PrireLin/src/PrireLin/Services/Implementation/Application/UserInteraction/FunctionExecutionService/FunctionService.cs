/*
 * Keeps a registry of named functions and runs them on request from one client, tracking each
 * running instance until it reports completion. A FunctionDescriptor supplies a start delegate and
 * an optional cancel delegate. Each invoke creates a PFFunctionInstanceHandle, stamps it with this
 * server's domain, answers the client, then starts the function. The object that the start
 * delegate returns is stored against that handle and is later passed to the cancel delegate.
 * Completion notifications remove the handle and can resume a sequence waiting in
 * Sequence_WaitFunctionsTerminated. SetClient must be called before any request, because every
 * request path calls _client without a null check.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Services.Implementation;

namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>
    /// Pairs a function name with its delegates. The object returned by StartFunction is kept by
    /// the server and handed back to CancelFunction. CancelFunction may be null, and then every
    /// cancel request for that function is answered as a failure.
    /// </summary>
    public class FunctionDescriptor
    {
        public readonly string Name;
        public readonly StartFunctionDelegate StartFunction;
        public readonly CancelFunctionDelegate CancelFunction;

        public delegate object StartFunctionDelegate(FunctionInstanceHandle handle, FunctionParameters parameters);
        public delegate bool CancelFunctionDelegate(object reference);

        public FunctionDescriptor(String name, StartFunctionDelegate startFunction, CancelFunctionDelegate cancelFunction)
        {
            Name = name;
            StartFunction = startFunction;
            CancelFunction = cancelFunction;
        }

        public override String ToString()
        {
            return "FunctionDescriptor: " + Name;
        }
    }

    /// <summary>
    /// Identifies one running instance and serves as the key of the running-functions table. All
    /// four fields go into the base class's hash data, and Key is unique within one server.
    /// </summary>
    [Serializable]
    class PFFunctionInstanceHandle : FunctionInstanceHandle
    {
        public readonly int Key;
        public readonly string Name;
        public readonly string ServerName;
        public readonly FunctionParameters Parameters;

        public PFFunctionInstanceHandle(int key, string name, string serverName, FunctionParameters parameters)
        {
            Key = key;
            Name = name;
            ServerName = serverName;
            Parameters = parameters;
        }

        public override String ToString()
        {
            return "PFFunctionInstanceHandle: " + Name + " Parameters: " + Parameters;
        }

        protected override void OnGetHashData(ArrayList customHashFields)
        {
            customHashFields.Add(Key);
            customHashFields.Add(Name);
            customHashFields.Add(ServerName);
            customHashFields.Add(Parameters);
        }
    }

    public class FunctionExecutionServer : ServiceBase, IFunctionExecutionServer
    {
        IFunctionExecutionClient _client;
        /// <summary>
        /// Pre-incremented for each started instance, so the first handle gets key 1, the second
        /// key 2, and so on.
        /// </summary>
        int _key;
        /// <summary>
        /// Stamped into every handle as ServerName, so that completion and cancel calls can reject
        /// handles created by another server.
        /// </summary>
        private readonly String _sequenceDomain;
        private readonly HybridDictionary _knownFunctions = new HybridDictionary();
        /// <summary>
        /// Maps each running handle to the reference returned by its start delegate. The value is
        /// null until StartFunction returns.
        /// </summary>
        private readonly HybridDictionary _runningFunctions = new HybridDictionary(); 
        
        public FunctionExecutionServer(String sequenceDomain)
        {
            _sequenceDomain = sequenceDomain;
        }

        public void SetClient(IFunctionExecutionClient client)
        {
            DbC.RequireParameterNotNull(this, client);
            DbC.Require(this, _client == null, "Client already set");
            _client = client;
        }

        public bool AreFunctionsRunning
        {
            get
            {
                return _runningFunctions.Count != 0;
            }
        }

        public void AddFunctionDescriptor(FunctionDescriptor functionDescriptor)
        {
            DbC.RequireParameterNotNull(this, functionDescriptor);
            DbC.Require(this, !_knownFunctions.Contains(functionDescriptor.Name), "Function with this name is already known");
            _knownFunctions[functionDescriptor.Name] = functionDescriptor;
        }

        /// <summary>
        /// Resumable body. It runs at position 0 on first entry and at position 1 after being
        /// continued. If nothing is running it finishes at once. Otherwise it records its request
        /// identifier, yields, and returns while suspended; on resumption it skips the block and
        /// finishes.
        /// </summary>
        void Sequence_WaitFunctionsTerminated_Impl_FDD52451(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                if (!AreFunctionsRunning)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
                // Only one waiting identifier is kept; FunctionExecutionFinishedNotification reads
                // it.
                _contextWaitingForShutdown = context.RequestIdentifier;
                context.Yield();
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        void Sequence_WaitFunctionsTerminated_Proxy_FDD52451(SequenceContext context)
        {
            Sequence_WaitFunctionsTerminated_Impl_FDD52451(context);
        }

        /// <summary>
        /// Entry point. A null context is replaced by a fresh one, and a disposed context is
        /// rejected. The sequence takes no arguments.
        /// </summary>
        public void Sequence_WaitFunctionsTerminated(SequenceContext context)
        {
            SequenceFunction sequenceFunction = new SequenceFunction(Sequence_WaitFunctionsTerminated_Proxy_FDD52451);
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = sequenceFunction;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        /// <summary>
        /// -1 means that no sequence is waiting for all functions to end.
        /// </summary>
        int _contextWaitingForShutdown = -1;

        public void FunctionExecutionFinishedNotification(FunctionInstanceHandle functionHandle, CoDIAException result, FunctionResult functionResult)
        {
            DbC.RequireParameterNotNull(this, functionHandle);
            PFFunctionInstanceHandle pfFunctionHandle = functionHandle as PFFunctionInstanceHandle;
            DbC.Assert(this, pfFunctionHandle != null, "This handle was not created by this manager");
            DbC.Assert(this, pfFunctionHandle.ServerName == _sequenceDomain, "This handle was not created by this manager");
            DbC.Assert(this, _runningFunctions.Contains(pfFunctionHandle), "This function is not running");

            // The client is notified before removal, so during this callback AreFunctionsRunning
            // still counts the finishing function.
            _client.FunctionFinishedNotification(result, functionHandle, functionResult);
            _runningFunctions.Remove(pfFunctionHandle);
            if (_contextWaitingForShutdown!=-1)
            {
                if (!AreFunctionsRunning)
                {
                    // Resumes the waiting sequence only when the last running function has ended,
                    // then clears the identifier so it is continued only once.
                    CoRoutine.ContinueSequence(_contextWaitingForShutdown);
                    _contextWaitingForShutdown = -1;
                }
            }
        }

        /// <summary>
        /// Forwarded unchanged, without the handle checks used by the other notifications.
        /// </summary>
        public void ProgressNotification(FunctionInstanceHandle handle, uint percent)
        {
            _client.ProgressNotification(handle, percent);
        }

        public void InvokeFunctionRequest(int requestId, FunctionIdentifier functionIdentifier, FunctionParameters parameters)
        {
            DbC.RequireParameterNotNull(this, functionIdentifier);
            FunctionDescriptor functionInfo = _knownFunctions[functionIdentifier.FunctionName] as FunctionDescriptor;
            if (functionInfo != null)
            {
                // Example: with _key at 4, this instance gets key 5.
                _key++;
                PFFunctionInstanceHandle functionHandle = new PFFunctionInstanceHandle(_key, functionInfo.Name, _sequenceDomain, parameters);
                // The client gets the handle before the function starts, so it can match
                // notifications that arrive during StartFunction.
                _client.InvokeFunctionResponse(requestId, CoDIAException.Success, functionHandle);
                // The handle is registered with a null reference before StartFunction runs. A
                // function that finishes synchronously therefore finds itself running, and its
                // completion notification can remove it.
                _runningFunctions.Add(functionHandle, null);
                object reference = functionInfo.StartFunction(functionHandle, parameters);
                // Stores the reference only if the function has not already finished, so a
                // synchronous completion is not re-added as running.
                if (_runningFunctions.Contains(functionHandle))
                {
                    _runningFunctions[functionHandle] = reference;
                }
            }
            else
            {
                // Unknown names consume no key and return a null handle.
                _client.InvokeFunctionResponse(requestId, new FunctionNotFoundException(), null);
            }
        }

        public void CancelRequest(int requestId, FunctionInstanceHandle functionHandle)
        {
            DbC.RequireParameterNotNull(this, functionHandle);
            PFFunctionInstanceHandle pfFunctionHandle = functionHandle as PFFunctionInstanceHandle;
            DbC.Assert(this, pfFunctionHandle != null, "This handle was not created by this manager");
            DbC.Assert(this, pfFunctionHandle.ServerName == _sequenceDomain, "This handle was not created by this manager");
            FunctionDescriptor functionInfo = _knownFunctions[pfFunctionHandle.Name] as FunctionDescriptor;
            DbC.Assert(this, functionInfo != null, "Cannot find function descriptor for running function");
            // Cancelling does not remove the handle; it stays running until its completion
            // notification arrives.
            if (_runningFunctions.Contains(pfFunctionHandle))
            {
                bool success = false;
                if (functionInfo.CancelFunction != null)
                    success = functionInfo.CancelFunction(_runningFunctions[pfFunctionHandle]);
                if (success)
                    _client.CancelResponse(requestId, CoDIAException.Success, functionHandle);
                else
                    _client.CancelResponse(requestId, new CoDIAException("Cannot cancel function"), functionHandle);
            }
            else
            {
                // A handle that is not running is reported as a successful cancel with a null
                // handle.
                Log.Warn(this, "CancelRequest: Instance "+pfFunctionHandle.Key+" of function "+functionInfo.Name+" not found. Function may have terminated meanwhile.");
                _client.CancelResponse(requestId, CoDIAException.Success, null);
            }
        }

        /// <summary>
        /// Clears the tables without cancelling running functions or notifying the client.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _runningFunctions.Clear();
                _knownFunctions.Clear();
            }
            base.Dispose(disposing);
        }
    }
}
