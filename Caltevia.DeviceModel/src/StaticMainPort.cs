using BrinoLin.BasicDataTypes;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder;
using BrinoLin.Frameworks.DeviceApplicationModules.DeviceApplicationModuleBuilder.Attributes;
using System;
using BrinoLin.Infrastructure.AsynchronousExecution;
using BrinoLin.Infrastructure.AsynchronousExecution.Implementation;
using DeviceModelCommunicationManager = PrireLin.Frameworks.BaseModules.DeviceModelCommunicationManager;
using BrinoLin.Infrastructure.Exceptions;
using BrinoLin.Services.Application.Communication.CommunicationManagementService;
using BrinoLin.Services.Application.UserInteraction.FunctionExecutionService;
using Microsoft.Win32;
using PrireLin.DataTypes;
using PrireLin.Frameworks.BaseModules;
using PrireLin.Frameworks.BaseModules.ProtocolSpecific;
using PrireLin.Frameworks.DataObjects.Communication;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Services.Application.Communication.DeviceModelCommunicationService;

namespace Caltevia.DeviceModel
{
    /// <summary>
    /// Generated sample implementation of device model module 
    /// </summary>
    /// <remarks>
    /// Do not remove any comments in this file.  DAC uses these comments to synchronize user code and the
    /// automatically generated code.
    /// If synchronization is disabled (menu 'Options' - command 'User Code Synchronization...') all changes
    /// in the auto generated code regions will be lost during next synchronization.
    /// Brackets {} with numbers in the comments (<<0001>>) are just to structure the file. Don't change anything in these areas.
    /// </remarks>
    [RequiredServiceAttribute("Licensing", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
    [RequiredServiceAttribute("FunctionManager", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
    [RequiredServiceAttribute("Licensing", typeof(PrireLin.Services.Application.Licensing.LicensingService.ILicensingServer))]
    [DynamicRequiredServiceAttribute("Communication", typeof(IDeviceModelCommunicationServer))]
    [RequiredServiceAttribute("HostData", typeof(BrinoLin.Services.Application.DataAccess.BaseSubscriptionService.IBaseSubscriptionServer))]
    [RequiredServiceAttribute("Messaging", typeof(BrinoLin.Services.Application.UserInteraction.MessagingService.IMessagingServer))]
    [RequiredServiceAttribute("FunctionManager", typeof(BrinoLin.Services.Application.UserInteraction.FunctionExecutionService.IFunctionExecutionServer))]
    [DynamicRequiredServiceAttribute("Communication", typeof(PrireLin.Services.Application.Communication.DeviceModelCommunicationService.IDeviceParameterMonitoringServer))]
    [DynamicRequiredServiceAttribute("ParametersAdapter", typeof(PrireLin.Services.Application.StartStopServerService.IStartStopServerServer))]
    public class StaticMainPort : ObtanorDeviceModelStaticMainPortBase
    {
        /// <summary>
        /// Last device identification error, to be able to filter it - should show message only once upon offline project opening
        /// </summary>
        private ELastDeviceIdentError _lastDeviceIdentError; //<<0001>>

        /// <summary>
        /// Constructor 
        /// </summary>
        public StaticMainPort() //<<0002>>
            : base(typeof(Structure.SystemOnlineDeviceModel)) //<<0003>>
        {
        }

        /// <summary>
        /// Dataset instance of StaticMainPort, which holds the tree structure of the dataset, which holds all dataObjects 
        /// to access by firmware and plug-in modules created by CoDIA Device-Application Builder.
        /// </summary>
        public Structure.SystemOfflineDeviceModel Dataset //<<0007>>
        {
            // Null when the base dataset is not of this generated offline type; callers
            // dereference it without checks.
            get { return base.Dataset as Structure.SystemOfflineDeviceModel; }
        }

        /// <summary>
        /// OnlineDataset instance of StaticMainPort, which holds the tree structure of the online dataset
        /// to access by firmware and plug-in modules created by CoDIA Device-Application Builder.
        /// OnlineDataset will be created in case of communication activated and allocated always by the device communicator.
        /// </summary>
        public Structure.SystemOnlineDeviceModel OnlineDeviceModel //<<0007>>
        {
            // Exists only while communication is active, so only online sequences should use it.
            get { return base.OnlineDeviceModel as Structure.SystemOnlineDeviceModel; }
        }

        #region Initialization and termination
        /// <summary>
        /// Implements the initialization of the device model. 
        /// </summary>
        protected override void Initialize()
        {
        }

        #region Service_InitializeServicesRequest
        /// <summary>
        /// Implementation of SEQUENCE SERVICE which was called to initialize the required services.
        /// Implements the initializeServicesRequest of the required services.
        /// </summary>
        /// <param name="requiredServices">Required services including these required services from DAC and some dynamic required services.
        /// dynamic required services will be requested in ActivateDoneResponse between "// START_DYNAMIC_REQUIRED_SERVICES_REQUEST" and "// END_DYNAMIC_REQUIRED_SERVICES_REQUEST"</param>
        protected override void InitializeServicesRequest(RequiredServices requiredServices)
        {
            // Reports initialization as finished at once; no required service is set up here.
            base.InitializeServicesResponse(); //<<99999>>
        }
        #endregion

        #region Service_Activate
        /// <summary>
        /// Executes sequence ActivateModule.  
        /// This sequence activates the module. After this call, the module is able to work and the services are accessible. The Activate call is only executed after the initialization of all modules is done.
        /// </summary>
        protected override void Sequence_ActivateModule(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }
        #endregion

        #region Service_Deactivate
        /// <summary>
        /// Executes sequence DeactivateModule.  
        /// This sequence deactivates the module. After this call, the module is no longer able to execute the services.
        /// </summary>
        protected override void Sequence_DeactivateModule(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }
        #endregion
        #endregion

        #region Server Responder methods

        #region Service_ActivateOnlineServices
        /// <summary>
        /// Executes sequence ActivateOnlineServices.  
        /// This sequence activates the online part of the module implementation. After this call, the online part is able to work and the online services are accessible. The Activate-Online-Services call is executed after the module has been activated.
        /// </summary>
        protected override void Sequence_ActivateOnlineServices(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }
        #endregion

        #region Service_DeactivateOnlineServices
        /// <summary>
        /// Executes sequence DeactivateOnlineServices.  
        /// This sequence deactivates the online part of the module implementation. After this call, the online part of the module is no longer able to execute the services.
        /// </summary>
        protected override void Sequence_DeactivateOnlineServices(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }
        #endregion

        #region Service_ActivateOfflineServices
        /// <summary>
        /// Executes sequence ActivateOfflineServices.  
        /// This method is called after the module has been activated. This might be used for activities that are relevant, if the module should work in offline mode.
        /// </summary>
        protected override void Sequence_ActivateOfflineServices(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }
        #endregion

        #region Service_DeactivateOfflineServices
        /// <summary>
        /// Executes sequence DeactivateOfflineServices.  
        /// This sequence deactivates the offline part of the module implementation. After this call, the offline part of the module is no longer able to execute the services.
        /// </summary>
        protected override void Sequence_DeactivateOfflineServices(SequenceContext context)
        {
            SingleStepSequence.Execute(context, c => { });
        }
        #endregion

        #region Service_DeviceIdentification
        /// <summary>
        /// Implementation of SEQUENCE SERVICE which was called to queried the device to identify.
        /// Implementation of sequence for Device identification. At the device identification starts the plugin has to identify the device the dataset belongs to.  The plugin has to identify the device with all available information, for example product number and/or tag of the device. The communication service offers following services for maintenance information: - Hardware release, - Software release, - Note.
        /// </summary>
        /// <param name="context">Sequence context</param>
        /// <param name="explicitComm">ExplicitComm object from BusCommunication which can be passed  along to the BusCommunication after this method returns.</param>
        /// <param name="numberOfOpenConnections">Position of connection, if multiple connections representing one device can be opened. -1 means 'no connection anymore'. 0 means 'first connection' ... n means 'n-th connection.</param>
        /// <param name="parameters">Additional parameters of the device identification</param>
        public override void Sequence_DeviceIdentification(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_DeviceIdentification_Proxy);
            CoRoutine.ExecuteSequence(context, new object[] { explicitComm, numberOfOpenConnections, parameters });
        }

        [SequenceImplementationFound]
        private void Sequence_DeviceIdentification_Proxy(SequenceContext context)
        {
            object[] parameters = context.SequenceParameters;
            Sequence_DeviceIdentification_Impl(context, (IExplicitDataObjectCommunicationServer)parameters[0], (int)parameters[1], (OpenRequestParameters)parameters[2]);
        }

        private void Sequence_DeviceIdentification_Impl(SequenceContext context, IExplicitDataObjectCommunicationServer explicitComm, int numberOfOpenConnections, OpenRequestParameters parameters)
        {
            CoDIAException result = null;
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 3)
                throw new ExecutionFinishedException();
            // On every resume the result pushed before the yield is restored.
            if (context.ExecutionPosition != 0)
                result = (CoDIAException)context.PopObject();
            if (context.ExecutionPosition == 1)
                goto Position1;
            if (context.ExecutionPosition == 2)
                goto Position2;
            if (context.ExecutionPosition == 3)
                goto Position3;

            // Starts as a failure and is replaced only when the device ID matches, so a failed
            // read, a timeout or a mismatch all end the sequence as failed identification.
            result = new DeviceModelCommunicationManager.DeviceIdentificationFailedException();

            // Get device ID to determine if device is supported by application
            explicitComm.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, new IDataObjectBase[]
            {
                OnlineDeviceModel.PhysicalBlock.DEVICE_ID
            });
            context.Yield();
            if (context.WaitForResponse(1))
                goto SAVE_STATE;
            context.BreakAfterYield = true;

            Position1:
            // Check if result of read device ID is successful
            if (!context.ExecutionResult.IsSuccessful())
                goto END;

            // The ID read from the device is compared with the ID fixed for this device type;
            // any other value leaves the result as failure and goes to the mismatch message. The device's record holds
            // 16 characters (DEVICE_ID's device filter), so the fixed ID is compared cut to them.
            if (OnlineDeviceModel.PhysicalBlock.DEVICE_ID.Value == OnlineDeviceModel.PhysicalBlock.DeviceId_Static.Value.Substring(0, System.Math.Min(16, OnlineDeviceModel.PhysicalBlock.DeviceId_Static.Value.Length)))
            {
                result = CoDIAException.Success;   // Everything passed 

                // Reset actual identification error
                _lastDeviceIdentError = ELastDeviceIdentError.None;

                // Operating mode and write lock are read only after the type check passed, so
                // these values are never taken from an unsupported device.
                explicitComm.Sequence_ReadMultipleDataObjectsRequest(context.NewChild(), 0, new IDataObjectBase[]
                {
                   OnlineDeviceModel.PhysicalBlock.CALTEVIA_MODE,
                   OnlineDeviceModel.PhysicalBlock.TEMP_WRITE_LOCK
                });
                context.Yield();
                if (context.WaitForResponse(2))
                    goto SAVE_STATE;
                context.BreakAfterYield = true;
                goto Position2;
            }

            /* Do not show products with false product identifier */
            // Show error message only if the last one was not showing the same error
            if (_lastDeviceIdentError != ELastDeviceIdentError.DeviceType)
            {
                MessagingServer.ShowErrorMessageRequest(context.RequestIdentifier,
                    new LocalizedStringValue("Caltevia.DeviceModel.Strings", "DeviceIdentification.Error.Messageboxtitle", "447895ec-b8df-4133-a2cc-e9cf6659429b",
                        "Error identifying device", "Title of error message box stating that device identification failed (Device ID)"),
                    new LocalizedStringValue("Caltevia.DeviceModel.Strings", "DeviceIdentification.Error.Messageboxtext", "00000000-0003-0000-0034-000000000001",
                        "The detected product is not supported by this application: {0}", "Error message of device model when product code is incorrect during device identification",
                        OnlineDeviceModel.PhysicalBlock.DEVICE_ID.Value));
                context.Yield();
                // Waits for the user to close the message box; the result stays failure.
                if (context.WaitForResponse(3))
                    goto SAVE_STATE;
                context.BreakAfterYield = true;
            }

            Position3:
            // Set after the message request whether or not it succeeded, so a failed
            // message box still suppresses repeats of the same mismatch.
            _lastDeviceIdentError = ELastDeviceIdentError.DeviceType;   // Remember actual error
            goto END;

            Position2:
            END:
            context.SetSequenceResult(result);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
            return;

            SAVE_STATE:
            context.PushObject(result);
        }
        #endregion
        #endregion

        #region CheckDeviceDataChanged

        /// <summary>
        /// Checked, whether the given dataobject should be considered, for comparison of device status.
        /// </summary>
        /// <param name="changedDataobject">Dataobject, to be considered. </param>
        /// <returns>'true' means device data object should be considered, 'false' means that it should not be considered.</returns>
        protected override bool HasOfflineDatasetChangedSinceLastUpDownload(IDataObjectBase changedDataobject)
        {
            // Compared by reference against the dataset's own address object, so only that exact
            // data object is excluded from the change check.
            if (changedDataobject == Dataset.ObtanorAddress.Address)
            {
                // Changing the bus address should not be considered as device change
                return false;
            }
            
            // Every other changed data object, including unknown ones, counts as a change of the
            // device data.
            return true;
        }

        #region Service_IsDeviceDataChanged
        /// <summary>
        /// Executes sequence IsDeviceDataChanged.  
        /// This Sequence detects the actual state of device data. If the firmware needs to re-download device data, that could be the case if the module supports modeless download of BusParameters, this method is called to detect the device status. This method is only called if no download is actually in progress and no other invocation of this method is currently executed.
        /// </summary>
        protected override void Sequence_IsDeviceDataChanged(SequenceContext context)
        {
            if (context == null)
                context = new SequenceContext();
            if (context.IsDisposed())
                throw new ObjectDisposedException("SequenceContext", "Sequence execution is already finished and SequenceContext object is disposed. Re-create the SequenceContext object or set it to null to start sequence again.");
            context.ContextInformation.SequenceFunction = new SequenceFunction(Sequence_IsDeviceDataChanged_Proxy);
            CoRoutine.ExecuteSequence(context, new object[0]);
        }

        [SequenceImplementationFound]
        private void Sequence_IsDeviceDataChanged_Proxy(SequenceContext context)
        {
            Sequence_IsDeviceDataChanged_Impl(context);
        }

        private void Sequence_IsDeviceDataChanged_Impl(SequenceContext context)
        {
            if (context.ExecutionPosition < 0)
                throw new ExecutionNotStartedException();
            context.ExecutionState = SequenceContext.SequenceExecutionState.Running;
            if (context.ExecutionPosition > 1)
                throw new ExecutionFinishedException();
            if (context.ExecutionPosition == 1)
                goto Position1;

            // Without an open connection no device values can be read, so the state falls through
            // to unchanged.
            if (Dataset.CommunicationInformation.ConnectionState.Value != EConnectionState.Connected)
                goto UNCHANGED;

            // Check device version
            base.ExplicitDataObjectCommunicationServer.Sequence_ReadDataObjectRequest(context.NewChild(), OnlineDeviceModel.PhysicalBlock.IM_REV);
            context.Yield();
            if (context.WaitForResponse(1))
                return;
            context.BreakAfterYield = true;

            Position1:
            // We only care for a reliable result when we already read the IM_REV
            if (context.ExecutionResult.IsSuccessful())
            {
                // Case 1: Device version is not known in hostdata
                if (OnlineDeviceModel.PhysicalBlock.IM_REV.Value == 0)
                    if (string.IsNullOrEmpty(Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value) ||
                        OnlineDeviceModel.PhysicalBlock.DEVICE_SER_NUM.Value != Dataset.OnlineOfflineDatasetSync.LastUpDownloadSerial.Value)
                    {
                        // Not downloaded or wrong serial number
                        context.SetSequenceResult(CoDIAException.Success, EDeviceDataState.DownloadRequired);
                        context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                        // Returns early so the revision check below cannot overwrite the
                        // different-device result.
                        return;
                    }

                // Case 2: Device version is given
                if (OnlineDeviceModel.PhysicalBlock.IM_REV.Value != Dataset.OnlineOfflineDatasetSync.LastUpDownloadStRev.Value)
                {
                    // Different Device version
                    context.SetSequenceResult(CoDIAException.Success, EDeviceDataState.UploadRequired);
                    context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
                    return;
                }
            }

            UNCHANGED:
            // Also reached when the connection is not open or when the IM_REV read fails, so in
            // those cases the device data is reported as unchanged rather than as an error.
            context.SetSequenceResult(CoDIAException.Success, EDeviceDataState.Nothing);
            context.ExecutionState = SequenceContext.SequenceExecutionState.Finished;
        }

        /// <summary>
        /// Avoid incompatible offline dataset error at communication navigation
        /// </summary>
        public override void OnPersistenceSet()
        {
            // The base call runs first so the dataset is set up before the help file name is
            // overwritten.
            base.OnPersistenceSet();

            // Patch Help file name (on uploaded offline project, Help file name can be wrongly initialized by "empty" because it's a new attribute)
            Dataset.EnvironmentInformation.HelpFileName.Value = new LocalizedStringValue("Caltevia.DeviceModel.Strings", "HELPFILE", "3dbe8cec-4619-4903-bf40-7739f47463e6",
                "tdoct5374__eng.pdf", "Filename of help file");
        }
        #endregion
        #endregion

        /// <summary>
        /// Indicates the latest error during device identification
        /// </summary>
        private enum ELastDeviceIdentError
        {
            /// <summary>
            /// No identification error, either at start or after a successful identification.
            /// </summary>
            None,
            /// <summary>
            /// Last identification found an unsupported device ID and already showed its message.
            /// </summary>
            DeviceType,
        }
    }
}
