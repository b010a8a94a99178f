/*
 * Receives the answers of the adapter service and resumes the waiting asynchronous sequence. Every
 * method follows the same two steps: it writes a method-entry trace, then wraps its arguments in
 * the FdtAdapterClientData record named after the method and hands that record to
 * CoRoutine.ContinueSequence under the incoming requestId. The class keeps no state of its own, so
 * the requestId is the only link between a response and the sequence it continues and must be
 * passed on unchanged.
 */
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Extension.Fdt.Application.DataAccess.FdtAdapterService;
using BrinoLin.Services.Implementation;

namespace BrinoLin.Services.Extension.Fdt.Implementation.Clients.Extension.Fdt.DataAccess.FdtAdapterService {
  public class FdtAdapterClient : ServiceBase, IFdtAdapterClient {

    #region IFdtAdapterClient Members

    /// <summary>
    /// The tag is forwarded in the response record but left out of the trace arguments, so the
    /// trace shows only id, result and document.
    /// </summary>
    public void GetParametersResponse(int requestId, CoDIAException result, string xmlDocument, string tag) {

      // The trace runs before the record is built, so an entry is logged even if constructing the
      // record throws.
      LogTrace.Method.Enter(this, "GetParametersResponse", new Object[] {requestId, result, xmlDocument});
      
      // The argument order must match the record's constructor; xmlDocument and tag are both
      // strings, so a swap would still compile.
      var response = new FdtAdapterClientData.GetParametersResponse (requestId, result, xmlDocument, tag);
      CoRoutine.ContinueSequence(requestId, response);
    }

    /// <summary>
    /// As in GetParametersResponse, the tag goes into the record but not into the trace.
    /// </summary>
    public void SetParametersResponse(int requestId, CoDIAException result, string tag) {

      LogTrace.Method.Enter(this, "SetParametersResponse", new Object[] {requestId, result});
      
      var response = new FdtAdapterClientData.SetParametersResponse (requestId, result, tag);
      CoRoutine.ContinueSequence(requestId, response);
    }

    /// <summary>
    /// The channel parameter XML is passed on as text; null or empty strings go through unchanged
    /// because no check is made here.
    /// </summary>
    public void GetChannelParameterResponse(int requestId, CoDIAException result, string xmlDocument) {

      LogTrace.Method.Enter(this, "GetChannelParameterResponse", new Object[] {requestId, result, xmlDocument});
      
      var response = new FdtAdapterClientData.GetChannelParameterResponse (requestId, result, xmlDocument);
      CoRoutine.ContinueSequence(requestId, response);
    }

    /// <summary>
    /// Only result reports the outcome, and the record holds no payload besides it.
    /// </summary>
    public void SetChannelParameterResponse(int requestId, CoDIAException result) {

      LogTrace.Method.Enter(this, "SetChannelParameterResponse", new Object[] {requestId, result});
      
      var response = new FdtAdapterClientData.SetChannelParameterResponse (requestId, result);
      CoRoutine.ContinueSequence(requestId, response);
    }

    /// <summary>
    /// The data-access and diagnosis responses that follow differ only in record type; the local is
    /// named dataResponse because the parameter already uses the name response.
    /// </summary>
    public void IDtmSingleInstanceDataAccessGetItemListResponse(int requestId, CoDIAException result, string response) {

      LogTrace.Method.Enter(this, "IDtmSingleInstanceDataAccessGetItemListResponse", new Object[] {requestId, result, response});
      
      var dataResponse = new FdtAdapterClientData.IDtmSingleInstanceDataAccessGetItemListResponse (requestId, result, response);
      CoRoutine.ContinueSequence(requestId, dataResponse);
    }

    public void IDtmSingleInstanceDataAccessReadResponse(int requestId, CoDIAException result, string response) {

      LogTrace.Method.Enter(this, "IDtmSingleInstanceDataAccessReadResponse", new Object[] {requestId, result, response});
      
      var dataResponse = new FdtAdapterClientData.IDtmSingleInstanceDataAccessReadResponse (requestId, result, response);
      CoRoutine.ContinueSequence(requestId, dataResponse);
    }

    public void IDtmSingleInstanceDataAccessWriteResponse(int requestId, CoDIAException result, string response) {

      LogTrace.Method.Enter(this, "IDtmSingleInstanceDataAccessWriteResponse", new Object[] {requestId, result, response});
      
      var dataResponse = new FdtAdapterClientData.IDtmSingleInstanceDataAccessWriteResponse (requestId, result, response);
      CoRoutine.ContinueSequence(requestId, dataResponse);
    }

    public void IDtmSingleDeviceDataAccessItemListResponse(int requestId, CoDIAException result, string response) {

      LogTrace.Method.Enter(this, "IDtmSingleDeviceDataAccessItemListResponse", new Object[] {requestId, result, response});
      
      var dataResponse = new FdtAdapterClientData.IDtmSingleDeviceDataAccessItemListResponse (requestId, result, response);
      CoRoutine.ContinueSequence(requestId, dataResponse);
    }

    public void IDtmSingleDeviceDataAccessReadResponse(int requestId, CoDIAException result, string response) {

      LogTrace.Method.Enter(this, "IDtmSingleDeviceDataAccessReadResponse", new Object[] {requestId, result, response});
      
      var dataResponse = new FdtAdapterClientData.IDtmSingleDeviceDataAccessReadResponse (requestId, result, response);
      CoRoutine.ContinueSequence(requestId, dataResponse);
    }

    public void IDtmSingleDeviceDataAccessWriteResponse(int requestId, CoDIAException result, string response) {

      LogTrace.Method.Enter(this, "IDtmSingleDeviceDataAccessWriteResponse", new Object[] {requestId, result, response});
      
      var dataResponse = new FdtAdapterClientData.IDtmSingleDeviceDataAccessWriteResponse (requestId, result, response);
      CoRoutine.ContinueSequence(requestId, dataResponse);
    }

    /// <summary>
    /// Same pattern for the device status; the status string is one of the trace arguments as well
    /// as the record payload.
    /// </summary>
    public void IDtmOnlineDiagnosisGetDeviceStatusResponse(int requestId, CoDIAException result, string response) {

      LogTrace.Method.Enter(this, "IDtmOnlineDiagnosisGetDeviceStatusResponse", new Object[] {requestId, result, response});
      
      var dataResponse = new FdtAdapterClientData.IDtmOnlineDiagnosisGetDeviceStatusResponse (requestId, result, response);
      CoRoutine.ContinueSequence(requestId, dataResponse);
    }

    #endregion

  }
}
