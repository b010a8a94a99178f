/*
 * Adapts the generic device model communication master/server to PROFINET. It hands the base class
 * the read and write transaction types and builds the protocol-specific open, close, abort and
 * error objects. To open a connection, it reads the station identity from the device model's
 * context: each key is looked up, a CoDIAValue is unwrapped to its boxed content, and a null
 * becomes an empty string or zero. Close and abort parameters are created without any data from
 * the open request. PROFINET error responses are wrapped in a ProfinetCommunicationException.
 */
using System;
using System.Collections.Specialized;
using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.Logging;
using BrinoLin.Services.Application.Communication;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using PrireLin.Components.ProfinetDMComm.Profinet;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.DatatypeConversion;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.ServerImplementation;
using PrireLin.Frameworks.Communication.DeviceModelCommunicationService.Transactions;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;
using PrireLin.Services.Application.Communication.TransactionManagementService;
using PrireLin.Services.Implementation.Application.Communication.TransactionManagementService;
using PrireLin.Services.ProtocolSpecific.Profinet;

namespace PrireLin.Components.ProfinetDMComm
{
    /// <summary>
    /// Profinet Device Model Communication Master/Server
    /// </summary>
    public class ProfinetDMCommMasterServer
        : ProtocolDMCommMasterServer<ProfinetTransaction, ProfinetResponse, ProfinetErrorResponse>
    {
        /// <summary>
        /// Creates a Profinet Device Model Communication Server
        /// </summary>
        /// <param name="sequenceDomainName">Sequence DomainName</param>
        /// <param name="transactionErrorUI">Transaction error user interaction</param>
        public ProfinetDMCommMasterServer(string sequenceDomainName, ITransactionErrorUserInteraction transactionErrorUI)
            : base(sequenceDomainName, transactionErrorUI, typeof(PnioRead), typeof(PnioWrite))
        {
        }

        #region Abstract D/S/C - Converts

        /// <summary>
        /// The Profinet communication below opens a connection to a station by its identity, which
        /// the online device model publishes in its context (the ProfinetAddressContainer of PrireLin.Frameworks.DataObjects).
        /// </summary>
        /// <param name="parameters">Device Model Communication OpenRequestParameters</param>
        /// <returns>ProfinetOpenRequestParameters</returns>
        public override OpenRequestParameters ConvertOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters parameters)
        {
            // The context is the only source of the station identity, so a null context is
            // rejected before any lookup.
            DbC.Require(this, parameters.Context != null, "The device model's open request carries no context");
            // The first argument is always empty; the other five come from context keys in
            // constructor order, e.g. null entries under the three numeric keys are passed on as
            // 0.
            return new ProfinetOpenRequestParameters(string.Empty,
                ContextString(parameters, "ProfinetNameOfStation"),
                ContextU16(parameters, "ProfinetManufacturerId"),
                ContextU16(parameters, "ProfinetDeviceTypeId"),
                ContextU16(parameters, "ProfinetLocalIndex"),
                ContextString(parameters, "ProfinetSystemTag"));
        }

        /// <summary>
        /// Context entries may hold either a CoDIAValue wrapper or a plain object; unwrapping here
        /// lets the two helpers below treat both alike.
        /// </summary>
        private static object ContextValue(DeviceModelCommunicationOpenRequestParameters parameters, string key)
        {
            object value = parameters.Context[key];
            return value is CoDIAValue ? ((CoDIAValue)value).BoxedValue : value;
        }

        private static string ContextString(DeviceModelCommunicationOpenRequestParameters parameters, string key)
        {
            object value = ContextValue(parameters, key);
            // Null maps to an empty string; any other object uses its ToString, so a number 5
            // becomes "5".
            return value == null ? string.Empty : value.ToString();
        }

        private static ushort ContextU16(DeviceModelCommunicationOpenRequestParameters parameters, string key)
        {
            object value = ContextValue(parameters, key);
            // Null maps to 0; otherwise Convert.ToUInt16 accepts numbers and numeric strings, e.g.
            // "42" gives 42, while values outside 0 to 65535 raise OverflowException and
            // non-numeric strings raise FormatException.
            return value == null ? (ushort)0 : Convert.ToUInt16(value);
        }

        /// <summary>
        /// Converts the DeviceModelCommunication DeviceModelCommunicationCloseRequestParameters
        /// into DeviceModelCommunication CloseRequestParameters
        /// </summary>
        /// <param name="parameters">DeviceModelCommunication CloseRequestParameters</param>
        /// <returns>DeviceModelCommunication CloseRequestParameters</returns>
        public override CloseRequestParameters ConvertCloseRequestParameters(
            DeviceModelCommunicationCloseRequestParameters parameters)
        {
            // Closing needs no PROFINET-specific data, so the incoming parameters are ignored.
            return new ProfinetCloseRequestParameters();
        }

        #endregion

        protected override CoDIAException CreateCommunicationException(ProfinetErrorResponse errorResponse)
        {
            // Wraps the PROFINET error response so the failure can be reported as a
            // CoDIAException.
            return new ProfinetCommunicationException(errorResponse);
        }

        /// <summary>
        /// don't use 'ProfinetTransaction.GetTransaction' for Open/Abort/Close
        /// </summary>
        /// <param name="openParameters">open request parameters</param>
        /// <returns>close request parameters</returns>
        protected override CloseRequestParameters CreateCloseRequestParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            // The open parameters are not consulted; the result equals what
            // ConvertCloseRequestParameters builds.
            return new ProfinetCloseRequestParameters();
        }

        /// <summary>
        /// don't use 'ProfinetTransaction.GetTransaction' for Open/Abort/Close
        /// </summary>
        /// <param name="openParameters">open request parameters</param>
        /// <returns>abort notification parameters</returns>
        protected override AbortResponseParameters CreateAbortNotificationParametersFromOpenRequestParameters(
            DeviceModelCommunicationOpenRequestParameters openParameters)
        {
            // As with close, the abort notification parameters carry nothing taken from the open
            // request.
            return new ProfinetAbortResponseParameters();
        }
    }
}
