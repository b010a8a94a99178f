/*
 * Declares the eleven requests of the adapter service, each keyed by a requestId and answered
 * through the matching Response method on IFdtAdapterClient. Parameter reads take a parsed
 * XmlDocument plus the device element, while parameter writes take the document as a string.
 * Channel calls take a DtmChannel plus a request parameter, and data-access reads and writes pass
 * item selections as strings.
 */
using System;
using System.Xml;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService {
  public interface IFdtAdapterServer : IAbstractServer {
    void GetParametersRequest(int requestId, XmlDocument doc, XmlElement dtmDeviceNode);
    void SetParametersRequest(int requestId, String doc);
    void GetChannelParameterRequest(int requestId, DtmChannel dtmChannel, GetRequestParameter parameter);
    void SetChannelParameterRequest(int requestId, DtmChannel dtmChannel, SetRequestParameter parameter);
    void IDtmSingleInstanceDataAccessGetItemListRequest(int requestId);
    void IDtmSingleInstanceDataAccessReadRequest(int requestId, string itemSelectionList);
    void IDtmSingleInstanceDataAccessWriteRequest(int requestId, string itemSelectionList);
    void IDtmSingleDeviceDataAccessItemListRequest(int requestId);
    void IDtmSingleDeviceDataAccessReadRequest(int requestId, string itemSelectionList);
    void IDtmSingleDeviceDataAccessWriteRequest(int requestId, string itemSelectionList);
    void IDtmOnlineDiagnosisGetDeviceStatusRequest(int requestId);
  }
}
