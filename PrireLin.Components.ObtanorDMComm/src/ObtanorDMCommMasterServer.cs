using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Components.ObtanorDMComm.Obtanor;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Obtanor;

namespace PrireLin.Components.ObtanorDMComm
{
    /// <summary>
    /// Obtanor Device Model Communication Master/Server: turns the device model's transactions
    /// into DPV1 reads and writes and their responses back into parameter values.
    /// </summary>
    public class ObtanorDMCommMasterServer
        : ProtocolDMCommMasterServer<ObtanorTransaction, ObtanorResponse, ObtanorErrorResponse>
    {
        /// <summary>
        /// Creates an Obtanor Device Model Communication Server
        /// </summary>
        /// <param name="sequenceDomainName">Sequence DomainName</param>
        /// <param name="transactionErrorUI">Transaction error user interaction</param>
        public ObtanorDMCommMasterServer(string sequenceDomainName, ITransactionErrorUserInteraction transactionErrorUI)
            : base(sequenceDomainName, transactionErrorUI, typeof(Dpv1Read), typeof(Dpv1Write))
        {
        }

        #region Abstract D/S/C - Converts

        /// <summary>
        /// The Obtanor communication below opens a connection to a DPV1 station: api 0 and the
        /// device's Obtanor address, which the online device model publishes in its context under
        /// "ObtanorAddress" (the ObtanorAddressContainer of PrireLin.Frameworks.DataObjects).
        /// </summary>
        public override OpenRequestParameters ConvertOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters parameters)
        {
            object address = parameters.Context == null ? null : parameters.Context["ObtanorAddress"];
            DbC.Require(this, address != null, "The device model's context names no Obtanor address");
            byte busAddress = address is U8Value ? ((U8Value)address).Value : Convert.ToByte(address);
            return new ObtanorOpenRequestParameters(parameters.Channel, 0, busAddress);
        }

        /// <summary>
        /// The close request is passed on as it is; the Obtanor communication below takes api and
        /// address from the connection it opened.
        /// </summary>
        public override CloseRequestParameters ConvertCloseRequestParameters(
            DeviceModelCommunicationCloseRequestParameters parameters)
        {
            return parameters;
        }

        #endregion

        protected override CoDIAException CreateCommunicationException(ObtanorErrorResponse errorResponse)
        {
            return new ObtanorCommunicationException(errorResponse);
        }

        /// <summary>
        /// The close request made when an open has to be undone carries the open's context; the
        /// Obtanor communication below takes api and address from the connection it opened.
        /// </summary>
        protected override CloseRequestParameters CreateCloseRequestParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            return new DeviceModelCommunicationCloseRequestParameters(openParameters.Context);
        }

        protected override AbortResponseParameters CreateAbortNotificationParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            return new ObtanorAbortResponseParameters();
        }
    }
}
