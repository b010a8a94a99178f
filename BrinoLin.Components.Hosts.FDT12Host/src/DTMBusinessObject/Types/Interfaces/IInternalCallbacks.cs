// cs
using System;
using BrinoLin.BasicDataTypes;
using BrinoLin.Services.Application.UserInteraction.MessagingService;
using BrinoLin.Services.Application.UserInteraction.ProgressInformationService;

namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces
{
    /// <summary>
    /// Defines internal callbacks
    /// </summary>
    internal interface IInternalCallbacks
    {
        #region Methods

        /// <summary>
        /// Returns all available channel identifiers
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Reference to the calling DTM</param>
        void GetChannelIdentifiersRequest(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// Returns the C# type of the DTM
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Reference to the calling DTM</param>
        void GetDtmTypeRequest(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// Method is called when a channels should be received
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Reference to the calling DTM</param>
        void GetChannelsRequest(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// Method is called to specify if a DTM shall enter or exit the specific operation phase
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Reference to the calling DTM</param>
        /// <param name="operationPhase">specifies, whether to enter or exit the online operation phase</param>
        void SetOperationPhaseRequest(int callIdentifier, ISignalConnector callerSignalConnector, string operationPhase);


        /// <summary>
        /// The DTM shall be locked for read and write/write only access
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Reference to the calling DTM</param>
        void LockDatasetRequest(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// The DTM shall be unlocked for read and write access
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Reference to the calling DTM</param>
        void UnlockDatasetRequest(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// This method is called when the DTM runs the first time in a data modification phase (asynchronous)
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void DirtyNotificationRequest(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// Method displays an error message
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        /// <param name="messageTitle">Title of the error message</param>
        /// <param name="messageText">Text of the error message</param>
        void ShowErrorMessageRequest(int callIdentifier, ISignalConnector callerSignalConnector, LocalizedStringValue messageTitle, LocalizedStringValue messageText);


        /// <summary>
        /// Method display an input dialog message to the user
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        /// <param name="messageTitle">The title of the input dialog message</param>
        /// <param name="messageText">The message of the input dialog</param>
        /// <param name="icon">Type of icon of the input dialog</param>
        /// <param name="buttons">Types of buttons of the input dialog</param>
        /// <param name="defaultButton">Default button</param>
        void ShowInputDialogRequest(int callIdentifier, ISignalConnector callerSignalConnector, LocalizedStringValue messageTitle, LocalizedStringValue messageText, InputDialogIcon icon, InputDialogButtons buttons, InputDialogButton defaultButton);


        /// <summary>
        /// Is called to show the progress indication
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        /// <param name="title">The title of the progress indicator</param>
        /// <param name="visible">Indicates, whether the progress indiciator should be shown or hidden</param>
        void CreateProgressRequest(int callIdentifier, ISignalConnector callerSignalConnector, LocalizedStringValue title, bool visible);


        /// <summary>
        /// Is called to update the progress indication
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        /// <param name="handle">The progress information handle</param>
        /// <param name="percent">The current percentage</param>
        void UpdateProgressRequest(int callIdentifier, ISignalConnector callerSignalConnector, ProgressInformationHandle handle, UInt32 percent);


        /// <summary>
        /// Is called to close the progress indication
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        /// <param name="handle">The progress information handle</param>
        void CloseProgressRequest(int callIdentifier, ISignalConnector callerSignalConnector, ProgressInformationHandle handle);


        /// <summary>
        /// Is called to read method documentation from the servers documentation XML-file
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        /// <param name="functionCallFdtDocument">FDT function call XML document</param>
        void GetDocumentationRequest(int callIdentifier, ISignalConnector callerSignalConnector, string functionCallFdtDocument);


        /// <summary>
        /// Is used to initialize the DTM application data
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void InitializeApplication(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// Is used to initialize persistency data
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void InitializeApplicationFromPersistency(int callIdentifier, ISignalConnector callerSignalConnector, byte[] persistence, bool isCoDIAFormat);


        /// <summary>
        /// Is used to terminate the DTMs application data
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void TerminateApplication(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// The DTM is no longer in use and shall release allocated resources
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void DtmIsZombie(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// CommuncationManagerStateMachine callback.
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void CommManagerOnline(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// CommuncationManagerStateMachine callback.
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void CommManagerOffline(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// OnlineSemanticsManagerStateMachine callback. 
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void OnlineStatemachineOnline(int callIdentifier, ISignalConnector callerSignalConnector);


        /// <summary>
        /// OnlineSemanticsManagerStateMachine callback.
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="callerSignalConnector">Calling signal connector</param>
        void OnlineStatemachineOffline(int callIdentifier, ISignalConnector callerSignalConnector);
        #endregion
    }
}
