/*
 * Declares the twelve answers of the topology management service, each with a requestId and a
 * CoDIAException result. Queries return DTM references, types, an instance, channels or a
 * parameter document. Delete, release, set-parameters and scan acknowledgements return only the
 * result, and direct execution returns its function result as a string.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyManagementService {
  public interface ITopologyManagementClient : IAbstractClient {
    void GetChildDtmsResponse(int requestId, CoDIAException result, DtmReference[] childDtms);
    void CreateChildDtmResponse(int requestId, CoDIAException result, DtmReference dtmReference);
    void DeleteChildDtmResponse(int requestId, CoDIAException result);
    void GetParentDtmResponse(int requestId, CoDIAException result, DtmReference parentDtm);
    void GetDtmTypesResponse(int requestId, CoDIAException result, DtmType[] dtmTypes);
    void AllocateDtmInstanceResponse(int requestId, CoDIAException result, DtmInstance dtmInstance);
    void GetDtmChannelsResponse(int requestId, CoDIAException result, DtmChannel[] channels);
    void GetDtmParametersResponse(int requestId, CoDIAException result, string fdtDtmParametersDocument);
    void ReleaseDtmInstanceResponse(int requestId, CoDIAException result);
    void SetDtmParametersResponse(int requestId, CoDIAException result);
    void ExecuteDirectResponse(int requestId, CoDIAException result, string functionResult);
    void OnScanResponseRespone(int requestId, CoDIAException result);
  }
}
