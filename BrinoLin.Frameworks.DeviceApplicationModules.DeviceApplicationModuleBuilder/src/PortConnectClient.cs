using System;
using System.Diagnostics;
using System.Threading;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using PrireLin.Infrastructure.Helper;
using DesignByContract = BrinoLin.Infrastructure.DesignByContract;

namespace BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder
{
	/// <summary>
	/// Client side of a required port. It fans activate and deactivate requests out to the event
	/// subscribers and resumes the waiting sequence once every subscriber has responded.
	/// </summary>
	public class PortConnectClient : IPortConnectContribution , IPortConnectClient
	{
		#region private_methods
		/// <summary>
		/// Marks an initialize request as outstanding. The requester's yield flag is reset so that
		/// a response arriving before the requester yields does not resume a sequence that is not
		/// waiting.
		/// </summary>
		internal void SetPortInitializeActive()
		{
			_PortInitializeRequesterYielded = false;
			_PortInitializeResponsePending = true;
		}

		internal void SetPortInitializeRequesterYielded()
		{
			_PortInitializeRequesterYielded = true;
		}

		internal bool IsPortInitializeResponsePending()
		{
			return _PortInitializeResponsePending;
		}

		/// <summary>
		/// called when the initialization of the required port is finished
		/// </summary>
		/// <param name="RequestId">the unique identifier of the sent request</param>
		/// <param name="Response">the success of that request</param>
		public void PortInitializeResponse(int RequestId, CoDIAException Response)
		{
			DesignByContract.DbC.Assert(this,Response.IsSuccess(),"initialize of port failed",Response);
			CoDIAThreadHelper.AssertInCoDIAThread();
			_PortInitializeResponsePending = false;
			// Resumes only when the requester has already yielded; otherwise the requester sees
			// the cleared pending flag and never waits.
			if (_PortInitializeRequesterYielded)
				CoRoutine.ContinueSequence(RequestId,Response);
		}

		#region Port Management
		/// <summary>
		/// called when the statemachine of the required port or the containing service has reached its 'Activate' state
		/// </summary>
		/// <param name="RequestId">the unique identifier of the sent request</param>
		/// <param name="Response">the success of that request</param>
		public void PortActivateResponse(int RequestId, CoDIAException Response)
		{
			ContributeResponse(RequestId, Response);
		}

		/// <summary>
		/// called when the statemachine of the required port or the containing service has reached its 'Deactivate' state
		/// </summary>
		/// <param name="RequestId">the unique identifier of the sent request</param>
		/// <param name="Response">the success of that request</param>
		public void PortDeactivateResponse(int RequestId, CoDIAException Response)
		{
			ContributeResponse(RequestId, Response);
		}

        #endregion Port Management

        private void ContributeResponse(int RequestId, CoDIAException Response)
        {
            DesignByContract.DbC.Require(this, Response.IsSuccess(), "Non-successful responses are not supported");
            CoDIAThreadHelper.AssertInCoDIAThread();

            // Counts down the responses expected from Sequence_Contribute_Impl; only the last one
            // resumes the sequence, and only if it has yielded. An extra response would drive the
            // count negative and trigger no resume.
            int remaining = Interlocked.Decrement(ref _PendingContributeResponses);
            if (remaining == 0 && _ContributeRequesterYielded)
                CoRoutine.ContinueSequence(RequestId);
        }

        private static void BreakIfRequested(SequenceContext context)
        {
            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                Debugger.Break();
        }

        private static void StartSequence(SequenceContext context, SequenceFunction function, object[] parameters)
        {
            // A null context starts a fresh sequence. A disposed context cannot be reused.
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = function;
            CoRoutine.ExecuteSequence(context, parameters);
        }

        #endregion private_methods

        #region public_methods

        #region Port Management

        /// <summary>
        /// is invoked by the container to initiate a state change in the realm of the required port
        /// or the containing service
        /// the callback PortActivateResponse() of this object will be called later by the respective port or service when that state change has completed
        /// </summary>
        public event StateChangeRequestDelegate PortActivateRequest;

        /// <summary>
        /// is invoked by the container to initiate a state change in the realm of the required port
        /// or the containing service
        /// the  callback PortDeactivateResponse() of this object will be called later by the respective port or service when that state change has completed
        /// </summary>
        public event StateChangeRequestDelegate PortDeactivateRequest;


        #endregion Port Management

        [SynchronousExecutionAllowed]
        private void Sequence_Contribute_Impl(SequenceContext context, StateChangeRequestDelegate Delegate)
        {
            // Position 0 is the first entry, position 1 is the resume after the yield, and
            // anything above 1 means the sequence has already finished.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                BreakIfRequested(context);
                Log.Info(this, "Perform Port StateMachineContribution", null);
                if (Delegate != null)
                {
                    // The counter is set before the delegate is invoked, because subscribers may
                    // respond synchronously during the call and decrement it.
                    _ContributeRequesterYielded = false;
                    _PendingContributeResponses = Delegate.GetInvocationList().Length;
                    Delegate(context.RequestIdentifier);
                }
                // With no subscribers, or when every response arrived synchronously, there is
                // nothing to wait for and the sequence finishes without yielding.
                if (Delegate == null || _PendingContributeResponses == 0)
                {
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
                _ContributeRequesterYielded = true;
                context.Yield();
                // On yielding, the delegate is put back into the parameters so that the proxy can
                // pass it again when the sequence resumes.
                if (context.WaitForResponse(1))
                {
                    context.SequenceParameters[0] = Delegate;
                    return;
                }
                context.BreakAfterYield = true;
            }
            BreakIfRequested(context);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        [SynchronousExecutionAllowed]
        private void Sequence_Contribute_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Contribute_Impl(context, (StateChangeRequestDelegate)parameters[0]);
        }

        private void Sequence_Contribute(SequenceContext context, StateChangeRequestDelegate Delegate)
        {
            StartSequence(context, Sequence_Contribute_Proxy, new object[] { Delegate });
        }

        private void Sequence_PortContribute_Impl(SequenceContext context, StateChangeRequestDelegate request)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();

            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;

            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                BreakIfRequested(context);
                // Runs the fan-out as a child sequence and waits for it, so the caller's sequence
                // resumes only after all contributions have completed.
                Sequence_Contribute(context.NewChild(), request);
                context.Yield();
                if (context.WaitForResponse(1))
                    return;
                context.BreakAfterYield = true;
            }
            BreakIfRequested(context);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        [SequenceImplementationFound]
        private void Sequence_PortActivateContribute_Proxy(SequenceContext context)
        {
            // The event is read when the proxy runs, so the current subscriber list is used on
            // each entry and on resume.
            Sequence_PortContribute_Impl(context, PortActivateRequest);
        }

        [SequenceImplementationFound]
        private void Sequence_PortDeactivateContribute_Proxy(SequenceContext context)
        {
            Sequence_PortContribute_Impl(context, PortDeactivateRequest);
        }

        #region Port Management

        /// <summary>
        /// is called to send the port calls declared in the Delegate field provided by the Contribute() method.
        /// waits for all responses of the sent requests, until it continues with the outer sequence
        /// </summary>
        /// <param name="context">a CoRoutine.SequenceContext object to support resume after a specified sequence block</param>
        public void Sequence_PortActivateContribute(SequenceContext context)
        {
            StartSequence(context, Sequence_PortActivateContribute_Proxy, new object[0]);
        }

        /// <summary>
        /// is called to send the port calls declared in the Delegate field provided by the Contribute() method.
        /// waits for all responses of the sent requests, until it continues with the outer sequence
        /// </summary>
        /// <param name="context">a CoRoutine.SequenceContext object to support resume after a specified sequence block</param>
        public void Sequence_PortDeactivateContribute(SequenceContext context)
        {
            StartSequence(context, Sequence_PortDeactivateContribute_Proxy, new object[0]);
        }

        #endregion Port Management
        #endregion public_methods
        #region private_fields
        private bool _PortInitializeRequesterYielded;
        private bool _PortInitializeResponsePending;
        /// <summary>
        /// Shared by activate and deactivate, so only one contribution may be outstanding per
        /// client at a time.
        /// </summary>
        private int _PendingContributeResponses;
        private bool _ContributeRequesterYielded;
        #endregion private_fields
    }
}
