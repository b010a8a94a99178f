/*
 * Declares the five answers to topology event requests. Each carries only the requestId and a
 * CoDIAException result with no payload, so the outcome is conveyed solely by result.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Topology.TopologyEventsService {
  public interface ITopologyEventsClient : IAbstractClient {
    void AddChildDtmResponse(int requestId, CoDIAException result);
    void ChildDtmParametersChangedResponse(int requestId, CoDIAException result);
    void RemoveChildDtmResponse(int requestId, CoDIAException result);
    void ValidateAddChildDtmResponse(int requestId, CoDIAException result);
    void ValidateRemoveChildDtmResponse(int requestId, CoDIAException result);
  }
}
