/*
 * Sequences here are run through the framework's coroutine engine. Requester.Ask builds a context,
 * points it at a proxy method and starts it. The proxy is a switch on ExecutionPosition: step 0
 * checks a contract, records the request identifier and waits for a response, and step 1 stores
 * the response and finishes. The tests resume a waiting sequence with ContinueSequence, dispose a
 * context that never ran, and break the contract before any request is recorded.
 */
using System;
using System.Collections.Generic;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using Xunit;

namespace PrireLin.Tests
{
    // Sequences written the way the framework's callers write them (entry point, proxy marked
    // [SequenceImplementationFound], implementation that resumes at ExecutionPosition).
    public class SequenceTests
    {
        private sealed class Requester
        {
            public readonly List<int> SentRequests = new List<int>();
            public object Answer;
            public bool FailBeforeRequest;

            public void Ask()
            {
                SequenceContext context = new SequenceContext("SequenceTests");
                context.ContextInformation.SequenceFunction = Sequence_Ask_Proxy;
                CoRoutine.ExecuteSequence(context, new object[0]);
            }

            [SequenceImplementationFound]
            private void Sequence_Ask_Proxy(SequenceContext context)
            {
                // A negative position means the context was never started.
                if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
                context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
                switch (context.ExecutionPosition)
                {
                    case 0:
                        // This check runs before the identifier is recorded, so a broken contract
                        // leaves SentRequests empty.
                        DbC.Require(this, !FailBeforeRequest, "requester is not ready");
                        SentRequests.Add(context.RequestIdentifier);
                        context.Yield();
                        // When the sequence waits, the proxy returns here. Ask then comes back
                        // with the sequence still running and Answer null, and ContinueSequence
                        // later re-enters at position 1.
                        if (context.WaitForResponse(1)) return;
                        // Otherwise the response is already there, so step 1 runs in this same
                        // call.
                        context.BreakAfterYield = true;
                        goto case 1;
                    case 1:
                        // The result holds the value passed to ContinueSequence, for example
                        // "answer".
                        Answer = context.ExecutionResult.ToObject();
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    default:
                        throw new ExecutionFinishedException();
                }
            }
        }

        [Fact]
        public void SequenceWaitsForTheResponseAndResumesOnIt()
        {
            Requester requester = new Requester();

            requester.Ask();

            Assert.Single(requester.SentRequests);
            int requestId = requester.SentRequests[0];
            Assert.Null(requester.Answer);
            // The request identifier is also the key that ContinueSequence and IsSequenceRunning
            // use.
            Assert.True(CoRoutine.IsSequenceRunning(requestId));

            CoRoutine.ContinueSequence(requestId, CoDIAException.Success, "answer");

            Assert.Equal("answer", requester.Answer);
            Assert.False(CoRoutine.IsSequenceRunning(requestId));
        }

        [Fact]
        public void ContextDisposedBeforeItRanLeavesItsDomainAlone()
        {
            new SequenceContext("SequenceTests.NeverRun").Dispose();

            Assert.True(CoRoutine.SequenceDomains.IsEmptyDomain("SequenceTests.NeverRun"));
        }

        [Fact]
        public void BrokenContractInsideASequenceEndsItWithTheContractException()
        {
            Requester requester = new Requester { FailBeforeRequest = true };

            CoRoutineException error = Assert.Throws<CoRoutineException>(() => requester.Ask());

            // The PreconditionException comes back wrapped twice, under an inner exception of the
            // CoRoutineException.
            Assert.IsType<PreconditionException>(error.InnerException.InnerException);
            Assert.Empty(requester.SentRequests);
        }
    }
}
