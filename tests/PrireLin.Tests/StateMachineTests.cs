/*
 * Tests two state machines: the PassiveStateMachine driven by coroutines, whose guards and actions
 * are sequences started through CoRoutine, and the synchronous one imported as Sync. Door has a
 * single guarded transition from state 1 to state 2 on event 10. Its guard either answers in one
 * step from OpeningAllowed or, through WaitingSequence, suspends until CoRoutine.ContinueSequence
 * delivers the answer under the request id the guard recorded. Lamp nests two substates in a
 * superstate that owns the transition, and its log records the order of entries and exits.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using System.Collections.Generic;
using PrireLin.Infrastructure.CoRoutineStatemachine;
using Sync = PrireLin.Infrastructure.Statemachine;
using Xunit;

namespace PrireLin.Tests
{
    public class StateMachineTests
    {
        /// <summary>
        /// The proxy has to be on the context's information before ExecuteSequence, because that is
        /// the function the call runs; the sequence gets an empty argument array.
        /// </summary>
        private static void Start(SequenceContext context, SequenceFunction proxy)
        {
            context.ContextInformation.SequenceFunction = proxy;
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        // A guard or action of the state machine is a sequence; this one runs its body in one step.
        private sealed class OneStepSequence
        {
            /// <summary>
            /// Runs once per guard or action evaluation, between the Executing and Finished states
            /// that Proxy sets around it.
            /// </summary>
            private readonly Action<SequenceContext> _body;

            public OneStepSequence(Action<SequenceContext> body) { _body = body; }

            public void Run(SequenceContext context, object[] args) { Start(context, Proxy); }

            [SequenceImplementationFound]
            private void Proxy(SequenceContext context)
            {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
                _body(context);
                // Finished follows the body with no yield in between, so the sequence completes
                // within the same call that started it.
                context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            }
        }

        // A guard that asks for the decision and waits for the answer before it gives it.
        private sealed class WaitingSequence
        {
            /// <summary>
            /// Stays -1 until the guard first runs; the test passes it to ContinueSequence to
            /// resume this guard.
            /// </summary>
            public int RequestId = -1;

            public void Run(SequenceContext context, object[] args) { Start(context, Proxy); }

            [SequenceImplementationFound]
            private void Proxy(SequenceContext context)
            {
                context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
                // On the first pass (position 0) the guard saves its request id and yields. When
                // WaitForResponse reports a wait, the proxy returns with the sequence unfinished;
                // otherwise it falls through to default. Any other position takes the delivered
                // ExecutionResult as the guard's answer.
                switch (context.ExecutionPosition)
                {
                    case 0:
                        // Captured before the yield, so the value is in place by the time Send
                        // returns to the test.
                        RequestId = context.RequestIdentifier;
                        context.Yield();
                        if (context.WaitForResponse(1)) return;
                        context.BreakAfterYield = true;
                        goto default;
                    default:
                        // The answer arrives in ExecutionResult. In the waiting test
                        // ContinueSequence delivers true, so the transition fires.
                        context.SetSequenceResult(CoDIAException.Success, context.ExecutionResult.ToObject());
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                }
            }
        }

        private sealed class Door : PassiveStateMachine
        {
            public bool OpeningAllowed;
            public int OpenActions;

            public Door() : this(null) { }

            /// <summary>
            /// With a null guard, Door uses a one-step guard that reads OpeningAllowed each time it
            /// runs, so the flag can change between sends. The action counts into OpenActions only
            /// when the transition fires. Closed is the starting state handed to
            /// Sequence_Initialize.
            /// </summary>
            public Door(GuardHandler guard)
            {
                State closed = new State(1, _emptyEntryHandler, _emptyExitHandler);
                State open = new State(2, _emptyEntryHandler, _emptyExitHandler);
                Transition opening = new Transition(guard ?? new OneStepSequence(c => c.SetSequenceResult(CoDIAException.Success, OpeningAllowed)).Run, open);
                opening.Actions.Add(new OneStepSequence(c => OpenActions++).Run);
                closed.Transitions.Add(10, opening);
                // State ids 1 and 2 are what the tests read back through CurrentStateID.
                Sequence_Initialize(new SequenceContext("StateMachineTests"), closed);
            }

            protected override string Event2String(int eventId) { return eventId.ToString(); }
            protected override string State2String(int stateId) { return stateId.ToString(); }
        }

        [Fact]
        public void GuardDecidesWhetherTheTransitionFires()
        {
            Door door = new Door();

            // OpeningAllowed is still false, so the guard refuses: the door stays in 1 and the
            // action does not run.
            door.Send(10);
            Assert.Equal(1, door.CurrentStateID);
            Assert.Equal(0, door.OpenActions);

            door.OpeningAllowed = true;
            door.Send(10);
            Assert.Equal(2, door.CurrentStateID);
            Assert.Equal(1, door.OpenActions);
        }
    
        [Fact]
        public void TransitionWhoseGuardWaitsFiresWhenTheAnswerComes()
        {
            WaitingSequence guard = new WaitingSequence();
            Door door = new Door(guard.Run);

            // The guard suspends, so Send returns with the door still closed; the transition fires
            // only inside ContinueSequence.
            door.Send(10);
            Assert.Equal(1, door.CurrentStateID);

            // The answer true is routed by the recorded request id to the waiting guard, which
            // completes; the action then runs once and the state becomes 2.
            CoRoutine.ContinueSequence(guard.RequestId, CoDIAException.Success, true);
            Assert.Equal(2, door.CurrentStateID);
            Assert.Equal(1, door.OpenActions);
        }

        private sealed class Lamp : Sync.PassiveStateMachine
        {
            public readonly List<string> Log = new List<string>();

            public Lamp()
            {
                // Each entry and exit handler appends to Log, which records the exact order of
                // state changes.
                Sync.State top = new Sync.State(1, () => Log.Add("enter top"), () => Log.Add("exit top"));
                Sync.State off = new Sync.State(2, () => Log.Add("enter off"), () => Log.Add("exit off"));
                Sync.State on = new Sync.State(3, () => Log.Add("enter on"), () => Log.Add("exit on"));
                top.Substates.Add(off);
                top.Substates.Add(on);
                top.InitialState = off;
                // Event 7 is registered on top only, so when off receives it the superstate
                // handles it. The expected log shows that top is neither left nor re-entered.
                top.Transitions.Add(7, new Sync.Transition(on));
                Initialize(top);
            }

            protected override string Event2String(int eventId) { return eventId.ToString(); }
            protected override string State2String(int stateId) { return stateId.ToString(); }
        }

        [Fact]
        public void EventUnhandledByTheStateIsHandledByItsSuperstateWithoutLeavingIt()
        {
            Lamp lamp = new Lamp();
            // After Initialize the current state is top's initial substate off (2), not top
            // itself.
            Assert.Equal(2, lamp.CurrentStateID);

            // The log is cleared so that it holds only what event 7 causes.
            lamp.Log.Clear();
            lamp.SendAndExecute(7);

            Assert.Equal(3, lamp.CurrentStateID);
            Assert.Equal(new[] { "exit off", "enter on" }, lamp.Log);
        }
    }
}
