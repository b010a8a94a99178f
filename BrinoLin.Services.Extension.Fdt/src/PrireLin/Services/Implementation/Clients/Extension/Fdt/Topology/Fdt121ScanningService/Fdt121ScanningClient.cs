#region Namespaces

using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Implementation.Clients;
using PrireLin.Services.Extension.Fdt.Topology.Fdt121ScanningService;

#endregion

namespace PrireLin.Services.Implementation.Clients.Extension.Fdt.Topology.Fdt121ScanningService
{
    /// <summary>
    /// Extension styleguide: ServiceFrameworkVersion 7.1.0, createdon 30.07.2008 12:23:10
    /// </summary>
    public static class Fdt121ScanningClientData
    {
        #region Response Classes

        //  ScanRequestResponse
        //  --------------------------------------------------------------------

		/// <summary>
        /// Informes the client, that the device scan is done.
        /// </summary>
        public class ScanRequestResponse : ServiceClientBaseData
        {
			/// <summary>
            /// Constructor to create a new ScanRequestResponse object.
			/// </summary>
            /// <param name="requestId">The requestId of the service.</param>
            /// <param name="result">Status of scanning which can be either CoDIAException.Success, State_OutsidePermittedRange or Timeout_OperationNotCompleted.</param>
            public ScanRequestResponse(int requestId, CoDIAException result)
				: base(requestId, result)
			{
			}
        }

		#endregion

        //  CancelActionResponse
        //  --------------------------------------------------------------------
        #region Response Classes
        /// <summary>
        /// Response message for CancelAction for client side.
        /// </summary>
        public class CancelActionResponse : ServiceClientBaseData
        {
            /// <summary>
            /// Constructor to create a new CancelActionResponse object
            /// </summary>
            /// <param name="requestId">RequestId of the service.</param>
            /// <param name="result">Status of the service.</param>
            public CancelActionResponse(int requestId, CoDIAException result)
                : base(requestId, result)
            {
            }
        }

        #endregion

        //  SetChildrenAdressesResponse
        //  --------------------------------------------------------------------
		#region Response Classes 

		/// <summary>
        /// Response message for device DTM from client to host.
        /// </summary>
        /// <example>
        /// dtmDevice.SetChildrenAdressesResponse( requestId, CoDIAException.Success, "<FDT><FDTList><Extension DevelopmentPath=">..." ) // newly attached and addressed device.
        /// </example>
        public class SetChildrenAdressesResponse : ServiceClientBaseData
        {
            /// <summary>
            /// This instance variable contains one newly attached and addressed device.
            /// </summary>
            public readonly string DtmDeviceList;

			/// <summary>
            /// Constructor to create a new SetChildrenAdressesResponse object.
			/// </summary>
            /// <param name="requestId">The requestId of the service.</param>
            /// <param name="result">State of adressing which can be either CoDIAException.Success, State_OutsidePermittedRange or Timeout_OperationNotCompleted.</param>
            /// <param name="resultDtmDeviceList">One newly attached and addressed device.</param>
            public SetChildrenAdressesResponse(int requestId, CoDIAException result, string resultDtmDeviceList)
				: base(requestId, result)
			{
                DtmDeviceList = resultDtmDeviceList;
			}
        }

		#endregion

    }


    /// <summary>
    /// Receives responses for the FDT 1.2.1 scanning service; each response resumes the sequence
    /// for its requestId and then ends the stimulus.
    /// </summary>
    public class Fdt121ScanningClient : StimulusServiceBase, IFdt121ScanningClient
    {
        //	ScanRequestResponse
//	--------------------------------------------------------------------
#region Response Methods
    
        /// <summary>
        /// This methods informes the client, that the device scan is done. For more information see <see cref="Fdt121ScanningClient.ScanRequestResponse"/>
        /// </summary>
        /// <param name="requestId">The request id of the service.</param>
        /// <param name="result">Status of scanning, whether successful, encountered error, or has been cancelled.</param>
        public void ScanRequestResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "ScanRequestResponse", requestId, result);
            var responseMsg = new Fdt121ScanningClientData.ScanRequestResponse(requestId, result);
    
            // Resumes the waiting sequence with the response object as its result.
            CoRoutine.ContinueSequence(
                requestId, responseMsg); // covers set (contextId);, send (responseMsg);, execute;

            // Called after ContinueSequence, so the stimulus stays open while the resumed sequence
            // runs.
            StimulusFinished();
        }

#endregion

        //  CancelActionResponse
        //  --------------------------------------------------------------------
        #region Response Methods

        /// <summary>
        /// This response message tells the client the result of the cancellation.
        /// </summary>
        /// <param name="requestId">The requestId of the service.</param>
        /// <param name="result">Status of the cancel operation, basically it indicates if the opeation has been successfuly cancelled or not.</param>
        public void CancelActionResponse(int requestId, CoDIAException result)
        {
            LogTrace.Method.Enter(this, "CancelActionResponse", requestId, result);
            var responseMsg = new Fdt121ScanningClientData.CancelActionResponse(requestId, result);

            // The requestId must be the one the CancelAction request was sent with, or no waiting
            // sequence is resumed.
            CoRoutine.ContinueSequence(
                requestId, responseMsg); // covers set (contextId);, send (responseMsg);, execute;

            StimulusFinished();
        }

        #endregion


    //	SetChildrenAdressesResponse
//	--------------------------------------------------------------------
#region Response Methods
    
        /// <summary>
        /// This response method sends the client the new attached and addressed device. For more information see <see cref="Fdt121ScanningClient.SetChildrenAdressesResponse"/>
        /// </summary>
        /// <param name="requestId">The request id of the service.</param>
        /// <param name="result">Status of adressing, whether successful, encountered error, or has been cancelled.</param>
        /// <param name="resultDtmDeviceList">The newly attached and adressed device.</param>
        /// <example>
        /// This sample shows the how the response method is called by the host.
        /// <code>
        /// CoDIAException result = new CoDIAException( CoDIAException.Success );
        /// string resultDtmDeviceList = "<FDT><FDTList><Extension DevelopmentPath=">..."; // newly attached and addressed device.
        /// SetChildrenAdressesResponse( requestId, result, resultDtmDeviceList );
        /// </code>
        /// </example>
        public void SetChildrenAdressesResponse(int requestId, CoDIAException result, string resultDtmDeviceList)
        {
            LogTrace.Method.Enter(this, "SetChildrenAdressesResponse", requestId, result);
            var responseMsg = new Fdt121ScanningClientData.SetChildrenAdressesResponse(requestId, result, resultDtmDeviceList);
    
            // The device list string goes to the sequence unparsed; its XML is read by whoever
            // waits on requestId.
            CoRoutine.ContinueSequence(
                requestId, responseMsg); // covers set (contextId);, send (responseMsg);, execute;

            StimulusFinished();
        }

#endregion
    
    }
}
