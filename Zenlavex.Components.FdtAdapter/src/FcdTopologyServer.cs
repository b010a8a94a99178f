using System;
using Adm2.Services.Application.Topology;
using BrinoLin.Frameworks.DeviceApplicationModules.BasicBaseModules;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Application.DataAccess.DataSynchronizationService;
using DataSyncClientData = BrinoLin.Services.Implementation.Clients.Application.DataAccess.DataSynchronizationService.DataSynchronizationClientData;

namespace Zenlavex.Components.FdtAdapter
{
    /// <summary>
    /// Implementation of the "FcdTopologyServer" service. 
    /// </summary>
    public class FcdTopologyServer : IFcdTopologyServer
    {
        private IFcdTopologyClient _client;
        private IDataSynchronizationServer _datasync;

        private readonly Sk3ParametersAdapterDataset _dataset;
        private readonly StaticMainPort _mainPort;

        private readonly string _sequenceDomain;

        /// <summary>
        /// The server does not own these objects. It writes into the shared dataset and asks the
        /// main port to refresh the device model.
        /// </summary>
        public FcdTopologyServer(string sequenceDomain, StaticMainPort mainPort, Sk3ParametersAdapterDataset dataset)
        {
            _mainPort = mainPort;
            _dataset = dataset;
            _sequenceDomain = sequenceDomain;
        }

        public void SetClient(IFcdTopologyClient client)
        {
            _client = client;
        }

        public void SetDataSyncServer(IDataSynchronizationServer datasync)
        {
            _datasync = datasync;
        }

        /// <summary>Request to (re-)set the parameters of this component.</summary>
        /// <param name="requestId">Unique identifier of request.</param>
        /// <param name="oldUuid">The old UUId.</param>
        /// <param name="parameters">New parameters.</param>
        public void PrivateParametersChangedRequest(int requestId, Guid oldUuid, FcdDtmParameters parameters)
        {
            // oldUuid is not used. Each request runs in a new context created in this port's
            // sequence domain.
            Sequence_PrivateParametersChangedRequest(new SequenceContext(_sequenceDomain), requestId, parameters);
        }

        /// <summary>Request to (re-)set the parameters of this component.</summary>
        /// <param name="context">The sequence context for communications.</param>
        /// <param name="requestId">Unique identifier of request.</param>
        /// <param name="parameters">New parameters.</param>
        private void Sequence_PrivateParametersChangedRequest_Impl_290C45B8(SequenceContext context, int requestId, FcdDtmParameters parameters)
        {
            // This method is re-entered after each yield. ExecutionPosition selects the step: 0
            // locks the dataset, 1 applies the values, 2 unlocks, 3 checks the unlock response,
            // and 4 answers the client. Local state is restored from the context stack.
            FcdAdmParameters admParameters = default(FcdAdmParameters);
            if( context.ExecutionPosition < 0 )
            {
                throw new ExecutionNotStartedException();
            }

            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if( context.ExecutionPosition != 0 )
            {
                // Must pop exactly what the "Save context" block pushed, in reverse order.
                // Currently only admParameters is pushed.
                admParameters = (FcdAdmParameters) context.PopObject();
            }

            if( context.ExecutionPosition > 3 )
            {
                throw new ExecutionFinishedException();
            }

            switch( context.ExecutionPosition )
            {
                case 0:
                {
                    _datasync.LockDatasetRequest(context.RequestIdentifier);
                    context.Yield();
                    // True means the response is still outstanding. The break saves the context
                    // and returns, and the sequence resumes at position 1. Otherwise execution
                    // continues directly with the next case.
                    if(context.WaitForResponse(1))
                    {
                        break;
                    }
                    context.BreakAfterYield = true;
                    goto case 1;
                }
                case 1:
                {
                    DbC.AssertResponseType(this, context, typeof(DataSyncClientData.LockDatasetResponse));
                    if( context.ExecutionResult.IsSuccessful() )
                    {
                        // The cast gives null for any parameter type other than FcdAdmParameters.
                        // SegmentTags must hold at least four entries: index 0 goes to Segment1Tag
                        // and index 3 to Segment4Tag.
                        admParameters = parameters as FcdAdmParameters;
                        _dataset.AdmTag.Value = admParameters.Tag;
                        _dataset.Segment1Tag.Value = admParameters.SegmentTags[0];
                        _dataset.Segment2Tag.Value = admParameters.SegmentTags[1];
                        _dataset.Segment3Tag.Value = admParameters.SegmentTags[2];
                        _dataset.Segment4Tag.Value = admParameters.SegmentTags[3];
                        // Called only after all five values are written, so the change is closed
                        // as one unit.
                        _dataset.ToplevelTreenode.TransactionFinished();
                        // Runs as a child sequence of this context. Its completion is awaited
                        // through position 2 before the dataset is unlocked.
                        _mainPort.Sequence_UpdateDeviceModel(context.NewChild(), null);
                       
                        
                        context.Yield();
                        if(context.WaitForResponse(2))
                        {
                            break;
                        }
                        context.BreakAfterYield = true;
                    }
                    else
                    {
                        // If the lock failed, nothing is written and no unlock is sent. The client
                        // is answered directly.
                        _client.PrivateParametersChangedResponse(requestId, new CoDIAException("Dataset lock failed"));
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        return;
                    }
                    goto case 2;
                }
                case 2:
                {
                    _datasync.UnlockDatasetRequest(context.RequestIdentifier);
                    context.Yield();
                    if(context.WaitForResponse(3))
                    {
                        break;
                    }
                    context.BreakAfterYield = true;
                    goto case 3;
                }
                case 3:
                {
                    DbC.AssertResponseType(this, context, typeof(DataSyncClientData.UnlockDatasetResponse));
                    goto case 4;
                }
                case 4:
                {
                    _client.PrivateParametersChangedResponse(requestId, CoDIAException.Success);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
            }

            // Save context
            context.PushObject(admParameters);
            // The arguments are stored again so the proxy can unpack them when the sequence
            // resumes.
            context.SequenceParameters[0] = requestId;
            context.SequenceParameters[1] = parameters;
        }

        /// <summary>Proxy that unpacks the sequence parameters and calls the implementation of 'Sequence_PrivateParametersChangedRequest'.</summary>
        /// <param name="context">The sequence context for communications.</param>
        [SequenceImplementationFound]
        private void Sequence_PrivateParametersChangedRequest_Proxy_290C45B8(SequenceContext context)
        {
            object[] parameter = context.SequenceParameters;
            // The casts must match the order of the array built in
            // Sequence_PrivateParametersChangedRequest: the request id first, then the parameters.
            Sequence_PrivateParametersChangedRequest_Impl_290C45B8(context, (int)parameter[0], (FcdDtmParameters)parameter[1]);
        }

        /// <summary>Request to (re-)set the parameters of this component.</summary>
        /// <param name="context">Sequence context for asynchronous communication or null.</param>
        /// <param name="requestId">Unique identifier of request.</param>
        /// <param name="parameters">New parameters.</param>
        private void Sequence_PrivateParametersChangedRequest(SequenceContext context, int requestId, FcdDtmParameters parameters)
        {
            SequenceFunction sequenceFunction = Sequence_PrivateParametersChangedRequest_Proxy_290C45B8;
            
            // A null context starts a fresh sequence. A disposed context cannot be reused.
            if( context == null )
            {
                context = new SequenceContext();
            }

            if( context.IsDisposed() )
            {
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            }

            context.ContextInformation.SequenceFunction = sequenceFunction;

						object[] sequenceParameters = new object[2];
			sequenceParameters[0] = requestId;
			sequenceParameters[1] = parameters;

            CoRoutine.ExecuteSequence(context, sequenceParameters);
        }

        /// <summary>Request device status.</summary>
        /// <param name="requestId">Unique identifier of request.</param>
        /// <param name="port">Port to which the device to be queried is connected.</param>
        /// <param name="adm">ADM through which the device to be queried is accessed. May be null.</param>
        public void GetDeviceStatusRequest(int requestId, FcdPortParameters port, FcdAdmParameters adm)
        {
            // Device status queries are not supported. The reply always carries an exception and a
            // null status.
            _client.GetDeviceStatusResponse(requestId, new CoDIAException("Not available in ZENLAVEX"), null);
        }

        /// <summary>Request to insert a child.</summary>
        /// <param name="requestId">Unique identifier of request.</param>
        /// <param name="childType">Type of child to add.</param>
        /// <param name="parentUuid">UUId of parent.</param>
        /// <param name="oldParameters">The old parameters (initial parameters for the new component).</param>
        public void ChildAddedRequest(int requestId, EnumFcdChildDescription childType, Guid parentUuid, FcdDtmParameters oldParameters)
        {
            // Child topology changes do not apply to this component. DbC.Fail flags any call.
            DbC.Fail(this, "Must never be called in ZENLAVEX");
        }

        /// <summary>Request to remove a child.</summary>
        /// <param name="requestId">Unique identifier of request.</param>
        /// <param name="uuid">UUId of the child to delete.</param>
        public void ChildRemovedRequest(int requestId, Guid uuid)
        {
            DbC.Fail(this, "Must never be called in ZENLAVEX");
        }

        /// <summary>Request to clear the topology from old loaded parameters.</summary>
        /// <param name="requestId">Unique identifier of request.</param>
        public void LoadedClearTopologyRequest(int requestId)
        {
            DbC.Fail(this, "Must never be called in ZENLAVEX");
        }

        /// <summary>Request on possible child types.</summary>
        /// <param name="requestId">Unique identifier of request.</param>
        /// <param name="childTypes">Possible children types.</param>
        /// <param name="parentUuid">UUId of parent.</param>
        public void CanAddChildRequest(int requestId, EnumFcdChildDescription[] childTypes, Guid parentUuid)
        {
            DbC.Fail(this, "Must never be called in ZENLAVEX");
        }
    }
}
