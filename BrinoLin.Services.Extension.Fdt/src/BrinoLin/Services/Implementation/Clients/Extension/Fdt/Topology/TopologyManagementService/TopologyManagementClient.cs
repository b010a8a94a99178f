/*
 * Receives the replies of the topology management service and passes each one on as a typed result
 * object. Every handler follows the same three steps: it traces its entry with the arguments,
 * wraps those arguments in the matching TopologyManagementClientData response class, and passes
 * the object to CoRoutine.ContinueSequence under the same requestId. Only after that does it call
 * StimulusFinished, which is inherited from StimulusServiceBase. The handlers keep no state of
 * their own, so the requestId is the only value that ties a reply to a sequence in
 * ContinueSequence.
 */
using System;

using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;

using BrinoLin.Services.Implementation;

using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService
{
    /// <summary>
    /// Specialisation of the virtual base class StimulusServiceBase,
    /// describes the higher services side of this service, that handles
    /// the callback events.
    /// </summary>
	public class TopologyManagementClient : StimulusServiceBase, ITopologyManagementClient    
    {
        /// <summary>
        /// Handles the child list reply. The childDtms array is stored in the response by reference
        /// with no copy or null check, so a null or empty array is passed on unchanged and only
        /// result tells success from failure.
        /// </summary>
        public void GetChildDtmsResponse(   int requestId,
                                            CoDIAException result,
                                            DtmReference[] childDtms )
        {
            // The trace receives the raw arguments before anything else runs, so a null result or
            // a null array shows up in the log exactly as it arrived.
            LogTrace.Method.Enter( this, "GetChildDtmsResponse", 
                requestId, result, childDtms );
        
            // Example: requestId 7, a null result and two references become one response object
            // holding all three, which is then resumed under id 7.
            TopologyManagementClientData.GetChildDtmsResponse resultObject =
                new TopologyManagementClientData.GetChildDtmsResponse( 
                                                        requestId, 
                                                        result, 
                                                        childDtms );

            // The same requestId variable goes into the response object and into this call, so the
            // two ids always agree.
            CoRoutine.ContinueSequence( requestId, resultObject );

            // Nothing in this handler catches exceptions, so if ContinueSequence throws,
            // StimulusFinished is never reached. The same holds for every handler below.
            StimulusFinished();
        }

        /// <summary>
        /// Reply to a child creation request. The one new reference travels in the response's
        /// DtmReference field.
        /// </summary>
        public void CreateChildDtmResponse( int requestId,
            CoDIAException result,
            DtmReference dtmReference )
        {
            LogTrace.Method.Enter(this, "CreateChildDtmResponse",
                requestId, result, dtmReference);

            TopologyManagementClientData.CreateChildDtmResponse resultObject =
                new TopologyManagementClientData.CreateChildDtmResponse(
                                                    requestId,
                                                    result,
                                                    dtmReference);

            CoRoutine.ContinueSequence(requestId, resultObject);
            
            StimulusFinished();
        }

        /// <summary>
        /// The deletion reply has no payload, so its outcome can be read only from result.
        /// </summary>
        public void DeleteChildDtmResponse( int requestId,
                                            CoDIAException result )
        {
            LogTrace.Method.Enter( this, "DeleteChildDtmResponse",
                requestId, result );

            TopologyManagementClientData.DeleteChildDtmResponse resultObject =
                new TopologyManagementClientData.DeleteChildDtmResponse(
                                                    requestId,
                                                    result );

            CoRoutine.ContinueSequence( requestId, resultObject );

            StimulusFinished();
        }

        /// <summary>
        /// The parent lookup yields a single DtmReference, not an array, and it is stored in the
        /// ParentDtm field.
        /// </summary>
        public void GetParentDtmResponse( int requestId,
            CoDIAException result,
            DtmReference parentDtm )
        {
            // The trace records the name GetParentDtmsResponse, which matches the response class
            // rather than this method, so log searches must use that spelling.
            LogTrace.Method.Enter(this, "GetParentDtmsResponse",
                requestId, result, parentDtm);

            TopologyManagementClientData.GetParentDtmsResponse resultObject =
                new TopologyManagementClientData.GetParentDtmsResponse(
                                                requestId,
                                                result,
                                                parentDtm);

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }

        /// <summary>
        /// The type list reply passes the dtmTypes array through by reference, the same way the
        /// other array replies do.
        /// </summary>
        public void GetDtmTypesResponse(int requestId,
            CoDIAException result,
            DtmType[] dtmTypes)
        {
            LogTrace.Method.Enter(this, "GetDtmTypesResponse",
                requestId, result, dtmTypes);

            TopologyManagementClientData.GetDtmTypesResponse resultObject =
                new TopologyManagementClientData.GetDtmTypesResponse(
                                                requestId,
                                                result,
                                                dtmTypes);

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }

        /// <summary>
        /// The allocation reply carries the new DtmInstance. ReleaseDtmInstanceResponse further
        /// down is the matching reply without a payload.
        /// </summary>
        public void AllocateDtmInstanceResponse(int requestId,
            CoDIAException result,
            DtmInstance dtmInstance)
        {
            LogTrace.Method.Enter(this, "AllocateDtmInstanceResponse",
                requestId, result, dtmInstance);

            TopologyManagementClientData.AllocateDtmInstanceResponse resultObject =
                new TopologyManagementClientData.AllocateDtmInstanceResponse(
                                                            requestId,
                                                            result, 
                                                            dtmInstance);

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }

        /// <summary>
        /// The response built here offers GetChannel for lookups by identifier. That lookup throws
        /// if channels is null.
        /// </summary>
        public void GetDtmChannelsResponse( int requestId, 
            CoDIAException result,
            DtmChannel[] channels )
        {
            LogTrace.Method.Enter(this, "GetDtmChannelsResponse",
                requestId, result, channels);

            TopologyManagementClientData.GetDtmChannelsResponse resultObject =
                new TopologyManagementClientData.GetDtmChannelsResponse(
                                                            requestId,
                                                            result,
                                                            channels);

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }

        /// <summary>
        /// The parameters document arrives as a plain string and is passed on without being parsed
        /// or checked.
        /// </summary>
        public void GetDtmParametersResponse(   int requestId, 
            CoDIAException result,
            String fdtDtmParametersDocument )
        {
            LogTrace.Method.Enter(this, "GetDtmParametersResponse",
                requestId, result, fdtDtmParametersDocument);

            TopologyManagementClientData.GetDtmParametersResponse resultObject =
                new TopologyManagementClientData.GetDtmParametersResponse(
                                                        requestId,
                                                        result, 
                                                        fdtDtmParametersDocument);

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }


        /// <summary>
        /// The release reply forwards only requestId and result.
        /// </summary>
        public void ReleaseDtmInstanceResponse( int requestId, 
                                                CoDIAException result )
        {
            LogTrace.Method.Enter(this, "ReleaseDtmInstanceResponse",
                requestId, result);

            TopologyManagementClientData.ReleaseDtmInstanceResponse resultObject =
                new TopologyManagementClientData.ReleaseDtmInstanceResponse(
                                                        requestId,
                                                        result);
            
            CoRoutine.ContinueSequence( requestId, resultObject );

            StimulusFinished();
        }

        /// <summary>
        /// The set-parameters reply carries no document, so its whole outcome is in result.
        /// </summary>
        public void SetDtmParametersResponse(   int requestId, 
                                                CoDIAException result )
        {
            LogTrace.Method.Enter(this, "SetDtmParametersResponse",
                requestId, result);

            TopologyManagementClientData.SetDtmParametersResponse resultObject =
                new TopologyManagementClientData.SetDtmParametersResponse(
                                                        requestId,
                                                        result);

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }

        

        /// <summary>
        /// functionResult is forwarded as an uninterpreted string, just like the parameters
        /// document.
        /// </summary>
        public void ExecuteDirectResponse( int requestId,
            CoDIAException result,
            String functionResult)
        {
            LogTrace.Method.Enter( this, "ExecuteDirectResponse",
                requestId, result, functionResult);

            TopologyManagementClientData.ExecuteDirectResponse resultObject =
                new TopologyManagementClientData.ExecuteDirectResponse(
                                                        requestId,
                                                        result,
                                                        functionResult);

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }

        /// <summary>
        /// The scan reply has no payload. The trace name is the method's own name, and the response
        /// is built from requestId and result only.
        /// </summary>
        public void OnScanResponseRespone(   int requestId,
                                            CoDIAException result )
        {
            LogTrace.Method.Enter(this, "OnScanResponseRespone", requestId,
                result);

            TopologyManagementClientData.OnScanResponseResponse resultObject =
                new TopologyManagementClientData.OnScanResponseResponse(
                                                        requestId,
                                                        result);            

            CoRoutine.ContinueSequence(requestId, resultObject);

            StimulusFinished();
        }

		
	} // TopologyManagementClient
} // CoDIA.Services.Implementation.Clients.Extension.Fdt.Topology.TopologyManagementService
