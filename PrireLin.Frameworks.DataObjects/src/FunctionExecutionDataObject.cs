/*
 * Turns a command data object into a trigger for a function request. Each ExecuteCommandEvent
 * starts a coroutine sequence that marks the command finished, sends the function identifier and
 * the remaining arguments to the function execution server, and yields until the response arrives.
 * Initialize must be called first to attach the event handler and to supply the domain and the
 * server.
 */
using System;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;

namespace PrireLin.Frameworks.DataObjects
{
    public class FunctionExecutionDataObject : CommandDataObject
    {
        private string _sequenceDomain;
        private IFunctionExecutionServer _server;

        public void Initialize(string sequenceDomain, IFunctionExecutionServer server)
        {
            ExecuteCommandEvent += new EventHandler<CommandExecutionEventArgs>(FunctionExecutionDataObject_ExecuteCommandEvent);
            _sequenceDomain = sequenceDomain;
            _server = server;
        }

        private void FunctionExecutionDataObject_ExecuteCommandEvent(object sender, CommandExecutionEventArgs e)
        {
            Execute(new SequenceContext(_sequenceDomain), e.Argument);
        }

        [SequenceImplementationFound]
        private void Execute_Proxy(SequenceContext context)
        {
            // The parameter array built in Execute carries the function identifier at index 0.
            Execute_Impl(context, (string) context.SequenceParameters[0]);
        }

        private void Execute(SequenceContext context, string function)
        {
            context.ContextInformation.SequenceFunction = Execute_Proxy;
            CoRoutine.ExecuteSequence(context, new object[] { function });
        }

        private void Execute_Impl(SequenceContext context, string function)
        {
            // Resumable body: position 0 is the start, 1 resumes after the function response.
            int position = context.ExecutionPosition;
            if (position < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (position > 1) throw new ExecutionFinishedException();
            if (position == 0)
            {

            DbC.Require(this, _sequenceDomain != null, "FunctionExecutionDataObject not initialized");
            DbC.Require(this, _server != null, "FunctionExecutionDataObject not initialized");

            DbC.Require(this, !string.IsNullOrEmpty(function), "functionIdentifier is empty");

            // remove execution argument, remaining is passed as general arguments
            string[] arguments = null;
            // Arguments[0] is the execution argument itself, and the rest are forwarded; for
            // example, {"F", "a", "b"} becomes {"a", "b"}, and a single entry leaves arguments
            // null.
            if (Arguments.Length > 1)
            {
                arguments = new string[Arguments.Length - 1];
                Array.Copy(Arguments, 1, arguments, 0, arguments.Length);
            }

            // The command is reported successful before the request is sent, not when the function
            // responds.
            ExecutionFinishedWithSuccess();

            FunctionOpenParameters foParams = new FunctionOpenParameters(arguments);
            _server.InvokeFunctionRequest(context.RequestIdentifier, new FunctionIdentifier(function), foParams);
            context.Yield();

            // When WaitForResponse reports a pending response, the method returns. The next run
            // resumes at position 1, which skips this block and marks the sequence finished.
            if (context.WaitForResponse(1)) { return; }
            context.BreakAfterYield = true;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }
    }
}
