/*
 * Handles configuration requests for a DTM by reading arguments from
 * CallRuntimeInformation.DestinationMethodParameters, updating the shared RootDataObject dataset
 * and sending a response built with CreateResponse through the outgoing call adapter under the
 * same call identifier. The dataset is null after construction, so DTMBusinessObjectDatasetRef
 * must be set before any handler that touches it runs. HostRuntimeInformation supplies the DTM
 * type, supported languages, channels, the XML validation switch and the application
 * initialization server. Config requests parse a user information XML document and copy its fields
 * into the dataset's user information.
 */
using System;

using BrinoLin.Infrastructure;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Services.Implementation;
using BrinoLin.Services.Infrastructure.Base.ApplicationInitializationService;
using BrinoLin.Services.Extension.Fdt.Topology;

using PrireLin.Services.Extensions.Fdt;
using PrireLin.Services.Extensions.Fdt.Helper;
using PrireLin.DataTypes;

using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Configuration;

using Helper = PrireLin.Services.Extensions.Fdt.Helper;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Managers.Configuration
{
    internal class ConfigurationManagerActionLayer
    {
        #region Private interface

        // Outgoing call adapter object.
        private readonly FdtOutgoingCallAdapterBase _FdtOutgoingCallAdapter;

        // DTMBusinessObject dataset.
        private RootDataObject _dataset;

        #endregion Private interface

        /// <summary>
        /// Read-only source of the DTM type, supported languages, channel list, XML validation flag
        /// and application initialization server that the handlers consult.
        /// </summary>
        private readonly HostRuntimeInformation _HostRuntimeInformation;

        #region Public interface

        // Constructor.
        public ConfigurationManagerActionLayer(FdtOutgoingCallAdapterBase fdtOutgoingCallAdapter, HostRuntimeInformation hostRuntimeInformation)
        {
            _FdtOutgoingCallAdapter = fdtOutgoingCallAdapter;
            // Starts null; every handler that writes dataset fields would throw
            // NullReferenceException until the setter below has assigned a dataset.
            _dataset = null;
            _HostRuntimeInformation = hostRuntimeInformation;
        }

        /// <summary>
        /// DTM business object dataset property.
        /// </summary>
        public RootDataObject DTMBusinessObjectDatasetRef
        {
            // Write-only; replacing the reference makes all later handlers read and write the new
            // dataset.
            set { _dataset = value; }
        }

        /// <summary>
        /// HandleConfigRequest.
        /// </summary>
        /// <param name="callIdentifier"></param>
        /// <param name="callRuntimeInformation"></param>
        internal void HandleConfigRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Parameter 0 must be a string (or null), otherwise the cast throws
            // InvalidCastException before any response is sent.
            string userInfo = (string)callRuntimeInformation.DestinationMethodParameters[0];
            // ParseConfigDocument catches every exception and returns it, so this call does not
            // throw; only the success flag reaches the response and the error details stay here.
            CoDIAException exception = ParseConfigDocument(userInfo);
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(exception.IsSuccess());

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        /// <summary>
        /// HandleOnLockDataSetRequest
        /// </summary>
        /// <param name="callIdentifier"></param>
        /// <param name="callRuntimeInformation"></param>
        internal void HandleOnLockDataSetRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // The user identification is taken from parameter index 1; index 0 is not read.
            string userIdentification = (string)callRuntimeInformation.DestinationMethodParameters[1];

            // The lock owner is stored as the user identification string; the unlock handler
            // writes an empty string back.
            _dataset.UserInformation.LockedByUser.Value = userIdentification;

            // Created without a result argument, unlike the handlers that pass a success flag.
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse();

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        /// <summary>
        /// HandleOnUnLockDataSetRequest
        /// </summary>
        /// <param name="callIdentifier"></param>
        /// <param name="callRuntimeInformation"></param>
        internal void HandleOnUnLockDataSetRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Clears the owner no matter which user set the lock.
            _dataset.UserInformation.LockedByUser.Value = "";

            CallRuntimeInformation response = callRuntimeInformation.CreateResponse();

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        /// <summary>
        /// SetCommunication
        /// </summary>
        /// <param name="callIdentifier"></param>
        /// <param name="callRuntimeInformation"></param>
        internal void HandleSetCommunicationRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            object comChannel = callRuntimeInformation.DestinationMethodParameters[0];

            // The flag is set before the channel check, so it stays true even when success ends up
            // false.
            _dataset.DeviceFunctionsInformation.OnlineFunctionsEnabled.Value = true;

            bool success = false;

            // A Communication DTM succeeds only with a null channel, while Device and Gateway DTMs
            // need a non-null one; any other DTMType leaves success false.
            switch (_HostRuntimeInformation.DeviceTypeInformation.DTMType)
            {
                case DTMType.Communication:
                    success = (comChannel == null); break;
                case DTMType.Device:
                    success = (comChannel != null); break;
                case DTMType.Gateway:
                    success = (comChannel != null); break;
            }

            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(success);
            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        internal void HandleReleaseCommunicationRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Release always reports success and turns online functions off.
            _dataset.DeviceFunctionsInformation.OnlineFunctionsEnabled.Value = false;

            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(true);
            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        internal void HandlePrepareToReleaseCommunicationRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Same effect as a full release: online functions off and an unconditional success
            // response.
            _dataset.DeviceFunctionsInformation.OnlineFunctionsEnabled.Value = false;

            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(true);
            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        internal void HandlePrivateDialogEnabledRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {

            // Parameter 0 is unboxed to bool; true selects enabled, false selects disabled.
            if ((bool)callRuntimeInformation.DestinationMethodParameters[0])
                _dataset.DeviceFunctionsInformation.PrivateDialogSetting.Value = EPrivateDialogSetting.ePrivateDialogEnabled;
            else
                _dataset.DeviceFunctionsInformation.PrivateDialogSetting.Value = EPrivateDialogSetting.ePrivateDialogDisabled;

            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(true);

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        internal void HandleSetLanguageRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            int lcid = (int)callRuntimeInformation.DestinationMethodParameters[0];

            // The response reports only whether the requested LCID was supported, though
            // SetLanguage always applies some language.
            bool success = SetLanguage(lcid);

            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(success);

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        /// <summary>
        /// Applies a language even when the requested one is unsupported and returns whether the
        /// request was honoured. Example: supported {1031, 1033}, request 1036, current culture
        /// 1033: 1033 is applied and stored, and false is returned; with current culture 1040 the
        /// first entry, 1031, is used.
        /// </summary>
        internal bool SetLanguage(int lcid)
        {
            int usedLcid = lcid;

            // Array.IndexOf returns -1 when the LCID is absent from the supported list.
            bool success = (Array.IndexOf<int>(_HostRuntimeInformation.DeviceTypeInformation.SupportedLanguages, usedLcid) != -1);

            if (!success)
            {
                // falls back to the current culture or the first supported language
                usedLcid = System.Globalization.CultureInfo.CurrentCulture.LCID;
                // If SupportedLanguages is empty, the [0] access below throws
                // IndexOutOfRangeException.
                if (Array.IndexOf<int>(_HostRuntimeInformation.DeviceTypeInformation.SupportedLanguages, usedLcid) == -1)
                    usedLcid = _HostRuntimeInformation.DeviceTypeInformation.SupportedLanguages[0];
            }

            ((IApplicationInitializationServer)_HostRuntimeInformation.ApplicationInitializationServer).SetLanguage(usedLcid);

            // The dataset stores a CultureInfo built from the LCID actually applied, which may
            // differ from the one requested.
            _dataset.LanguageInformation.LanguageId.Value = new System.Globalization.CultureInfo(usedLcid);

            return success;
        }

        public void HandleGetChannelsRequest(int callIdentifier, CallRuntimeInformation request)
        {
            // The channel array is passed directly as the response result, whereas
            // TransferGetChannelsRequest wraps it in an AsyncResult.
            CallRuntimeInformation response = request.CreateResponse(_HostRuntimeInformation.DeviceTypeInformation.Channels.Channels);
            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        public void TransferGetChannelsRequest(int callIdentifier, CallRuntimeInformation request)
        {
            // Bundles the call identifier, a success status and the channel array into one
            // asynchronous result.
            AsyncResult result = new AsyncResult(
                callIdentifier,
                CoDIAException.Success,
                _HostRuntimeInformation.DeviceTypeInformation.Channels.Channels);

            CallRuntimeInformation response = request.CreateResponse(result);

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        public void GetChannelIdentifiers(int callIdentifier, CallRuntimeInformation request)
        {
            // The array is sized to the channel count and filled in enumeration order, so entry i
            // is the identifier of channel i.
            string[] channelIdentifiers = new string[_HostRuntimeInformation.DeviceTypeInformation.Channels.Channels.Length];

            int i = 0;
            foreach (DtmChannel dtmChannel in _HostRuntimeInformation.DeviceTypeInformation.Channels.Channels)
            {
                channelIdentifiers[i++] = dtmChannel.Identifier;
            }

            AsyncResult result = new AsyncResult(
                callIdentifier,
                CoDIAException.Success,
                channelIdentifiers);

            CallRuntimeInformation response = request.CreateResponse(result);

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        internal void HandleSetOperationPhaseRequest(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // Parameter 0 is cast to string and stored unchanged; the response always carries a
            // success AsyncResult.
            _dataset.UserInformation.OperationPhase.Value = (string)callRuntimeInformation.DestinationMethodParameters[0];

            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(
                new AsyncResult(callIdentifier, CoDIAException.Success)
                );

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        public void HandleGetDTMType(int callIdentifier, CallRuntimeInformation callRuntimeInformation)
        {
            // The result is the DTMType value from the host runtime information.
            CallRuntimeInformation response = callRuntimeInformation.CreateResponse(_HostRuntimeInformation.DeviceTypeInformation.DTMType);

            _FdtOutgoingCallAdapter.Execute(callIdentifier, response);
        }

        #endregion Public interface

        // Splits userInfo xml string into topology xml string and hardware information string.
        private CoDIAException ParseConfigDocument(string userInfo)
        {
            // Stays Success unless parsing, validation or saving throws.
            CoDIAException exception = CoDIAException.Success;
            try
            {
                // The document is parsed against the named FDT user information schema.
                FdtXmlDocument doc = new FdtXmlDocument(userInfo, "x-schema:FDTUserInformationSchema.xml");
                // Validity is checked only when XML validation is switched on; any exception from
                // here or from SaveUserInfo is caught below.
                if (_HostRuntimeInformation.XmlValidation)
                    DbC.Assert(this, doc.Valid, "Validation of user info document failed: " + userInfo);
                SaveUserInfo(doc);
            }
            catch (Exception e)
            {
                // Wraps the original exception together with the full XML text so the failing
                // input can be traced.
                exception = new HostException("Error getting DTM parameters from XML document: " + userInfo, e);
            }

            return exception;
        }

        // Sets variables of DTM elementary data set.
        void SaveUserInfo(FdtXmlDocument doc)
        {
            //  login time
            string loginTime = Helper.UserInformation.GetLoginTime(doc);
            // An empty login time leaves the previous value; a string Convert.ToDateTime cannot
            // parse with the current culture throws FormatException, and the fields after it are
            // then not updated.
            if (loginTime.Length > 0)
                _dataset.UserInformation.LoginTime.Value = Convert.ToDateTime(loginTime);

            //  login location
            _dataset.UserInformation.LoginLocation.Value = Helper.UserInformation.GetLoginLocation(doc);

            //  project name
            _dataset.UserInformation.ProjectName.Value = Helper.UserInformation.GetProjectName(doc);

            //  SessionDescription
            _dataset.UserInformation.SessionDescription.Value = Helper.UserInformation.GetSessionDescription(doc);

            //  user name
            _dataset.UserInformation.UserName.Value = Helper.UserInformation.GetUserName(doc);

            //  userLevel
            string userLevel = Helper.UserInformation.GetUserLevel(doc);
            // Matching is case-sensitive: observer, operator, null and any unknown level give
            // standard capabilities, while maintenance and planningEngineer give advanced.
            switch (userLevel)
            {
                case "observer":
                case "operator":
                default:
                    _dataset.UserInformation.UserCapabilities.Value = EUserCapabilities.eStandardUser;
                    break;
                case "maintenance":
                case "planningEngineer":
                    _dataset.UserInformation.UserCapabilities.Value = EUserCapabilities.eAdvancedUser;
                    break;
            }

            //  oemService
            if (Helper.UserInformation.GetOemService(doc) == "1")
                _dataset.UserInformation.UserCapabilities.Value = EUserCapabilities.eAdvancedUser;

            //  administrator
            if (Helper.UserInformation.GetAdministrator(doc) == "1")
                _dataset.UserInformation.UserCapabilities.Value = EUserCapabilities.eAdvancedUser;

            // Reached only when every preceding step succeeded, so the flag marks a fully applied
            // user information document.
            _dataset.UserInformation.UserInfoValid.Value = true;
        }
    }
}
