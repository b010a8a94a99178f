/*
 * Base for adapters that turn outgoing calls into state-machine work. It keeps the DTMStateMachine
 * given at construction, exposes it to subclasses and drops that reference on Dispose. It also
 * builds CallRuntimeInformation objects that bundle a signal, a nested handle, attributes and call
 * arguments, and in one overload the sending connector.
 */
using System;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter
{
    internal abstract class CallbacksBase:IDisposable
    {
        private DTMStateMachine.DTMStateMachine _DTMStateMachine;
        private bool _Disposed;

        protected DTMStateMachine.DTMStateMachine DTMStateMachine => _DTMStateMachine;

        /// <summary>
        /// The state machine must be non-null here. After Dispose the DTMStateMachine property
        /// returns null, so subclasses cannot rely on it once the object is disposed.
        /// </summary>
        internal CallbacksBase(DTMStateMachine.DTMStateMachine dtmStateMachine)
        {
            DbC.RequireParameterNotNull(this, dtmStateMachine);
            _DTMStateMachine = dtmStateMachine;
        }


        #region IDisposable Members

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>Releases unmanaged and - optionally - managed resources </summary>
        /// <param name="disposing">True to release both managed and unmanaged resources   false to release only unmanaged resources</param>
        protected virtual void Dispose(bool disposing)
        {
            // Only an explicit Dispose clears the state machine reference, and only the first
            // time. The flag is set on every path, so repeated calls do nothing more.
            if (disposing)
            {
                if (!_Disposed)
                {
                    _DTMStateMachine = null;
                }
            }
            _Disposed = true;
        }

        #endregion

        /// <summary>
        /// Precondition checks reject a null signal or a null attribute array. The call arguments
        /// may be empty and go straight into the new CallRuntimeInformation.
        /// </summary>
        protected CallRuntimeInformation CreateCallInformation(HostSignal signal, NestedHandleObject nestedHandleObject, Attribute[] attributes, params object[] callParametes)
        {
            DbC.RequireMemberNotNull(this, signal);
            DbC.RequireParameterNotNull(this, attributes);

            return new CallRuntimeInformation(nestedHandleObject, attributes, signal, callParametes);
        }

        /// <summary>
        /// Works like the other overload but also stores the sender connector in the call
        /// information.
        /// </summary>
        protected CallRuntimeInformation CreateCallInformation(ISignalConnector sender,  HostSignal signal, NestedHandleObject nestedHandleObject, Attribute[] attributes, params object[] callParametes)
        {
            DbC.RequireMemberNotNull(this, signal);
            DbC.RequireParameterNotNull(this, attributes);

            return new CallRuntimeInformation(sender, nestedHandleObject, attributes, signal, callParametes);
        }
    }
}
