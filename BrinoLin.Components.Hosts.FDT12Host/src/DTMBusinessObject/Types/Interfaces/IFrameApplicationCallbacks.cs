using BrinoLin.Components.Hosts.FDT12Host.ExecutionEngineComponents.Types;
using BrinoLin.Services.Extension.Fdt.Topology;


namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Types.Interfaces
{
    /// <summary>
    /// Defines all callbacks
    /// </summary>
    internal interface IFrameApplicationCallbacks
    {
        #region Methods

        /// <summary>
        /// Should call child's DoSave function
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">Reference to the calling DTM</param>
        void SaveRequestRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// Should NOT call children's DoLockDataSet function
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">Reference to the calling DTM</param>
        void LockDataSetRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// Should NOT call children's DoUnlockDataSet function
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">Reference to the calling DTM</param>
        void UnlockDataSetRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// Returns the directory containing the XML files for the XML schema validation from the file system of the computer where the Frame Application sits on. 
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        void GetXmlSchemaPathRequest(NestedHandleObject nestedHandleObject, int callIdentifier);


        /// <summary>
        /// The DTM may trigger the Frame Application to show a user dialog 
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">Reference to the calling DTM</param>
        /// <param name="userMessage">a XML-document containing the user message according to the userMessage.xsd schema</param>
        void UserDialogRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string userMessage);


        /// <summary>
        /// Deletes a device DTM via its parent channel
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">DTM reference indicating as the acting parent</param>
        /// <param name="dtmChannel">Channel identifier to delete child</param>
        void DeleteChildRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, DtmChannel dtmChannel);


        /// <summary>
        /// Method is called when a childDTM should be created on a specific channel
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmType">System tag of the requested child</param>
        /// <param name="dtmChannel">Parent channel to create child DTM</param>
        void CreateChildRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmType dtmType, DtmChannel dtmChannel);


        /// <summary>
        /// Is called when the reference object was changed
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the requested parent</param>
        void GetParentNodesRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// This method is called by a DTM when a new path must be opened for the runtime context
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">DTM reference used to identify the corresponding path</param>
        void GetDtmForSystemTagRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// Is called when the reference object was changed
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">Reference object containing reference to parent DTM</param>
        /// <param name="dtmChannel">Reference object containing reference to parent channel</param>
        void GetChildNodesRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, DtmChannel dtmChannel);


        /// <summary>
        /// Method shall be called when initializing the application
        /// In a first step, initializeApplication needs no DTM.
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        void GetDtmInfoListRequest(NestedHandleObject nestedHandleObject, int callIdentifier);


        /// <summary>
        /// This method is called by a DTM when the existing runtime context should be released
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmInstance">DTM instance of the requesting DTM</param>
        void ReleaseDtmForSystemTagRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmInstance dtmInstance);


        /// <summary>
        /// Method is called when the FDT Application is closed
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">Unique call identifier to group respone calls</param>
        /// <param name="control">Control object that was open during remote function call</param>
        void OnApplicationClosedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, object control);


        /// <summary>
        /// Method is called when a DTM indicates a parameter change
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="parameter">a XML-document containing the changed information according to the changedParameter.xsd schema</param>
        void OnParameterChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string parameter);


        /// <summary>
        /// Method is called when a DTM indicates a parameter change synchronously
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="parameter">a XML-document containing the changed information according to the changedParameter.xsd schema</param>
        void OnParameterChangedRequestSynchronous(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string parameter);


        /// <summary>
        ///  Method is called by the DTM with the information about the successful completion of a scan function
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">Unique call identifier maintained by DTM</param>
        /// <param name="response">XML document containing the scan response (byte array)</param>
        void OnScanResponseRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, string response);


        /// <summary>
        /// Method is called to indicate a device online/offline state change
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="onlineState">TRUE = device is in an online state, FALSE = device is in an offline state</param>
        void OnOnlineStateChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, bool onlineState);


        /// <summary>
        /// Method is called when a channel reports a function change
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Channel reference</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="dtmChannel">CollectionIdentifier reference to begin at</param>
        void OnChannelFunctionChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, DtmChannel dtmChannel);


        /// <summary>
        /// Method is called when a DTM reports a function change
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        void OnFunctionChangedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// Method is called when a DTM implements behavior to show a print preview and print context
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="functionCall">XML document that specifies the print request to be fired</param>
        void OnPrintRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string functionCall);


        /// <summary>
        /// Method is called to show or hide a progress information indicator
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="title">a string value with title information</param>
        /// <param name="percent">The current percentage condition</param>
        /// <param name="show">TRUE = show the progress information indicator, FALSE = hide the progress information indicator</param>
        void OnProgressRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string title, short percent, bool show);


        /// <summary>
        /// Method is called to display an error message to the user
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="errorMessage">An XML document containing the error information according to the errormessage.xsd schema</param>
        void OnErrorMessageRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string errorMessage);


        /// <summary>
        /// Method is called when either a scan response is outdated (e.g. errorneous) or when a DTM executed an online function with success
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">Invoke ID</param>
        /// <param name="success">Indicates, whether the function execution was successfull or not</param>
        void OnInvokedFunctionFinishedRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, bool success);


        /// <summary>
        /// This method allows a child DTM to request to be proceeded with closing
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        void OnPreparedToReleaseRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// Method is called when a DTM has finished an upload operation
        /// </summary>
        /// <param name="sender">Interface pointer that sent this request</param>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">Invoke ID</param>
        /// <param name="success">TRUE = Operation was done successfully, FALSE = Operation was executedd incorrectly</param>
        void OnUploadFinishedRequest(ISignalConnector sender, NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, bool success);


        /// <summary>
        /// Method is called when a parent DTM allows to be released without affecting the communication chain
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        void OnPreparedToReleaseCommunicationRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference);


        /// <summary>
        /// Method is called when a DTM has finished a download operation
        /// </summary>
        /// <param name="sender">Interface pointer that sent this request</param>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">Invoke ID</param>
        /// <param name="success">TRUE = operation was done successfully, FALSE = operation was executed incorrectly</param>
        void OnDownloadFinishedRequest(ISignalConnector sender, NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId, bool success);


        /// <summary>
        /// Is called when a scan response is received from the DTM
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">Is used to identify the transaction involved in the response (originally provided in the scan request)</param>
        /// <param name="scanResult">POJO class instance containing scan information and list of Intermediate Objects (IO) discovered</param>
        void OnScanResponse121Request(int callIdentifier, string invokeId, string scanResult);


        /// <summary>
        /// The DTM calls this method to specify HOST's GUI location where the DTM provided GUI shall be integrated
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="dtmReference">System tag of the calling DTM</param>
        /// <param name="functionCall">XML document that specifies the open request to be fired</param>
        void OpenActiveXControlRequest(NestedHandleObject nestedHandleObject, int callIdentifier, DtmReference dtmReference, string functionCall);


        /// <summary>
        /// Indicates to close the Active X control activation
        /// </summary>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="invokeId">Invoke ID</param>
        void CloseActiveXControlRequest(NestedHandleObject nestedHandleObject, int callIdentifier, string invokeId);


        /// <summary>
        /// Is called when the device item list has changed
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="nestedHandleObject">Nested handle</param>
        void OnDeviceItemListChanged(int callIdentifier, NestedHandleObject nestedHandleObject);


        /// <summary>
        /// Is called when the item list was read (inclusive subtree)
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="invokeId">Invoke ID</param>
        /// <param name="xmlDocument">The device item list</param>
        void OnItemListResponse(int callIdentifier, NestedHandleObject nestedHandleObject, string invokeId, string xmlDocument);


        /// <summary>
        /// Is called by the the device db manager read function call
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="invokeId">Invoke ID</param>
        /// <param name="xmlDocument">Device data</param>
        void OnReadResponse(int callIdentifier, NestedHandleObject nestedHandleObject, string invokeId, string xmlDocument);


        /// <summary>
        /// Is called by the the device db manager write function call
        /// </summary>
        /// <param name="callIdentifier">Unique call identifier</param>
        /// <param name="nestedHandleObject">Nested handle</param>
        /// <param name="invokeId">Invoke ID</param>
        /// <param name="xmlDocument">XML document if error occurred</param>
        void OnWriteResponse(int callIdentifier, NestedHandleObject nestedHandleObject, string invokeId, string xmlDocument);
        #endregion
    }
}
