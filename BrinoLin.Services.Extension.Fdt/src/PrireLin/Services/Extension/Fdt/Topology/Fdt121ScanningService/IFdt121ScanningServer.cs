/*
 * Declares the three scanning requests, each on a DtmChannel. Scan and cancel both take an
 * invokeId, which also appears in OnScanResponseRequest of topology management, and only the
 * address request runs within a nested call.
 */
using System;
using BrinoLin.Services.AbstractService;
using BrinoLin.Services.Extension.Fdt.Topology;

namespace PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService {
  /// <summary>
  /// Provides the scanning functionalty of the Fdt 1.2.1 topology interface
  /// </summary>
  public interface IFdt121ScanningServer : IAbstractServer {
    #region request
    void ScanRequestRequest(int requestId, DtmChannel dtmChannel, String invokeId, String requestXml);
    void CancelActionRequest(int requestId, DtmChannel dtmChannel, String invokeId);
    void SetChildrenAdressesRequest(int requestId, NestedCallHandle nestedCallHandle, DtmChannel dtmChannel, String dtmDeviceList);
    #endregion
  }
}
