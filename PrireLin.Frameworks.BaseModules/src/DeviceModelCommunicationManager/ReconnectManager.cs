/*
 * Decides when a client retries its connection. ReconnectNecessary marks a reconnect as pending,
 * and if automatic reconnect is on it starts a coroutine sequence. That sequence asks the module
 * timer for a delay of the configured seconds, then calls the client's TryConnect if the reconnect
 * is still pending. NoReconnectNecessary clears the pending flag, so a delay already running ends
 * without connecting. Turning AutomaticReconnect on while a reconnect is pending, or calling
 * ExternalReconnectTrigger, connects at once with no delay, and Client must be set before any of
 * these paths reach TryConnect.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using PrireLin.Services.Infrastructure.ModuleTimerService;

namespace PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager
{
    internal class ReconnectManager : IReconnectManager
    {
        IReconnectManagerClient _client;
        bool _autoReconnect = true;
        /// <summary>
        /// Set by ReconnectNecessary and cleared by NoReconnectNecessary; every path that calls
        /// TryConnect checks it first.
        /// </summary>
        bool _reconnecting;
        readonly string _sequenceDomain;
        readonly int _reconnectDelaySeconds;
        readonly IModuleTimerServer _timer;

        public ReconnectManager(string sequenceDomain, bool autoReconnect, int reconnectDelaySeconds, IModuleTimerServer timer)
        {
            _sequenceDomain = sequenceDomain;
            _autoReconnect = autoReconnect;
            _reconnectDelaySeconds = reconnectDelaySeconds;
            _timer = timer;
        }

        #region IReconnectManager Members

        public IReconnectManagerClient Client
        {
            get { return _client; }
            set { _client = value; }
        }

        public bool AutomaticReconnect
        {
            get { return _autoReconnect; }

            set
            {
                // Assigning the current value does nothing, so enabling an already enabled flag
                // never causes an extra TryConnect.
                if (value == _autoReconnect)
                    return;

                _autoReconnect = value;
                // Only the change to true acts, and it connects immediately instead of starting
                // the delay sequence; turning the flag off does not stop a delay already running.
                if (_autoReconnect &&
                    _reconnecting)
                {
                    _client.TryConnect();
                }
            }
        }

        public void ReconnectNecessary()
        {
            _reconnecting = true;
            // When automatic reconnect is off the pending flag still stays set, so a later switch
            // to automatic or an external trigger can connect.
            if (_autoReconnect)
                Sequence_Reconnect(new SequenceContext(_sequenceDomain));
        }

        public void NoReconnectNecessary()
        {
            _reconnecting = false;
        }

        public void ExternalReconnectTrigger()
        {
            if (_reconnecting)
                _client.TryConnect();
        }

        #endregion

        #region Sequences

        void Sequence_Reconnect(SequenceContext context)
        {
            if (context == null) context = new SequenceContext();
            // The proxy becomes the function the coroutine runs, so the delay step and its
            // resumption both go through Sequence_Reconnect_Impl.
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_Reconnect_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        void Sequence_Reconnect_Proxy(SequenceContext context)
        {
            Sequence_Reconnect_Impl(context);
        }

        /// <summary>
        /// Position 1 resumes when the delay has elapsed.
        /// </summary>
        void Sequence_Reconnect_Impl(SequenceContext context)
        {
            // Negative positions have not started and positions above 1 have finished; only 0 and
            // 1 are valid here.
            if (context.ExecutionPosition < 0) throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            if (context.ExecutionPosition > 1) throw new ExecutionFinishedException();

            if (context.ExecutionPosition == 0)
            {
                // With a delay of 5 seconds this asks for TimeSpan 0:00:05, keyed by the context's
                // request identifier so the response can resume this sequence.
                _timer.DelayRequest(context.RequestIdentifier, new TimeSpan(0, 0, _reconnectDelaySeconds));
                context.Yield();
                // While the delay is outstanding the method returns and is later called again at
                // position 1, skipping this block.
                if (context.WaitForResponse(1)) return;
                context.BreakAfterYield = true;
            }

            DbC.Assert(this, context.ExecutionResult.IsSuccessful(), "DelayRequest failed");

            // Checked again after the delay because NoReconnectNecessary may have been called
            // while it ran.
            if (_reconnecting)
                _client.TryConnect();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }


        #endregion
    }
}
