/*
 * Declares the eleven callbacks that carry the results of IFdtAdapterServer requests back to the
 * caller, each with the request's id and a CoDIAException result. Parameter and channel-parameter
 * answers carry XML text, and the set answers carry at most a tag. The data-access and diagnosis
 * answers carry their payload as a single string.
 */
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService {
  public interface IFdtAdapterClient : IAbstractClient {
    void GetParametersResponse(int requestId, CoDIAException result, string doc, string tag);
    void SetParametersResponse(int requestId, CoDIAException result, string tag);
    void GetChannelParameterResponse(int requestId, CoDIAException result, string xmlDocument);
    void SetChannelParameterResponse(int requestId, CoDIAException result);
    void IDtmSingleInstanceDataAccessGetItemListResponse(int requestId, CoDIAException result, string response);
    void IDtmSingleInstanceDataAccessReadResponse(int requestId, CoDIAException result, string response);
    void IDtmSingleInstanceDataAccessWriteResponse(int requestId, CoDIAException result, string response);
    void IDtmSingleDeviceDataAccessItemListResponse(int requestId, CoDIAException result, string response);
    void IDtmSingleDeviceDataAccessReadResponse(int requestId, CoDIAException result, string response);
    void IDtmSingleDeviceDataAccessWriteResponse(int requestId, CoDIAException result, string response);
    void IDtmOnlineDiagnosisGetDeviceStatusResponse(int requestId, CoDIAException result, string response);
  }
}
