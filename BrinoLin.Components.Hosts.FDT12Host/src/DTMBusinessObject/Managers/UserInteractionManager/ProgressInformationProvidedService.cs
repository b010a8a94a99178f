/*
 * Serves create, update and close progress requests for one client by running each as a resumable
 * sequence that forwards a signal to the user interaction manager and then reports the outcome to
 * the client. Initialize must run before any request, because every sequence ends by calling the
 * stored client. Each public request builds a SequenceContext in this instance's domain. A
 * Sequence_* wrapper binds the matching proxy and starts it through CoRoutine, and the proxy
 * unpacks the stored parameters into the Impl method. The Impl either waits for a response, which
 * arrives through Execute and resumes the sequence by call identifier, or finishes at once.
 */
using BrinoLin.BasicDataTypes;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.UserInteractionManager
{
    internal class ProgressInformationProvidedService : ServiceBase, IProgressInformationServer, IAbstractServer, ISignalConnector
    {
        /// <summary>
        /// Identifier given by Initialize and returned by ServerIdentifier; it is zero until
        /// Initialize runs.
        /// </summary>
        private int _ServerId;
        /// <summary>
        /// Receives the Create, Update and CloseProgressResponse callbacks; Initialize sets it and
        /// Release clears it.
        /// </summary>
        private IProgressInformationClient _Client;
        private readonly UserInteractionManagerConnector _ManagerConnector;
        /// <summary>
        /// Domain name shared by every SequenceContext this service creates, built once from the
        /// host runtime information.
        /// </summary>
        private readonly string SequenceDomainName;

        public ProgressInformationProvidedService(UserInteractionManagerConnector userInteractionManagerConnector, HostRuntimeInformation hostRuntimeInformation)
        {
            // Only the connector is checked; hostRuntimeInformation is passed to
            // HostSequenceDomainName without a check.
            DbC.RequireParameterNotNull(this, userInteractionManagerConnector);
            _ManagerConnector = userInteractionManagerConnector;
            SequenceDomainName = HostSequenceDomainName.GetName(hostRuntimeInformation, "ProgressInformationProvidedService");
        }

        public void Initialize(int serverId, IProgressInformationClient client)
        {
            // A null client fails the contract, while serverId is stored as given with no range
            // check.
            DbC.RequireParameterNotNull(this, client);
            _Client = client;
            _ServerId = serverId;
        }

        public void Release()
        {
            // Only the client is dropped, and the server id stays readable through
            // ServerIdentifier.
            _Client = null;
        }

        public int ServerIdentifier
        {
            get
            {
                return _ServerId;
            }
        }

        public void Execute(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // The call information and its parameter array must both be non-null, because the
            // first parameter is read below.
            DbC.RequireParameterNotNull(this, callRuntimeInformation);
            DbC.RequireParameterNotNull(this, callRuntimeInformation.DestinationMethodParameters);
            // Resumes the sequence waiting under callIdentifier and hands it the first parameter
            // as an AsyncResult, or null if that parameter is of another type.
            CoRoutine.ContinueSequence(callIdentifier, callRuntimeInformation.DestinationMethodParameters[0] as AsyncResult);
        }

        /// <summary>
        /// Creates the call to create progress.
        /// </summary>
        /// <param name="requestId">The identifier.</param>
        /// <param name="name">The name.</param>
        public void CreateProgressRequest(int requestId, LocalizedStringValue name)
        {
            // Each request gets a fresh context, so each one runs its own sequence state.
            Sequence_Create(new SequenceContext(SequenceDomainName), requestId, name);
        }

        [SynchronousExecutionAllowed]
        [SequenceImplementationFound]
        void Sequence_Create_Proxy_B013CD08(SequenceContext context)
        {
            // The parameters come from the context and not from arguments, because on resume the
            // coroutine calls this proxy with only the context; the Impl writes them back before
            // it yields.
            object[] parameters = context.SequenceParameters;
            Sequence_Create_Impl_B013CD08(context, (int)parameters[0], (LocalizedStringValue)parameters[1]);
        }

        [SynchronousExecutionAllowed]
        void Sequence_Create_Impl_B013CD08(SequenceContext context, int id, LocalizedStringValue name)
        {
            // ExecutionPosition drives two passes: 0 is the first pass, which sends the request,
            // and 1 is the pass after the response. A value above 1 means the sequence already
            // finished, and a negative value means it never started.
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            // On the resume pass, the array pushed before the earlier return is popped again,
            // which keeps the context's object stack balanced.
            object[] outputParameters = context.ExecutionPosition > 0
                                            ? (object[])context.PopObject()
                                            : null;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                // The CreateProgress payload is the name followed by true.
                outputParameters = new object[] { name, true };
                // Sends the CreateProgress request signal through the manager connector, with this
                // service as sender and the context's RequestIdentifier as call identifier.
                _ManagerConnector.Execute(context.RequestIdentifier, new CallRuntimeInformation(
                        this, CoDIASignals.ProgressInformationPort.ProgressInformationService.CreateProgress.Request,
                        outputParameters));
                context.Yield();
                // If the response is still outstanding, the values the second pass needs are saved
                // and the method returns, so a later entry through the proxy takes the position-1
                // path.
                if (context.WaitForResponse(1))
                {
                    context.PushObject(outputParameters);
                    context.SequenceParameters[0] = id;
                    context.SequenceParameters[1] = name;
                    return;
                }
                // Otherwise the result is already there, and execution falls through to the
                // response step in this same pass.
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();


            // The result object reaches the client as the handle only if it is a
            // ProgressInformationHandle; any other result type arrives as null.
            _Client.CreateProgressResponse(id, context.ExecutionResult.ResponseCode,
                                                context.ExecutionResult.ToObject() as
                                                ProgressInformationHandle);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Creates the async.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="id">The id.</param>
        /// <param name="name">The name.</param>
        void Sequence_Create(SequenceContext context, int id, LocalizedStringValue name)
        {
            // Binds the proxy as the context's sequence function and starts it, and the proxy
            // later reads id and name back as SequenceParameters[0] and [1].
            var sequence = new SequenceFunction(Sequence_Create_Proxy_B013CD08);
            // A null context gets a default one without a domain name, though the only caller here
            // always passes a named context.
            if ((object)context == null)
                context = new SequenceContext();
            // A context whose earlier sequence finished and was disposed is refused and not
            // restarted.
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. "
                    + "Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequence;
            CoRoutine.ExecuteSequence(context, id, name);
        }

        #region IProgressInformationServer Members

        /// <summary>
        /// Follows the same two-pass flow as CreateProgressRequest, carrying the handle and the
        /// percent; percent is forwarded with no range check.
        /// </summary>
        public void UpdateProgressRequest(int requestId, ProgressInformationHandle handle, uint percent)
        {
            Sequence_Update(new SequenceContext(SequenceDomainName), requestId, handle, percent);
        }

        [SynchronousExecutionAllowed]
        [SequenceImplementationFound]
        void Sequence_Update_Proxy_9DCCB139(SequenceContext context)
        {
            var parameters = context.SequenceParameters;
            // The boxed percent must be a uint to unbox, and SequenceParameters[2] is restored as
            // that same uint before the yield.
            Sequence_Update_Impl_9DCCB139(context, (int)parameters[0], (ProgressInformationHandle)parameters[1], (uint)parameters[2]);
        }

        [SynchronousExecutionAllowed]
        void Sequence_Update_Impl_9DCCB139(SequenceContext context, int id, ProgressInformationHandle handle, uint percent)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            object[] outputParameters = context.ExecutionPosition > 0
                                            ? (object[])context.PopObject()
                                            : null;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                // The UpdateProgress payload is the handle, then the percent.
                outputParameters = new object[] { handle, percent };
                _ManagerConnector.Execute(context.RequestIdentifier, new CallRuntimeInformation(
                    this, CoDIASignals.ProgressInformationPort.ProgressInformationService.UpdateProgress.Request, outputParameters));
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(outputParameters);
                    context.SequenceParameters[0] = id;
                    context.SequenceParameters[1] = handle;
                    // All three parameters are written back so that the proxy can unpack them on
                    // the resume pass.
                    context.SequenceParameters[2] = percent;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();


            // Update and close report only the response code; no result object is passed back.
            _Client.UpdateProgressResponse(id, context.ExecutionResult.ResponseCode);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Updates the progress Async.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="id">The id.</param>
        /// <param name="handle">The handle.</param>
        /// <param name="percent">The percent.</param>
        void Sequence_Update(SequenceContext context, int id, ProgressInformationHandle handle, uint percent)
        {
            // Binds the update proxy and starts it, with id, handle and percent becoming
            // SequenceParameters[0] to [2].
            var sequence = new SequenceFunction(Sequence_Update_Proxy_9DCCB139);
            if ((object)context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. "
                    + "Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequence;
            CoRoutine.ExecuteSequence(context, id, handle, percent);
        }

        #endregion

        #region IProgressInformationServer Members

        public void CloseProgressRequest(int requestId, ProgressInformationHandle handle)
        {
            // Closing uses the same two-pass flow, with the handle alone as payload.
            Sequence_Close(new SequenceContext(SequenceDomainName), requestId, handle);
        }

        [SynchronousExecutionAllowed]
        [SequenceImplementationFound]
        void Sequence_Close_Proxy_E99DC3FE(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_Close_Impl_E99DC3FE(context, (int)parameters[0], (ProgressInformationHandle)parameters[1]);
        }

        /// <summary>
        /// Closes the progress.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="handle">The handle.</param>
        [SynchronousExecutionAllowed]
        void Sequence_Close_Impl_E99DC3FE(SequenceContext context, int id, ProgressInformationHandle handle)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Executing;
            object[] outputParameters = context.ExecutionPosition > 0
                                            ? (object[])context.PopObject()
                                            : null;
            if (context.ExecutionPosition != 1)
            {
                if (context.ExecutionPosition > 1)
                    throw new ExecutionFinishedException();
                if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                    System.Diagnostics.Debugger.Break();
                outputParameters = new object[] { handle };
                _ManagerConnector.Execute(context.RequestIdentifier, new CallRuntimeInformation(
                                                                         this,
                                                                         CoDIASignals.ProgressInformationPort.ProgressInformationService.CloseProgress.Request, outputParameters));
                context.Yield();
                if (context.WaitForResponse(1))
                {
                    context.PushObject(outputParameters);
                    context.SequenceParameters[0] = id;
                    context.SequenceParameters[1] = handle;
                    return;
                }
                context.BreakAfterYield = true;
            }

            if (CoRoutine.Diagnostic.AutomaticBreakpoints.ProcessAtomaticBreak(context))
                System.Diagnostics.Debugger.Break();


            _Client.CloseProgressResponse(id, context.ExecutionResult.ResponseCode);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Closes the progress Async.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="id">The id.</param>
        /// <param name="handle">The handle.</param>
        void Sequence_Close(SequenceContext context, int id, ProgressInformationHandle handle)
        {
            var sequence = new SequenceFunction(Sequence_Close_Proxy_E99DC3FE);
            if ((object)context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
            {
                throw new System.ObjectDisposedException("SequenceContext",
                    "Sequence execution is already finished and SequenceContext object is disposed. "
                    + "Re-create the SequenceContext object or set it to null to start sequence again.");
            }
            context.ContextInformation.SequenceFunction = sequence;
            // Starts the close sequence with id and handle, which the proxy reads back as
            // SequenceParameters[0] and [1].
            CoRoutine.ExecuteSequence(context, id, handle);
        }

        #endregion
    }
}
