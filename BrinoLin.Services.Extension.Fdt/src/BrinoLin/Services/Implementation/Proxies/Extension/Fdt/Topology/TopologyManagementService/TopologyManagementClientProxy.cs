/*
 * Stands in for an ITopologyManagementClient by passing every response call straight to the
 * wrapped real subject. The subject is set only in the constructor, which rejects null, so no
 * forwarding method needs its own check. No method logs, validates, copies or reorders anything:
 * each one passes the request id, the result and any payload exactly as received and in the same
 * order, and returns when the real subject returns. Any behaviour added to a method here applies
 * only to calls made through the proxy.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService;  

namespace BrinoLin.Services.Implementation.Proxies.Extension.Fdt.Topology.TopologyManagementService
{
	/// <summary>
	/// implements the <see cref="ITopologyManagementClient"/> 
	/// </summary>
	public class TopologyManagementClientProxy : ServiceBase, ITopologyManagementClient
	{
		/// <summary>
		/// Readonly and set once, so the proxy stays bound to one subject for its whole lifetime.
		/// </summary>
		private readonly ITopologyManagementClient _realSubject;

		public TopologyManagementClientProxy (ITopologyManagementClient realSubject)
		{
			// A null subject is refused here instead of failing later inside a forwarding call.
			DbC.RequireParameterNotNull(this, realSubject);
			_realSubject = realSubject;
		}


		#region ITopologyManagementClient Members

        /// <see cref="ITopologyManagementClient.GetChildDtmsResponse"/>    
		public void GetChildDtmsResponse(int requestId, CoDIAException result, DtmReference[] childDtms)
		{
			// The childDtms array is passed as the same instance, so changes the real subject
			// makes to it are visible to the caller.
			_realSubject.GetChildDtmsResponse(requestId, result, childDtms);
		}


        ///<see cref="ITopologyManagementClient.CreateChildDtmResponse"/>    
		public void CreateChildDtmResponse(int requestId, CoDIAException result, DtmReference dtmReference)
		{
			_realSubject.CreateChildDtmResponse(requestId, result, dtmReference);
		}


        ///<see cref="ITopologyManagementClient.DeleteChildDtmResponse"/>    
		public void DeleteChildDtmResponse(int requestId, CoDIAException result)
		{
			_realSubject.DeleteChildDtmResponse(requestId, result);
		}


        ///<see cref="ITopologyManagementClient.GetParentDtmResponse"/>   
		public void GetParentDtmResponse(int requestId, CoDIAException result, DtmReference parentDtm)
		{
			_realSubject.GetParentDtmResponse(requestId, result, parentDtm);
		}


        ///<see cref="ITopologyManagementClient.GetDtmTypesResponse"/>   
		public void GetDtmTypesResponse(int requestId, CoDIAException result, DtmType[] dtmTypes)
		{
			// dtmTypes is forwarded as the same array instance, like childDtms.
			_realSubject.GetDtmTypesResponse(requestId, result, dtmTypes);
		}


        ///<see cref="ITopologyManagementClient.AllocateDtmInstanceResponse"/>   
		public void AllocateDtmInstanceResponse(int requestId, CoDIAException result, DtmInstance dtmInstance)
		{
			_realSubject.AllocateDtmInstanceResponse(requestId, result, dtmInstance);
		}


        ///<see cref="ITopologyManagementClient.GetDtmChannelsResponse"/>   
		public void GetDtmChannelsResponse(int requestId, CoDIAException result, DtmChannel[] channels)
		{
			_realSubject.GetDtmChannelsResponse(requestId, result, channels);
		}


        ///<see cref="ITopologyManagementClient.GetDtmParametersResponse"/>   
		public void GetDtmParametersResponse(int requestId, CoDIAException result, string fdtDtmParametersDocument)
		{
			_realSubject.GetDtmParametersResponse(requestId, result, fdtDtmParametersDocument);
		}


        ///<see cref="ITopologyManagementClient.ReleaseDtmInstanceResponse"/>   
		public void ReleaseDtmInstanceResponse(int requestId, CoDIAException result)
		{
			_realSubject.ReleaseDtmInstanceResponse(requestId, result);
		}


        ///<see cref="ITopologyManagementClient.SetDtmParametersResponse"/>   
		public void SetDtmParametersResponse(int requestId, CoDIAException result)
		{
			_realSubject.SetDtmParametersResponse(requestId, result);
		}

        ///<see cref="ITopologyManagementClient.ExecuteDirectResponse"/>   
        public void ExecuteDirectResponse(int requestId, CoDIAException result, string functionResult) 
        {
            // Exceptions thrown by the real subject are not caught here and reach the caller.
            _realSubject.ExecuteDirectResponse(requestId,result,functionResult);        
        }


        /// <see cref="ITopologyManagementClient.OnScanResponseRespone"/>    
        public void OnScanResponseRespone(int requestId, CoDIAException result) 
        {
            // The method name is kept as declared in ITopologyManagementClient; renaming it here
            // alone would stop this class implementing that interface.
            _realSubject.OnScanResponseRespone(requestId, result);
        }

        #endregion
        
    }
}
