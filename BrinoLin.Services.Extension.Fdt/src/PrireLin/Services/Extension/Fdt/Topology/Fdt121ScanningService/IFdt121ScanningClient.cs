/*
 * Declares the three answers of the scanning service. Scan and cancel return only a CoDIAException
 * result, while setting child addresses also returns the resulting DTM device list as a string.
 */
using System;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.AbstractService;

namespace PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService {
  /// <summary>
  /// Provides the scanning functionalty of the Fdt 1.2.1 topology interface
  /// </summary>
  public interface IFdt121ScanningClient : IAbstractClient {
    #region response
    void ScanRequestResponse(int requestId, CoDIAException result);
    void CancelActionResponse(int requestId, CoDIAException result);    
    void SetChildrenAdressesResponse(int requestId, CoDIAException result, String resultDtmDeviceList);
    #endregion
  }
}
