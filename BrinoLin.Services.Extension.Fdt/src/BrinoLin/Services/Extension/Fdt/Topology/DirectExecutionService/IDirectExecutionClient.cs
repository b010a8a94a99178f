/*
 * Declares the single callback that returns a direct execution's string result together with its
 * CoDIAException outcome.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService {
  public interface IDirectExecutionClient : IAbstractClient {
    void ExecuteIncomingCallResponse(int requestId, CoDIAException result, string functionResult);
  }
}
