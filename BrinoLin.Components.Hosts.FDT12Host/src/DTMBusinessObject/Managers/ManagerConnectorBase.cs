/*
 * Feeds calls to a manager state machine one at a time. Execute queues each call with its
 * identifier and, unless a run is already in progress, drains the queue in order through
 * SendAndExecute. SetStateMachine must be called before Execute. The Deactivated and Released
 * events fire only when callers invoke the matching Raise methods.
 */
using System.Collections.Generic;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.TopologyManager;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers
{
    internal class ManagerConnectorBase : ISignalConnector
    {
        public delegate void DeactivatedHandler();

        public delegate void ReleasedHandler();

        #region Queue item

        /// <summary>
        /// Pairs a call with its identifier so both travel together until the item is dequeued.
        /// </summary>
        protected class QueueItem
        {
            #region public fields

            #region public readonly fields

            public readonly CallRuntimeInformation Call;
            public readonly int Id;

            #endregion public readonly fields

            #endregion public fields

            #region public constructors

            public QueueItem(CallRuntimeInformation callRuntimeInformation, int callIdentifier)
            {
                Call = callRuntimeInformation;
                Id = callIdentifier;
            }

            #endregion public constructors
        }

        #endregion Queue item
        public event DeactivatedHandler Deactivated;

        public event ReleasedHandler Released;

        #region public fields

        public IManagerStateMachine _managerStateMachine;

        #endregion public fields

        #region private fields

        private readonly Queue<QueueItem> _queue = new Queue<QueueItem>();
        /// <summary>
        /// True while the drain loop runs. Nested Execute calls, such as ones made while a signal
        /// is executing, then only enqueue, so signal executions never interleave.
        /// </summary>
        private bool _isExecutionActive;

        #endregion private fields
        
        public virtual void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            DbC.Require(this,_managerStateMachine != null, "State machine is not set. Please use SetStateMachine call.");

            _queue.Enqueue(new QueueItem(callRuntimeInformation, callIdentifier));

            if (!_isExecutionActive)
            {
                _isExecutionActive = true;

                try
                {
                // Items added during this loop, including those added by the signal being
                // executed, are picked up before the loop exits. This keeps first-in first-out
                // order.
                while (_queue.Count > 0)
                {
                    var item = _queue.Dequeue();

                    Log.Info(_managerStateMachine, "Execute signal: " + item.Call.DTMStateMachineSignal + " (" + item.Id + ")");

                    var executed = _managerStateMachine.SendAndExecute(item.Call.DTMStateMachineSignal, item.Id, item.Call);

                    Log.Debug(_managerStateMachine, "Finished executing signal: " + item.Call.DTMStateMachineSignal + " (" + item.Id + ")" );
                    
                    // A false result means the current state does not accept the signal. The
                    // failure is reported through DbC together with the state machine and its
                    // current state.
                    if (!executed)
                        DbC.Fail(_managerStateMachine, "Statemachine " + _managerStateMachine + " - Signal " + item.Call.DTMStateMachineSignal +
                            " is not supported in current state: " + _managerStateMachine.CurrentState);

                }
                }
                finally
                {
                    // Resetting the flag in finally keeps an exception from leaving the connector
                    // stuck. Items still queued at that point wait until the next Execute call.
                    _isExecutionActive = false;
                }
            }
        }

        public void SetStateMachine(IManagerStateMachine stateMachine)
        {
            DbC.RequireParameterNotNull(this, stateMachine);
            _managerStateMachine = stateMachine;
        }

        public void RaiseDeactivatedEvent()
        {
            // Copying the delegate first makes the null check and the invocation use the same
            // handler list.
            var handler = Deactivated;
            if (handler != null) handler();
        }

        public void RaiseReleasedEvent()
        {
            var handler = Released;
            if (handler != null) handler();
        }
        
    }
}
