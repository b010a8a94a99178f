/*
 * Declares the twelve topology management requests, each answered by a corresponding method on
 * ITopologyManagementClient. All of them except OnScanResponseRequest take a NestedCallHandle.
 * Instance-level calls work on a DtmInstance, while child and parent calls work on channels and
 * references.
 */
using System;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService {
  public interface ITopologyManagementServer : IAbstractServer {
    void GetChildDtmsRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel parentChannel);
    void CreateChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel parentChannel, DtmType dtmType);
    void DeleteChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference, DtmChannel parentChannel);
    void GetParentDtmsRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference);
    void GetDtmTypesRequest(int requestId, NestedCallHandle nestedCallHandle); 
    void AllocateDtmInstanceRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference);
    void GetDtmChannelsRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtm);
    /// <summary>
    /// The default "FDT" is bound at compile time from the type the caller uses, so callers through
    /// this interface get it regardless of any default declared in the implementing class.
    /// </summary>
    void GetDtmParametersRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string path = "FDT");
    void ReleaseDtmInstanceRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance);
    void SetDtmParametersRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, string fdtXmlParametersDocument);
    void ExecuteDirectRequest(int requestId, NestedCallHandle nestedCallHandle, DtmInstance dtmInstance, String functionName, String[] functionParameters);
    void OnScanResponseRequest(int requestId, string invokeId, string scanResultXml);
  }
}
