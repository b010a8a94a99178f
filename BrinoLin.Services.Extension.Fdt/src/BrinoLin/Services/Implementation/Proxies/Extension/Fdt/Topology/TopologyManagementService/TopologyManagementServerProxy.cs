/*
 * Stands in for an ITopologyManagementServer by forwarding every request call to the wrapped real
 * subject with its arguments unchanged. The subject is fixed once in the constructor, which
 * refuses null, so every forwarding method can call it without a check. Each request except
 * OnScanResponseRequest carries a NestedCallHandle, which the proxy passes on untouched alongside
 * the request id. Nothing is logged, validated or caught here, so exceptions from the real subject
 * reach the caller directly, and the proxy adds no ordering of its own.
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
    /// implements the ITopologyManagementServer  
    /// </summary>
    public class TopologyManagementServerProxy : ServiceBase, ITopologyManagementServer
    {
        /// <summary>
        /// Readonly, so the target cannot change once the proxy is built.
        /// </summary>
        private readonly ITopologyManagementServer _realSubject;


        public TopologyManagementServerProxy(ITopologyManagementServer realSubject)
        {
            // The contract check runs before the field is assigned, so a failed check means the
            // constructor throws and no proxy is returned.
            DbC.RequireParameterNotNull(this, realSubject);
            _realSubject = realSubject;
        }

        #region ITopologyManagementServer Members

        /// <see cref="ITopologyManagementServer.GetChildDtmsRequest"/>
        public void GetChildDtmsRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel parentChannel)
        {
            // nestedCallHandle is passed through as received; the proxy never creates or alters
            // one.
            _realSubject.GetChildDtmsRequest(requestId, nestedCallHandle,parentChannel);
        }


        ///<see cref="ITopologyManagementServer.CreateChildDtmRequest"/>    
        public void CreateChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel parentChannel, DtmType dtmType)
        {
            _realSubject.CreateChildDtmRequest(requestId, nestedCallHandle, parentChannel,dtmType);
        }


        ///<see cref="ITopologyManagementServer.DeleteChildDtmRequest"/>    
        public void DeleteChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference, DtmChannel parentChannel)
        {
            _realSubject.DeleteChildDtmRequest(requestId, nestedCallHandle, dtmReference, parentChannel);
        }


        ///<see cref="ITopologyManagementServer.GetParentDtmsRequest"/>    
        public void GetParentDtmsRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference)
        {
            _realSubject.GetParentDtmsRequest(requestId, nestedCallHandle, dtmReference);
        }


        ///<see cref="ITopologyManagementServer.GetDtmTypesRequest"/>    
        public void GetDtmTypesRequest(int requestId, NestedCallHandle nestedCallHandle)
        {
            _realSubject.GetDtmTypesRequest(requestId, nestedCallHandle);
        }


        ///<see cref="ITopologyManagementServer.AllocateDtmInstanceRequest"/>    
        public void AllocateDtmInstanceRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference)
        {
            _realSubject.AllocateDtmInstanceRequest(requestId, nestedCallHandle, dtmReference);
        }


        ///<see cref="ITopologyManagementServer.GetDtmChannelsRequest"/>    
        public void GetDtmChannelsRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmReference)
        {
            // The DtmInstance argument is forwarded in the same position it arrived in, with no
            // conversion.
            _realSubject.GetDtmChannelsRequest(requestId, nestedCallHandle, dtmReference);
        }


        ///<see cref="ITopologyManagementServer.GetDtmParametersRequest"/>    
        public void GetDtmParametersRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string path)
        {
            // The path string goes through unchanged, including null or empty values, since the
            // proxy does no checks.
            _realSubject.GetDtmParametersRequest(requestId, nestedCallHandle, dtmInstance, path);
        }


        ///<see cref="ITopologyManagementServer.ReleaseDtmInstanceRequest"/>    
        public void ReleaseDtmInstanceRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance)
        {
            _realSubject.ReleaseDtmInstanceRequest(requestId, nestedCallHandle, dtmInstance);
        }


        ///<see cref="ITopologyManagementServer.SetDtmParametersRequest"/>    
        public void SetDtmParametersRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string fdtXmlParametersDocument)
        {
            // The parameters document is forwarded as a string; the proxy does not parse or check
            // it.
            _realSubject.SetDtmParametersRequest(requestId, nestedCallHandle, dtmInstance, fdtXmlParametersDocument);
        }

        ///<see cref="ITopologyManagementServer.ExecuteDirectRequest"/>    
        public void ExecuteDirectRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string functionName, string[] functionParameters)
        {
            // functionParameters is passed as the same array instance, so the real subject sees,
            // and can change, the caller's array.
            _realSubject.ExecuteDirectRequest(requestId, nestedCallHandle, dtmInstance, functionName, functionParameters);
        }

        /// <see cref="ITopologyManagementServer.OnScanResponseRequest"/>    
        public void OnScanResponseRequest(int requestId, string invokeId, string scanResultXml)
        {
            // This request has no NestedCallHandle; invokeId and scanResultXml are handed on as
            // plain strings.
            _realSubject.OnScanResponseRequest(requestId, invokeId, scanResultXml);
        }

        #endregion

    }
}
