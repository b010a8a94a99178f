/*
 * Declares the request that executes an incoming call, given the caller DTM, function name and
 * string parameters, within a nested call.
 */
using System;
using BrinoLin.Services.AbstractService;

namespace BrinoLin.Services.Extension.Fdt.Topology.DirectExecutionService {
  public interface IDirectExecutionServer : IAbstractServer {
    void ExecuteIncomingCallRequest(int requestId, NestedCallHandle nestedCallHandle, DtmReference callerDtmReference, String functionName, String[] functionParameters);
  }
}
