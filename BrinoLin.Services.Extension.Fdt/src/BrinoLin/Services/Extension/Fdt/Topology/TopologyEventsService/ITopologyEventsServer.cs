/*
 * Declares five notifications about child DTMs, each taking a requestId and a NestedCallHandle.
 * Add, remove and their Validate counterparts also name the DtmChannel involved, while the
 * parameters-changed notice names only the child DtmReference.
 */
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService {
  public interface ITopologyEventsServer : IAbstractServer {
    void AddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference);
    void ChildDtmParametersChangedRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference dtmReference);
    void RemoveChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference);
    void ValidateAddChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference);
    void ValidateRemoveChildDtmRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, DtmReference dtmReference);
  }
}
