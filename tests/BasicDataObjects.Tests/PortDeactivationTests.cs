/*
 * Checks that a port without dataset locking delays its deactivation until the sequences running
 * in its own domain have ended. TestWorkerPort hooks DeactivateWhenNoRunningCoRoutines onto the
 * deactivate request during service initialization. PendingSequence starts a sequence in the
 * port's SequenceDomain that yields and waits until Finish continues it. The test starts that
 * sequence and requests deactivation, sees the module's domain still busy, then finishes the
 * sequence and expects the port's, the module's and the shutdown domains all to be empty.
 */
using System.Threading;
using System.Collections;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Localization;
using PrireLin.Infrastructure.Helper;
using Xunit;

namespace BasicDataObjects.Tests
{
    /// <summary>A port without dataset locking that deactivates once its own sequences have finished.</summary>
    public class TestWorkerPort : DynamicPortBase
    {
        public TestWorkerPort() : base(false) { }
        protected override void Initialize() { }
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Subscribed during service initialization, so deactivate requests reach this handler
            // only after PortInitializeRequest.
            PortConnectClient.PortDeactivateRequest += DeactivateWhenNoRunningCoRoutines;
            InitializeServicesResponse();
        }
    }

    /// <summary>A sequence of the port that waits for an answer until <see cref="Finish"/>.</summary>
    public class PendingSequence
    {
        /// <summary>
        /// Request identifier of the waiting run; Finish needs it to continue the sequence, so
        /// Finish must follow Start.
        /// </summary>
        private int _requestId;

        public void Start(string sequenceDomain)
        {
            SequenceContext context = new SequenceContext(sequenceDomain);
            // Run is the body the coroutine framework executes for this context.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Run);
            CoRoutine.ExecuteSequence(context);
        }

        [SequenceImplementationFound]
        private void Run(SequenceContext context)
        {
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // A run at any position other than 1 records its request id, yields and returns while
            // WaitForResponse(1) holds; a run at position 1 goes straight to Finished.
            if (context.ExecutionPosition != 1)
            {
                _requestId = context.RequestIdentifier;
                context.Yield();
                if (context.WaitForResponse(1))
                    return;
                context.BreakAfterYield = true;
            }
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        public void Finish()
        {
            CoRoutine.ContinueSequence(_requestId);
        }
    }

    public class PortDeactivationTests
    {
        [Fact]
        public void DeactivationWaitsForThePortsRunningSequences()
        {
            Thread.SetData(Thread.GetNamedDataSlot(CoDIAThreadHelper.ThreadMarkerName), true);
            CodiaResourceManager.RegisterDeviceType("TestDevice", "Instance2");
            TestWorkerPort port = new TestWorkerPort();
            PortConnectClient portConnect = new PortConnectClient();
            IPortConnectServer server = port;
            server.PortInitializeInternals(new TestStatemachineContribution(), null, null, null,
                CodiaResourceManager.GetResourceManager("TestDevice", "Instance2"), new Hashtable(), "WorkerModule", "WorkerPort");
            server.PortInitializeRequest(1, new RequiredServices(0, null, null, null), new UnusedApplicationServer(), portConnect);

            PendingSequence work = new PendingSequence();
            work.Start(port.SequenceDomain);
            // Deactivation is requested while the sequence is still waiting.
            portConnect.Sequence_PortDeactivateContribute(new SequenceContext("WorkerModule"));

            // The waiting sequence keeps the module's deactivation sequence from completing.
            Assert.NotEqual(0, CoRoutine.SequenceDomains.GetSequencesCount("WorkerModule"));

            // Continuing the sequence lets it finish, after which the port completes its
            // deactivation and every domain empties.
            work.Finish();

            Assert.Equal(0, CoRoutine.SequenceDomains.GetSequencesCount(port.SequenceDomain));
            Assert.Equal(0, CoRoutine.SequenceDomains.GetSequencesCount("WorkerModule"));
            Assert.Equal(0, CoRoutine.SequenceDomains.GetSequencesCount(port.SequenceDomainShutdown));
        }
    }
}
