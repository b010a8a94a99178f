namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals
{
    using System;

    /// <summary>
    /// Each nested class groups the signals of one interface, and the Type passed to each signal is
    /// that group's own class, which keeps signals with the same name apart.
    /// </summary>
    public static class FDTSignals
    {
        /// <summary>
        /// Signals here carry no argument type list, so their argument layout comes from the base
        /// class default.
        /// </summary>
        public static class IDtm
        {
            /// <summary>
            /// The GetFunctions method serves to ask the DTM for the FDT functions supported
            /// by the implementation. After creation of the DTM, the DTM‟s view-model is not
            /// yet initialized. Consequently, the Host shall call the GetFunctions method from
            /// the IDtm interface first, before calling anything else.
            /// Throws an FdtException with an ErrorCode SYSERR
            /// when Host calls Dtm.Method otherwise than 
            /// GetFunctions immediately after creation.
            /// </summary>
            /// <returns>
            /// String list containing functions
            /// </returns>
            /// <remarks>
            /// This function call will be used solely by the Host and should not be made
            /// visible to the user.
            /// </remarks>
            public static readonly AsyncHostSignal GetFunctions = new HostFdtSignal("GetFunctions", typeof(IDtm));
            /// <summary>
            /// Specifies the language context to use for subsequent function calls to the DTM.
            /// This method shall take place before any Set-, Get- or other DTM-calls that cause
            /// language-dependent output. This is due to the fact that each DTM shall remember the
            /// language context for each function call it makes back into the Host.
            /// Throws an FdtException with an ErrorCode INVLAUD_LANGUAGE
            /// when Language Id is not found.
            /// Throws an FdtException with an ErrorCode SYSERR
            /// when Host calls Dtm.Method otherwise than 
            /// GetFunctions or SetLanguage immediately after creation.
            /// </summary>
            /// <returns></returns>
            /// <param name="szLanguageID"> Unique Language Identifier according to ISO 639 <p class="MsoBodyText">The Ids are to be defined by the Application Developers of defined by the Application Developers
            /// of the Host or DTM.
            /// The value for szLanguageID consists of at least 2 and not more than 8 ISO Latin-1 (ISO 8859-1)
            /// characters. The language id is defined according to RFC-1766 and is to be used in relation with
            /// ISO3166(country codes) and ISO639(language codes)
            /// Strongly reccommended:
            /// ISO639 langauge ids by ICANN [http://www.iana.org/assignments/language-codes]
            /// Examples szLanguageIds: UK=”en-UK”, US=”en-us” and D=”de-DE”.</p></param><remarks>
            /// This function call is strongly recommended to be invoked only by the Host, as it could potentially
            /// create ambiguity within the DTM. But it could be made visible to the FDT user, providing that the
            /// Host is able to synchronize language switching.
            /// </remarks>
            public static readonly AsyncHostSignal SetLanguage = new HostFdtSignal("SetLanguage", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT Config([dispid(1), helpstring("Config dialog.")] OLE_HANDLE hParent)</DD>
            /// </DL>
            /// <p>Please be aware of the synchronous context of method call semantics.</p>
            /// Here, the Host will request a user interface from the DTM and embed it in its
            /// own user interface. This method call does not return until the process is complete.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when the DTM is already in the Config state.
            /// </summary>
            /// <param name="hParent"> Specifies the Window Handle of the parent in which
            /// the Config dialog is to be embedded.</param>
            /// <remarks>
            /// In this function call, an NativeWindow is expected to be returned from the DTM.
            /// </remarks>
            public static readonly AsyncHostSignal Config = new HostFdtSignal("Config", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT ReleaseCommunication()</DD>
            /// </DL>
            /// End communication with field devices via Communication Server from the Dtm. The DTM is not required to
            /// perform a download of altered device parameters at this point. The communication channel is
            /// closed until the user starts new communication, e.g. by scanning. The WinProc handle, if any, must
            /// not be destroyed by the DTM. i.e., if a SetCommunication call with a non-NULL value for<i>hWndMessageWindow</i>
            /// was previously invoked, then the same non-NULL value should be returned by
            /// ReleaseCommunication.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.ReleaseCommunication is called 
            /// without a previous Dtm.SetCommunication.
            /// 
            /// </summary>
            /// <param name="hWndMesageWindow">The window handle of the message window, if any.</param>
            public static readonly AsyncHostSignal ReleaseCommunication = new HostFdtSignal("ReleaseCommunication", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT PrepareToDelete()</DD>
            /// </DL>
            /// With this call the host asks the DTM whether it can be deleted. The DTM may then perform any clean-up
            /// tasks to remove extra DTMs that it created or communication resources allocated to it etc. At this
            /// point the DTM shall perform a download if it has uploaded or created new device parameters. If this
            /// is not the mindset of the user, the method shall return a negative value. If the DTM is satisfied that
            /// the related task has completed then it should return successfully. This method does not destroy the
            /// DTM because it may want to decline the request based on conditions in it.
            /// The DTM may indicate during PrepareToDelete that it cannot be deleted, but this indication does not
            /// prevent subsequent ending of the Host.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.PrepareToDelete is called 
            /// without a previous Dtm.InitNew.
            /// 
            /// </summary>
            /// <returns>
            /// VARIANT_BOOL indicating whether the object can be deleted.
            /// 
            /// See <see cref="FDT12Automation.HRESULTCodes.S_OK"/> or <see cref="FDT12Automation.HRESULTCodes.S_FALSE"/>
            /// </returns>
            public static readonly AsyncHostSignal PrepareToDelete = new HostFdtSignal("PrepareToDelete", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT InitNew(VARIANT ApplicationInfo)</DD>
            /// </DL>
            /// This call is invoked to initialize the DTM with Host information e.g. Host
            /// name and version. The DTM is not ready for execution until this call is invoked.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.InitNew is called a second time 
            /// after a previous Dtm.InitNew.
            /// 
            /// </summary>
            /// <param name="ApplicationInfo">A variant of type VT_STREAM which references an object. The
            /// referenced object provides functionalities in relation to startup, save and storing of instance related
            /// data (IPersistXXX and IErrorLog related FDT interfaces). The same object must be returned, if the
            /// Dtm asks for the associated object via Environment-method, see chapter 3.15.5.17,
            /// <i>Environment</i>. (Installation information, host information (monikers for Hosts connected to both,
            /// server and client), persistency information (file names, paths e.g.), language information
            /// are encapsulated in a standard COM interface, namely IPersistXXX).
            /// </param>
            public static readonly AsyncHostSignal InitNew = new HostFdtSignal("InitNew", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT PrepareToRelease()</DD>
            /// </DL>
            /// The PrepareToRelease method may be called by the Host when bulk data has been in use
            /// and the DTM needs to release them. Releasing bulk data means releasing file handles
            /// and loosing the ability to provide database transaction security. Consequently the
            /// Host will call this method prior to attempting database transactions (Host-commands
            /// <b>Save</b> or <b>SaveAs</b>) or file access operations (commands <b>New, Open</b>
            /// of Host).
            /// Multiple calls of this method shall have no detectable effect. This method is not
            /// required for DTMs that do not depend on resources for bulk data processing.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.PrepareToRelease is called 
            /// without a previous Dtm.InitNew.
            /// Throws an FdtException with an ErrorCode COMM_ACTIVE
            /// when Dtm.PrepareToRelease is called as long as an active 
            /// Communication channel exist.
            /// 
            /// </summary>
            public static readonly AsyncHostSignal PrepareToRelease = new HostFdtSignal("PrepareToRelease", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT Environment(OLE_HANDLE hParent)</DD>
            /// </DL>
            /// Access to function calls IDtm and IDtmEvents on individual instances. Events will
            /// also be handled and communicated by the Host via the Dtm1 instance. (The Host-EDD-Browser
            /// will host the top DTM). The client-host as well as the server-host shall provide a
            /// graphical element (<b>NativeWindow</b> object according to [FDT]). This graphical element shall
            /// be used by the Dtm and by its child Dtms (see below) to decouple its own message
            /// handling from the Host.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.Environment is called  without a previous Dtm.InitNew, 
            /// or before or after Dtm.OnActiveTransaction.
            /// 
            /// </summary>
            /// <param name="hParent">Specifies the Parent hWnd of the Host</param>
            public static readonly AsyncHostSignal Environment = new HostFdtSignal("Environment", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT PrepareToReleaseCommunication()</DD>
            /// </DL>
            /// Request the Dtm to release its receipts concerning the communication with device –
            /// this is a preparation step only. E.g. receipts like sockets, file handles, COM objects
            /// and the like shall be released in this call.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.PrepareToReleaseCommunication is 
            /// called without a previous DTM.SetCommunication.
            /// Throws an FdtException with an ErrorCode COMMAND_REJECTED
            /// when Dtm.PrepareToReleaseCommunication is 
            /// called while a transaction was active on the channel.
            /// 
            /// </summary>
            /// <returns>
            /// VARIANT_BOOL indicating whether the Dtm has released its relevant communication receipts.
            /// 
            /// See <see cref="FDT12Automation.HRESULTCodes.S_OK"/> or <see cref="FDT12Automation.HRESULTCodes.S_FALSE"/>
            /// </returns>
            public static readonly AsyncHostSignal PrepareToReleaseCommunication = new HostFdtSignal("PrepareToReleaseCommunication", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT PrivateDialogEnabled([out, retval] VARIANT_BOOL* p)</DD>
            /// </DL>
            /// Indicates that the user dialog (IDtm.ConfigDtm – method) is already open.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.PrivateDialogEnabled is called 
            /// When the Dtm is not in READY state or the Presentation Object is not loaded.
            /// 
            /// </summary>
            /// <returns>
            /// VARIANT_BOOL indicating whether the user dialog (IDtm.ConfigDtm – method) is already open.
            /// (Returning VARIANT_TRUE indicates that the parameterization dialog is already open).
            /// 
            /// See <see cref="FDT12Automation.HRESULTCodes.S_OK"/> or <see cref="FDT12Automation.HRESULTCodes.S_FALSE"/>
            /// </returns>
            public static readonly AsyncHostSignal PrivateDialogEnabled = new HostFdtSignal("PrivateDialogEnabled", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT SetCommunication(OLE_HANDLE hWndMessageWindow, VARIANT vComObject)</DD>
            /// </DL>
            /// Starts the communication with the field devices via Communication Server. The call is a preparing step only.
            /// Communication shall be established, when the first command of the IFdt interfaces is invoked.
            /// Communication channel may be opened until the user releases communication by ReleaseCommunication call.
            /// Device parameters need validation at this point if associated with communication devices. Communication is
            /// device specific. The Protocol to be used on the Channel, by which the typed communication
            /// device is connected to the Host, is defined by the previously executed sub topology related function call of
            /// the DTM (IFdtChannelSubTopology.OnAddChild – method call).
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.SetCommunication is called 
            /// without a previous Dtm.Environment or
            /// a previous Dtm.ReleaseCommunication and 
            /// the channel is not prepared to release.
            /// 
            /// </summary>
            /// <param name="hWndMessageWindow">Specifies the window handle of the message window, if the registerd a message window</param>
            public static readonly AsyncHostSignal SetCommunication = new HostFdtSignal("SetCommunication", typeof(IDtm));

            /// <summary>
            /// <DL>
            /// <DT>Prototype:</DT>
            /// <DD>HRESULT InvokeFunctionRequest([in] BSTR bstrFunction, [out,retval] OLE_HANDLE* functionID)</DD>
            /// </DL>
            /// User Interface of InvokeFunction as EDD-Browser provides Parameterization,
            /// Test & Diagnostic functions. The following functions have to be implemented:
            /// 1. Parameterization: Host asks DTM for upload call. DTM reads Device parameters.
            /// <i>Parameterization</i> dialog opens (if any provided). Host asks for Download call after
            /// parameterization has finished. DTM downloads Device parameters.
            /// 2. Scan function: Starts Scan call (no user interface). Afterwards Host queries DTM for
            /// GetChildNodes call.
            /// 3. Device specific functions: Device Test, Device Reset etc.: Host asks for function i.e. a
            /// test function. Dtm provide for a previously asked test function presentation object.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.InvokeFunctionRequest is called 
            /// without a previous Dtm.Handshake, or 
            /// when the Dtm is not in READY state or 
            /// before the time that a corrensponding message was received.
            /// Throws an FdtException with an ErrorCode NOT_SUPPORTED
            /// when Dtm.InvokeFunctionRequest was
            /// called with a bstrFunction argument which is not contained
            /// in bstrFunctions of IDtm.GetFunctions.
            /// Throws an FdtException with an ErrorCode COMM_NOT_AVAILABLE
            /// when Dtm.InvokeFunctionRequest is called as long as no SetCommunication method was called.
            /// 
            /// </summary>
            /// <param name="functionID">An identifier unique to this function request
            /// When receiving *pFunctionId = 0, the Host has to 
            /// return a proper identifier. The reference of the returned pFunctionId can be 
            /// forwarded to IFdtEvents.OnUserDialogChanged</param>
            /// <param name="bstrFunction">Defines the function to be called. A Host must internally verify the support of
            /// FDT element FUNCTION by the DTM and the correct syntax of bstrFunction string prior to
            /// invoking the call</param>
            public static readonly AsyncHostSignal InvokeFunctionRequest = new HostFdtSignal("InvokeFunctionRequest", typeof(IDtm));
        }

        /// <summary>
        /// Container signals are raised by a DTM towards the host, each keyed by the caller's
        /// unique identifier string.
        /// </summary>
        public static class IFdtContainer
        {
            ///<summary>
            ///Returns if onoe or more saving requests are alraedy in queue by different connected DTMs.
            /// </summary>
            public static readonly AsyncHostSignal SaveRequest = new HostFdtSignal("SaveRequest", typeof(IFdtContainer), new Type[] { typeof(string) });

            ///<summary>
            /// Locks the complete complete data set for the DTM if the lock was successful. If the methods call is without
            /// error code the complete data may be read and written to. All transactions are synchronized and serialized.
            /// Throws an FdtException with an ErrorCode UNKNOWN_UNIQUEID
            /// when Host.LockDataset is called and the bstrUniqueIdentifier is <b> NOT</b> an item of <i> IFdtTopology.
            /// GetDtmInfoList.
            /// DtmInfos.UniqueIdentifier</i>.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when the application wants  to Host.LockDataset is called by the DTM while A LockDataSet-transaction 
            /// is still active.
            ///</summary>
            public static readonly AsyncHostSignal LockDataSet = new HostFdtSignal("LockDataSet", typeof(IFdtContainer), new Type[] { typeof(string) }); // bstrDataSetUniqueIdentifier

            ///<summary>
            /// Unlocks the complete complete data set. After this call the methods ISendData::Receive_Params and
            /// IGetData::Send_Param will return
            /// Throws an FdtException with an ErrorCode UNKNOWN_UNIQUEID
            /// when Host.UnlockDataset is called and the bstrUniqueIdentifier is <b> NOT</b> an item of <i> IFdtTopology.
            /// GetDtmInfoList.
            /// DtmInfos.UniqueIdentifier</i>.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Host.UnlockDataset is called when 
            /// Host.LockDataset call has not occurred before.
            ///</summary>
            public static readonly AsyncHostSignal UnlockDataSet = new HostFdtSignal("UnlockDataSet", typeof(IFdtContainer), new Type[] { typeof(string) }); // bstrDataSetUniqueIdentifier

            public static readonly AsyncHostSignal GetXmlSchemaPath = new HostFdtSignal("GetXmlSchemaPath", typeof(IFdtContainer));
        }

        /// <summary>
        /// Event signals carry the sender's unique identifier first in every argument list shown,
        /// so handlers can find the source DTM.
        /// </summary>
        public static class IDtmEvents
        {
            /// <summary>
            /// Notification to notify that the DTM shall be closed by the host.
            /// Please, see also <c>FDTProperty.UserInterfaceQuery</c> and <c>FDTProperty.UserInterfaceProhibited</c>
            /// </summary>
            public static readonly AsyncHostSignal OnApplicationClosed = new HostFdtSignal("OnApplicationClosed", typeof(IDtmEvents),
                new Type[] { typeof(string) });

            /// <summary>
            /// This direct callback method from DTM to the Frame Application must advise the client various things.
            /// This method is designed for status messages (not error messages) from the DTM to the Host.
            /// Parameter hDtm and bstrSenderUniqueIdentifier: Because DTM1 may pass this callback method to the DTMn it
            /// must be able to define the callback invoking partner on sub DTMs with an Ole_Handle in argument hDtm.
            /// When DTM1 creates DTMn (via DTMn.IDtmTopology::CreateChildDtm) this hDtm is identical to the hDtm DTM1
            /// receives from Host. It passes this hDtm to DTMn with the Object origins hDtm to define the callback
            /// invoking client.
            /// On the reception of the callback DTM1 knows that the DTMn sent the event and passes the event to the Host.
            /// Host may pass the hDtm and the bstrUniqueIdentifier (from the Callback sender DTM) to the transaction
            /// IFdt::GetDataByDtm to define the clients peer as well.
            /// </summary>
            /// <param name="bstrParamID"> BSTR variable containing the Param-ID for which the value has been changed.</param>
            /// <param name="bstrUniqueIdentifier">Refers to the sender of the event.</param>
            public static readonly AsyncHostSignal OnParameterChanged = new HostFdtSignal("OnParameterChanged", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(string) }); // bstrUniqueIdentifier, bstrParamID
            /// <summary>
            /// Shares its name with IDtmScanEvents.OnScanResponse; the interface type keeps the two
            /// signals distinct.
            /// </summary>
            public static readonly AsyncHostSignal OnScanResponse = new HostFdtSignal("OnScanResponse", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(string) }); // bstrUniqueIdentifier, bstrScanResultMessage
            /// <summary>
            /// The bool carries the new online state.
            /// </summary>
            public static readonly AsyncHostSignal OnOnlineStateChanged = new HostFdtSignal("OnOnlineStateChanged", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(bool) }); // bstrUniqueIdentifier, OnlineState
            public static readonly AsyncHostSignal OnChannelFunctionChanged = new HostFdtSignal("OnChannelFunctionChanged", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(string) }); // bstrUniqueIdentifier, bstrFunction
            public static readonly AsyncHostSignal OnFunctionChanged = new HostFdtSignal("OnFunctionChanged", typeof(IDtmEvents),
                new Type[] { typeof(string) }); // bstrUniqueIdentifier

            /// <summary>
            /// Request the Frame Application to print a user document defined by content. The content has the format
            /// according to its filename. The filename is a means to allow the Host to create a file extention and distinguish file formats.
            /// </summary>
            /// <param name="bstrContent">XHTML content to print. <paramref name="bstrContent"/> is a string buffer containing
            /// the content (XHTML) normally intended to document item descriptions. The equivalent DDL -attributes may be
            /// LABEL, HELP, DESCRIPTION. <p class="MsoBodyText"> Additonally the usage of Embedded Objects within a web-page/document according to http://
            /// www.htmlgoodies.com/primers/html/article.php/3469451 (Standard Embedding and Invoking COM Components
            /// in HTML) is encouraged.
            /// Generally you should know how to handle embedded objects: First of your project applies to version before
            /// Internet Explorer V.4. You need to make sure that any and all versions of Internet Explorer you wish to support
            /// correctly interpret the <code>&lt;Object&gt;</code> tag. Thus in the worst case you have to use
            /// the the tags: <code>&lt;Object&gt;…</code>
            /// <code>&lt;Embed src=... type= MIME-TYPE&gt;</code>
            /// <code>&lt;/Object&gt;</code>.
            /// Fortunately you can also of nest <code>&lt;Embed&gt;</code> tags, which lead to equal results from the container.
            /// This Trick is very powerful, allow you to insert some scripting engine related information into a properties
            /// CLASSID and into the value DATA. The script data as e.g. JavaScript may query the browser running this component
            /// and takes what it can and needs. It is important to understand that, just as the browser processes only
            /// Embedded objects for which it has suitable implementations installed, a COM component handles your
            /// requests for specific method calls or property settings only if it supports those methods and properties.
            /// Example for HTML/Embedded object:
            /// </p>
            /// <p class="MsoBodyText">&lt;EMBED SRC=&quot;local:/YourComponent.html&quot; TYPE=&quot;text/x-components&quot;
            /// CLASSID=&quot;CLSID:EBAF4A66-8C3B-11d0-81A4-00A0C998F414&quot; HEIGHT=&quot;400&quot; WIDTH=&quot;400&quot;</p>
            /// <p class="MsoBodyText">&lt;PARAM NAME=&quot;property1&quot; VALUE=&quot;value1&quot;/&gt;
            /// &lt;PARAM NAME=&quot;property2&quot; VALUE=&quot;value2&quot;/&gt;
            /// &lt;PARAM NAME=&quot;setProp&quot; VALUE=&quot;getProp=newValue&quot;</p>
            /// <p class="MsoBodyText">…</p>
            /// <p class="MsoBodyText">&lt;NOEMBED&gt;The browser does not support embedded objects.
            /// &lt;/NOEMBED&gt;<br />
            /// &lt;/EMBED&gt;</p>
            /// The first &lt;EMBED&gt; tag names the component to embed, hosting the component on a web page gives the browser a means to call the
            /// component and also allows for the naming of the component. This ID is needed if your component is to connect to browser events or call
            /// XML component methods. In the above example, the Object ID is placed within the embedded object tag as the ID attribute. Use the
            /// optional &lt;PARAM&gt;-tag to set properties and pass other parameters.
            /// </summary>
            /// <param name="bstrLabel">Optional label for the print-job used by the server log.</param>
            /// <param name="bstrFilename">Filename of document to be printed. </param>
            /// <param name="bstrSenderUniqueIdentifier">Unique Identifier of the calling DTM. This parameter is used
            /// in DTM to DTM communication. Pass an empty string “” when calling from an unknown client scope.
            /// </param>
            public static readonly AsyncHostSignal OnPrint = new HostFdtSignal("OnPrint", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(string) }); // bstrSenderUniqueIdentifier, bstrLabel

            /// <summary>
            /// This function may be called by a Host to ask about a progress of an action.
            /// </summary>
            /// <param name="bstrVerb">String section that will be performed
            /// <p class="MsoBodyText">Examples: </p>
            /// <p class="MsoBodyText">“loading..”, “searching for wanted parameter”, “uploading”, “downloading”, “determining”
            /// 1. Please avoid too many messages. E.g. 4 messages for about 100 parameters (25 parameters a message) or 0,25s).
            /// 2. Refrain from localization – it is done in the Application.</p></param>
            /// <param name="bstrNoun">String section that will be performed
            /// <p class="MsoBodyText">Examples: </p>
            /// <p class="MsoBodyText">“test 17/46”, “display parameter troubles”, “parameter Xyz”, “from Address”,
            /// “Number of a channel”…</p></param>
            /// <param name="bstrSenderUniqueIdentifier"></param><param name="nPercentDone"></param><param name="bShow"></param>
            public static readonly AsyncHostSignal OnProgress = new HostFdtSignal("OnProgress", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(string), typeof(short), typeof(bool) });

            /// <summary>
            /// Unlike the other events here, the first argument is a message header, not an
            /// identifier.
            /// </summary>
            public static readonly AsyncHostSignal OnErrorMessage = new HostFdtSignal("OnErrorMessage", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(string) }); // bstrMessageHeader, bstrMessage
            /// <summary>
            /// The bool reports whether the invoked function succeeded.
            /// </summary>
            public static readonly AsyncHostSignal OnInvokedFunctionFinished = new HostFdtSignal("OnInvokedFunctionFinished", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(bool) }); // bstrUniqueIdentifier, success
            public static readonly AsyncHostSignal OnPreparedToRelease = new HostFdtSignal("OnPreparedToRelease", typeof(IDtmEvents),
                new Type[] { typeof(string) }); // bstrUniqueIdentifier
            public static readonly AsyncHostSignal OnUploadFinished = new HostFdtSignal("OnUploadFinished", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(bool) }); // bstrUniqueIdentifier, success
            public static readonly AsyncHostSignal OnPreparedToReleaseCommunication = new HostFdtSignal("OnPreparedToReleaseCommunication", typeof(IDtmEvents),
                new Type[] { typeof(string) }); // bstrUniqueIdentifier
            public static readonly AsyncHostSignal OnDownloadFinished = new HostFdtSignal("OnDownloadFinished", typeof(IDtmEvents),
                new Type[] { typeof(string), typeof(bool) }); // bstrUniqueIdentifier, success

        }

        /// <summary>
        /// Same name and arguments as IDtmEvents.OnScanResponse; only the interface type tells them
        /// apart.
        /// </summary>
        public static class IDtmScanEvents
        {
            public static readonly AsyncHostSignal OnScanResponse = new HostFdtSignal("OnScanResponse", typeof(IDtmScanEvents),
                new Type[] { typeof(string), typeof(string) }); // bstrUniqueIdentifier, bstrScanResultMessage
        }

        public static class IFdtDialog
        {
            public static readonly AsyncHostSignal UserDialog = new HostFdtSignal("UserDialog", typeof(IFdtDialog),
                new Type[] { typeof(string), typeof(string) }); // bstrSenderUniqueIdentifier, bstrParameter
        }

        public static class IFdtTopology
        {
            /// <summary>
            /// The parent identifier comes before the child's unique identifier.
            /// </summary>
            public static readonly AsyncHostSignal DeleteChild = new HostFdtSignal("DeleteChild", typeof(IFdtTopology),
                                                                                       new Type[] { typeof(string), typeof(string) }); // bstrParent, bstrUniqueIdentifier
            /// <summary>
            /// The third string is the ProgID of the child to create.
            /// </summary>
            public static readonly AsyncHostSignal CreateChild = new HostFdtSignal("CreateChild", typeof(IFdtTopology),
                                                                                       new Type[] { typeof(string), typeof(string), typeof(string) }); // bstrParent, bstrUniqueIdentifier, bstrChildProgID
            public static readonly AsyncHostSignal GetParentNodes = new HostFdtSignal("GetParentNodes", typeof(IFdtTopology),
                                                                                       new Type[] { typeof(string) }); // bstrUniqueIdentifier

            /// <summary>
            /// This function may be used by a Host to ask a respectively flagged DTM1 to create a DTMn that is
            /// capable to control a device which is connected to the DTM1 Channel
            /// </summary>
            /// <param name="bstrUniqueIdentifier">Defines the DTM1 that is asked to create a DTM
            /// that is capable to control a device which is connected to the DTM1 Channel.
            /// </param>
            /// <returns>Is an interface to access the DTMn and thus the target Device which shall
            /// respond to the Channel.</returns>
            public static readonly AsyncHostSignal GetDtmForSystemTag = new HostFdtSignal("GetDtmForSystemTag", typeof(IFdtTopology),
                                                                                new Type[] { typeof(string) }); // bstrSystemTag
            /// <summary>
            /// The level limit is passed as a string, not a number.
            /// </summary>
            public static readonly AsyncHostSignal GetChildNodes = new HostFdtSignal("GetChildNodes", typeof(IFdtTopology),
                                                                                       new Type[] { typeof(string), typeof(string), typeof(string) }); // bstrParent, bstrOption, nMaxLevels
            /// <summary>
            /// Its identifiers are what LockDataSet, UnlockDataSet and the bulk data paths are
            /// checked against.
            /// </summary>
            public static readonly AsyncHostSignal GetDtmInfoList = new HostFdtSignal("GetDtmInfoList", typeof(IFdtTopology));
            /// <summary>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b>|<b> ReleaseDtmForSystemTag </b><BR /> <b>   Invocation:</b>|By Host at any time after AttachDtmForSystemTag call <BR /> <b>   Description:  </b>|This method allows the Frame Application to release already attached DTM instances <a name="_GoBack"></a>
            /// <table border = 1 cellspacing=0 width="100%" id="table6">
            ///		<tr>
            ///			<td valign="top">
            ///				<p class="MsoBodyText">
            ///					<b>Prototype: </b>
            ///				</p>
            ///			</td>
            ///			<td valign="top">
            ///				<p class="MsoBodyText">
            ///					<font face="Courier New"><cite />HRESULT ReleaseDtmForSystemTag( [in] BSTR SystemTag );</font></p>
            ///			</td>
            ///		</tr>
            /// </table>
            /// Facility
            /// to  release already attached DTM instances. DTMs are attached via AttachDtmForSystemTag call. It is recommended
            /// to release all attached DTMs after device related actions are performed
            /// </summary>
            /// <param name="bstrUniqueIdentifier"></param>
            public static readonly AsyncHostSignal ReleaseDtmForSystemTag = new HostFdtSignal("ReleaseDtmForSystemTag", typeof(IFdtTopology),
                                                                                new Type[] { typeof(string) }); // bstrSystemTag
        }

        public static class IFdtActiveX
        {
            /// <summary>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b> <BR /> <b>   Invocation:</b> <BR /> <b>   Description:  </b> </p>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b>|<b> OpenActiveXControl </b><BR /> <b>   Invocation:</b>|By Host<BR /> <b>   Description:  </b>|This method allows the Frame Application to open ActiveX Controls. ActiveX Controls usually represent Device Diagnostic data, e.g. analogue trends and log books. They may be used as independent windows or be embedded in other windows, e.g. DTM Configuration Tool input windows.
            /// <table border = 1 cellspacing=0 width="100%" id="table5">
            ///	<tr>
            ///		<td valign="top">
            ///			<p class="MsoBodyText">
            ///				<b>Prototype: </b>
            ///			</p>
            ///		</td>
            ///		<td valign="top">
            ///			<p class="MsoBodyText">
            ///				<font face="Courier New"><cite /><font size="2">HRESULT OpenActiveXControl( <BR /> &nbsp;      [in] BSTR SenderUniqueIdentifier,<BR /> &nbsp;      [in] BSTR ProgID<BR /> &nbsp;);</font></font></p>
            ///		</td>
            ///	</tr>
            /// </table>
            /// In <b>ProgID</b> the ProgID of the <nobr>ActiveX</nobr> Control to be opened has to be passed. For testing purposes it can be helpful to use an out-of-process <nobr>ActiveX</nobr> server to find hang-ups to diagnose server memory leaks and improper server behavior. If your <nobr>ActiveX</nobr> Control supports it, you may pass additional windows-properties by adding the configuration string to the ProgID argument after the &quot;|&quot; character. For instance, if you want to transmit style information to <nobr>ActiveX</nobr> Control with a ProgID of DeviceDiag.DiagControl, you can define a configuration string for this <nobr>ActiveX</nobr> Control like this: DeviceDiag.DiagControl|style="width:1024; height:768". Attention should be paid to the fact that the additional properties depend on support by the <nobr>ActiveX</nobr> Control. Use the optional configuration string only with programs that have been tested thoroughly. Device management isn't the same as steering a space shuttle. So keep on the safe side. - <cite /></p>
            ///		</td>
            ///	</tr>
            /// </table>
            ///  </p>
            /// </summary>
            /// <param name="ProgID">ProgID of the <code>ActiveX</code> Control to open</param>
            /// <param name="SenderUniqueIdentifier">Unique Identifier of the calling DTM. This parameter is used
            /// in DTM to DTM communication. Pass an empty string "" when calling from an unknown client scope.</param>
            public static readonly AsyncHostSignal OpenActiveXControlRequest = new HostFdtSignal("OpenActiveXControlRequest", typeof(IFdtActiveX),
                                                                            new Type[] { typeof(string), typeof(string) }); // bstrSenderUniqueIdentifier, bstrProgID
            public static readonly AsyncHostSignal CloseActiveXControlRequest = new HostFdtSignal("CloseActiveXControlRequest", typeof(IFdtActiveX),
                                                                            new Type[] { typeof(string) });
        }

        public static class IDtmSingleDeviceDataAccessEvents
        {
            public static readonly AsyncHostSignal OnItemListResponse = new HostFdtSignal("OnItemListResponse", typeof(IDtmSingleDeviceDataAccessEvents),
                                                                                new Type[] { typeof(string), typeof(string) }); // bstrUniqueIdentifier, bstrItemList
            public static readonly AsyncHostSignal OnReadResponse = new HostFdtSignal("OnReadResponse", typeof(IDtmSingleDeviceDataAccessEvents),
                                                                                new Type[] { typeof(string), typeof(string) }); // bstrUniqueIdentifier, bstrItemValueList
            public static readonly AsyncHostSignal OnWriteResponse = new HostFdtSignal("OnWriteResponse", typeof(IDtmSingleDeviceDataAccessEvents),
                                                                                new Type[] { typeof(string), typeof(string) }); // bstrUniqueIdentifier, bstrItemValueList
            public static readonly AsyncHostSignal OnDeviceItemListChanged = new HostFdtSignal("OnDeviceItemListChanged", typeof(IDtmSingleDeviceDataAccessEvents),
                                                                                new Type[] { typeof(string) }); // bstrUniqueIdentifier
        }

        /// <summary>
        /// These signals reuse names such as InitNew that also exist in IDtm; the interface type
        /// keeps them separate.
        /// </summary>
        public static class IPersistXXX
        {
            #region IPersistXXX
            public static readonly AsyncHostSignal InitNew = new HostFdtSignal("InitNew", typeof(IPersistXXX));
            public static readonly AsyncHostSignal Load = new HostFdtSignal("Load", typeof(IPersistXXX));
            public static readonly AsyncHostSignal Save = new HostFdtSignal("Save", typeof(IPersistXXX));
            public static readonly AsyncHostSignal GetSizeMax = new HostFdtSignal("GetSizeMax", typeof(IPersistXXX));
            #endregion
        }

        /// <summary>
        /// Incoming and Outgoing hold signals with the same names, and the direction class passed
        /// as the type is the only thing that distinguishes them.
        /// </summary>
        public static class IFdtCommunicationEvents
        {
            public static class Incoming
            {
                #region IFdtCommunicationEvents: Incoming
                public static readonly AsyncHostSignal OnAbort = new HostFdtSignal("OnAbort", typeof(FDTSignals.IFdtCommunicationEvents.Incoming));
                public static readonly AsyncHostSignal OnDisconnectResponse = new HostFdtSignal("OnDisconnectResponse", typeof(FDTSignals.IFdtCommunicationEvents.Incoming));
                public static readonly AsyncHostSignal OnConnectResponse = new HostFdtSignal("OnConnectResponse", typeof(FDTSignals.IFdtCommunicationEvents.Incoming));
                public static readonly AsyncHostSignal OnTransactionResponse = new HostFdtSignal("OnTransactionResponse", typeof(FDTSignals.IFdtCommunicationEvents.Incoming));
                #endregion
            }
            public static class Outgoing
            {
                #region IFdtCommunicationEvents: Outgoing
                public static readonly AsyncHostSignal OnAbort = new HostFdtSignal("OnAbort", typeof(FDTSignals.IFdtCommunicationEvents.Outgoing));
                public static readonly AsyncHostSignal OnDisconnectResponse = new HostFdtSignal("OnDisconnectResponse", typeof(FDTSignals.IFdtCommunicationEvents.Outgoing));
                public static readonly AsyncHostSignal OnConnectResponse = new HostFdtSignal("OnConnectResponse", typeof(FDTSignals.IFdtCommunicationEvents.Outgoing));
                public static readonly AsyncHostSignal OnTransactionResponse = new HostFdtSignal("OnTransactionResponse", typeof(FDTSignals.IFdtCommunicationEvents.Outgoing));
                #endregion
            }
        }

        public static class IFdtCommunication
        {
            /// <summary>
            /// Each sequence signal takes a single string argument.
            /// </summary>
            public static readonly AsyncHostSignal SequenceStart = new HostFdtSignal("SequenceStart", typeof(IFdtCommunication),
                                                                            new Type[] { typeof(string) });
            public static readonly AsyncHostSignal SequenceBegin = new HostFdtSignal("SequenceBegin", typeof(IFdtCommunication),
                                                                            new Type[] { typeof(string) });
            public static readonly AsyncHostSignal SequenceEnd = new HostFdtSignal("SequenceEnd", typeof(IFdtCommunication),
                                                                            new Type[] { typeof(string) });

            /// <summary>
            /// Same names as Outgoing; the direction class passed as the type is what sets them
            /// apart.
            /// </summary>
            public static class Incoming
            {
                public static readonly AsyncHostSignal ConnectRequest = new HostFdtSignal("ConnectRequest", typeof(IFdtCommunication.Incoming));
                public static readonly AsyncHostSignal DisconnectRequest = new HostFdtSignal("DisconnectRequest", typeof(IFdtCommunication.Incoming));
                public static readonly AsyncHostSignal Abort = new HostFdtSignal("Abort", typeof(IFdtCommunication.Incoming));
                public static readonly AsyncHostSignal TransactionRequest = new HostFdtSignal("TransactionRequest", typeof(IFdtCommunication.Incoming));
                public static readonly AsyncHostSignal GetSupportedProtocols = new HostFdtSignal("GetSupportedProtocols", typeof(IFdtCommunication.Incoming));
            }
            public static class Outgoing
            {
                public static readonly AsyncHostSignal ConnectRequest = new HostFdtSignal("ConnectRequest", typeof(IFdtCommunication.Outgoing));
                public static readonly AsyncHostSignal DisconnectRequest = new HostFdtSignal("DisconnectRequest", typeof(IFdtCommunication.Outgoing));
                public static readonly AsyncHostSignal Abort = new HostFdtSignal("Abort", typeof(IFdtCommunication.Outgoing));
                public static readonly AsyncHostSignal TransactionRequest = new HostFdtSignal("TransactionRequest", typeof(IFdtCommunication.Outgoing));
                public static readonly AsyncHostSignal GetSupportedProtocols = new HostFdtSignal("GetSupportedProtocols", typeof(IFdtCommunication.Outgoing));
            }
        }

        /// <summary>
        /// Parameter signals are split by direction in the same way as the communication signals.
        /// </summary>
        public static class IDtmParameter
        {
            public static class Incoming
            {
                public static readonly AsyncHostSignal GetParameters = new HostFdtSignal("GetParameters", typeof(IDtmParameter.Incoming));
                public static readonly AsyncHostSignal SetParameters = new HostFdtSignal("SetParameters", typeof(IDtmParameter.Incoming));
            }
            public static class Outgoing
            {
                public static readonly AsyncHostSignal GetParameters = new HostFdtSignal("GetParameters", typeof(IDtmParameter.Outgoing));
                public static readonly AsyncHostSignal SetParameters = new HostFdtSignal("SetParameters", typeof(IDtmParameter.Outgoing));
            }
        }

        /// <summary>
        /// An empty header from the DTM means no further documentation, so the host should request
        /// no more.
        /// </summary>
        public static class IDtmDocumentation
        {
            /// <summary>
            /// Host shall call this method when checking DTM capabilities (recommendation, not a mandatory constraint).
            /// If a DTM delivers a zero length documentation header string, no further documentation is provided.
            /// In this case the Host does not call or occupy resources to air transactions.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.GetDocumentation is called before
            /// DTM.OpenDocument
            /// Throws an FdtException with an ErrorCode DOC_NOT_AVAILABLE
            /// when Dtm.GetDocumentation is called with
            /// bstrDocumentation which is not contained in the DTM’s documentation
            /// collection.
            /// 
            /// </summary>
            /// <returns>A string that contains title information to display in the user interface of the DTM.</returns>
            public static readonly AsyncHostSignal GetDocumentation = new HostFdtSignal("GetDocumentation", typeof(IDtmDocumentation));
        }

        /// <summary>
        /// An empty string reply means there is no presentation component, not that the call
        /// failed.
        /// </summary>
        public static class IDtmActiveXInformation
        {
            /// <summary>
            /// Request the DTM to deliver an ActiveX UUID of a component, that shall be activated by the
            /// host, if the DTM is in its READY state. The component related to the UUID may be accessed via
            /// CreateInstanceFdtElement.
            /// Throws an FdtException with an ErrorCode DEVICE_ACTIVEX_UUID_NOT_PROVIDED
            /// when Dtm.GetActiveXGuid is called 
            /// When the Dtm doesn’t support an ActiveX GUID.
            /// 
            /// </summary>
            /// <returns>Provides a device activex UUID of the DTM in the format string according to DCE1.1: RPC (e.g.
            /// 40dc0ff6-54c7-43fb-bc56-9baea6452418).
            /// 
            /// If the DTM does not provide a component for the Presentation Layer or the function is not supported by the current DTM implementation, an empty string has to be returned.</returns>
            public static readonly AsyncHostSignal GetActiveXGuid = new HostFdtSignal("GetActiveXGuid", typeof(IDtmActiveXInformation));
            /// <summary>
            /// The GetActiveXProgId function serves to deliver an ActiveX ProgId (name of component,
            /// that shall be activated by the host) as string.
            /// Throws an FdtException with an ErrorCode DEVICE_PROGID_NOT_PROVIDED
            /// when Dtm.GetActiveXProgId is called 
            /// When the Dtm doesn’t support an ActiveX ProgId.
            /// 
            /// </summary>
            /// <returns>
            /// String containing the device ActiveX ProgId of the DTM.
            /// If the DTM does not provide a component for the Presentation Layer or the function is not supported by the 
            /// current DTM implementation, an empty string has to be returned.
            /// </returns>
            /// <remarks>This function call will be used solely by the Host and should not be made visible to the user.</remarks>
            public static readonly AsyncHostSignal GetActiveXProgId = new HostFdtSignal("GetActiveXProgId", typeof(IDtmActiveXInformation));
        }

        public static class IDtmInformation
        {
            public static readonly AsyncHostSignal GetInformation = new HostFdtSignal("GetInformation", typeof(IDtmInformation));
        }

        /// <summary>
        /// These events carry no argument type list.
        /// </summary>
        public static class IFdtEvents
        {
            public static readonly AsyncHostSignal OnLockDataSet = new HostFdtSignal("OnLockDataSet", typeof(IFdtEvents));
            public static readonly AsyncHostSignal OnChildParameterChanged = new HostFdtSignal("OnChildParameterChanged", typeof(IFdtEvents));

            /// <summary>
            /// This method is generated on the Host side by IFdt control when data is going to added to 
            /// the consisten data set. The bstrDataSetUniqeIdentifier, contains the
            /// DTM related uniqeIdentifier. Bulkdata-Reference Tags has to be changed and and the data has to be copied in a
            /// sub-directory of the bulk data directory. It is recommended that the unique ID relates the directory’s name.
            /// Prerequisite is the locking of the data set.
            /// </summary>
            public static readonly AsyncHostSignal OnUnlockDataSet = new HostFdtSignal("OnUnlockDataSet", typeof(IFdtEvents));

            //arguments in order: bstrParamList, bstrUniqueIdentifier
            public static readonly AsyncHostSignal OnParameterChanged = new HostFdtSignal("OnParameterChanged", typeof(IFdtEvents));
        }

        /// <summary>
        /// GetChannels exists in both directions, each keyed by its own direction class.
        /// </summary>
        public static class IDtmChannel
        {
            public static class Outgoing
            {
                public static readonly AsyncHostSignal GetChannels = new HostFdtSignal("GetChannels", typeof(IDtmChannel.Outgoing));
            }

            public static class Incoming
            {
                public static readonly AsyncHostSignal GetChannels = new HostFdtSignal("GetChannels", typeof(IDtmChannel.Incoming));
            }
        }

        public static class IFdtChannel
        {
            public static readonly AsyncHostSignal GetChannelParameters = new HostFdtSignal("GetChannelParameters", typeof(IFdtChannel));
            public static readonly AsyncHostSignal SetChannelParameters = new HostFdtSignal("SetChannelParameters", typeof(IFdtChannel));
            public static readonly AsyncHostSignal GetChannelPath = new HostFdtSignal("GetChannelPath", typeof(IFdtChannel));
        }

        public static class IFdtChannelActiveXInformation
        {
            public static readonly AsyncHostSignal GetChannelFunctions = new HostFdtSignal("GetChannelFunctions", typeof(IFdtChannelActiveXInformation));
        }

        /// <summary>
        /// OnAddChild fixes the protocol that a later SetCommunication uses on the channel.
        /// </summary>
        public static class IFdtChannelSubTopology
        {
            public static readonly AsyncHostSignal OnRemoveChild = new HostFdtSignal("OnRemoveChild", typeof(IFdtChannelSubTopology));
            public static readonly AsyncHostSignal ScanRequest = new HostFdtSignal("ScanRequest", typeof(IFdtChannelSubTopology));
            public static readonly AsyncHostSignal OnAddChild = new HostFdtSignal("OnAddChild", typeof(IFdtChannelSubTopology));
            public static readonly AsyncHostSignal ValidateAddChild = new HostFdtSignal("ValidateAddChild", typeof(IFdtChannelSubTopology));
            public static readonly AsyncHostSignal ValidateRemoveChild = new HostFdtSignal("ValidateRemoveChild", typeof(IFdtChannelSubTopology));
        }

        /// <summary>
        /// Both path requests check the identifier against GetDtmInfoList and fail for unknown
        /// identifiers.
        /// </summary>
        public static class IFdtBulkData
        {
            /// <summary>
            /// Request the Path for the Bulk data directory, where files and folders may be created by a DTM
            /// Back conversion of DBCS strings for the Path shall be possible in all components for general reasons
            /// Throws an FdtException with an ErrorCode UNKNOWN_UNIQUEID
            /// when Host.GetInstanceRelatedPath is called and the bstrUniqueIdentifier is <b> NOT</b> an item of <i> IFdtTopology.
            /// GetDtmInfoList.
            /// DtmInfos.UniqueIdentifier</i>.
            /// 
            /// </summary>
            public static readonly AsyncHostSignal GetInstanceRelatedPath = new HostFdtSignal("GetInstanceRelatedPath", typeof(IFdtBulkData),
                                                                        new Type[] { typeof(string) }); // bstrDataSetUniqueIdentifier
            /// <summary>
            /// Request the Path for the Bulk data directory, where files and folders may be created by a DTM
            /// Back conversion of DBCS strings for the Path shall be possible in all components for general reasons
            /// Throws an FdtException with an ErrorCode UNKNOWN_UNIQUEID
            /// when Host.GetProjectRelatedPath is called and the bstrUniqueIdentifier is <b> NOT</b> an item of <i> IFdtTopology.
            /// GetDtmInfoList.
            /// DtmInfos.UniqueIdentifier</i>.
            /// 
            /// </summary>
            public static readonly AsyncHostSignal GetProjectRelatedPath = new HostFdtSignal("GetProjectRelatedPath", typeof(IFdtBulkData),
                                                                        new Type[] { typeof(string) }); // bstrDataSetUniqueIdentifier
        }

        /// <summary>
        /// Verify, InitCompare and ReleaseCompare are valid only after SetCommunication, and a
        /// comparison handle must be released by the DTM that created it.
        /// </summary>
        public static class IDtmDiagnosis
        {
            /// <summary>
            /// Verify the device and quality of connection.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.Verify is called 
            /// without previous Dtm.SetCommunication call.
            /// 
            /// </summary>
            public static readonly AsyncHostSignal Verify = new HostFdtSignal("Verify", typeof(IDtmDiagnosis),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// Method <b class="Code">Compare</b> serves to compare Device and Host related information/data.
            /// </summary>
            public static readonly AsyncHostSignal Compare = new HostFdtSignal("Compare", typeof(IDtmDiagnosis),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// Method <b class="Code">InitCompare</b> means to initialize Device and Host related
            /// information/data for a comparison. DTM and its OEM supplier define how the initialization of a host and device specific information and data
            /// the Host is forwarded into the method in the form of a Handle.
            /// 
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.InitCompare is called 
            /// without previous Dtm.SetCommunication call.
            /// 
            /// </summary>
            public static readonly AsyncHostSignal InitCompare = new HostFdtSignal("InitCompare", typeof(IDtmDiagnosis),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b>|<b> ReleaseCompare </b> <BR /> <b>   Invocation:</b>|By Host <BR /> <b>   Description:  </b>|This method is used to release necessary information/data for the comparison done in IDtmDiagnosis::Compare. 
            /// <table border = 1 cellspacing=0 width="100%" id="table2">
            ///		<tr>
            ///			<td valign="top">
            ///				<p class="MsoBodyText">
            ///					<b>Prototype: </b>
            ///				</p>
            ///			</td>
            ///			<td valign="top">
            ///				<p class="MsoBodyText">
            ///					<font face="Courier New"><cite /><font size="2">HRESULT ReleaseCompare(<BR />&nbsp;   [in] OLE_HANDLE hComparisonHandle<BR />&nbsp;)<cite /></font></font></p>
            ///			</td>
            ///		</tr>
            /// </table>
            /// </p>
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.ReleaseCompare is called 
            /// without previous Dtm.SetCommunication call or
            /// when nHandle from a foreign DTM instance is forwarded.
            /// 
            /// </summary>
            public static readonly AsyncHostSignal ReleaseCompare = new HostFdtSignal("ReleaseCompare", typeof(IDtmDiagnosis),
                                                                new Type[] { typeof(string) });
        }

        /// <summary>
        /// Compare here uses the IDtmOnlineDiagnosis type, so it is distinct from
        /// IDtmDiagnosis.Compare.
        /// </summary>
        public static class IDtmOnlineDiagnosis
        {
            /// <summary>
            /// Method <b class="Code">GetDeviceStatus</b> means to query the device for the device state. The module returns the
            /// global state of the device.
            ///	</p>
            /// Throws an FdtException with an ErrorCode DEVICE_ASSESSMENT_FAILED
            /// when Dtm.GetDeviceStatus is called 
            /// When the assessment at the device failed.
            ///	</p>
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when Dtm.GetDeviceStatus is called 
            /// called without previous Dtm.Handshake call.
            /// </summary>
            public static readonly AsyncHostSignal GetDeviceStatus = new HostFdtSignal("GetDeviceStatus", typeof(IDtmOnlineDiagnosis),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b> <BR /> <b>   Invocation:</b> <BR /> <b>   Description:  </b> </p>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b>|<b> Compare </b><BR /> <b>   Invocation:</b>|By Host <BR /> <b>   Description:  </b>|Method serves to compare Device and Host related information/data.
            /// <table border = 1 cellspacing=0 width="100%" id="table2">
            /// 	<tr>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<b>Prototype: </b>
            /// 			</p>
            /// 		</td>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<font face="Courier New"><cite /><font size="2">HRESULT Compare(<BR />&nbsp;   [in] OLE_HANDLE hComparisonHandle,<BR />      [in] VARIANT_BOOL bOnlyOfflineParameter,<BR />&nbsp;   [out, retval] BSTR* pCompareResult<BR />&nbsp;)</font><cite /></font></p>
            /// 	    </td>
            /// 	</tr>
            /// </table>
            /// </p>
            /// </summary>
            public static readonly AsyncHostSignal Compare = new HostFdtSignal("Compare", typeof(IDtmOnlineDiagnosis),
                                                                new Type[] { typeof(string) });
        }

        /// <summary>
        /// Its signals are registered under the IDtmParameter type, so they compare by that type
        /// rather than IDtmOnlineParameter.
        /// </summary>
        public static class IDtmOnlineParameter
        {
            /// <summary>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b> <BR /> <b>   Invocation:</b> <BR /> <b>   Description:  </b> </p>
            /// <table border = 1 cellspacing=0 width="100%" id="table3">
            /// 	<tr>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<b>Prototype: </b>
            /// 			</p>
            /// 		</td>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<font face="Courier New"><cite /><font size="2">HRESULT UploadRequest([in] BSTR bstrParameterCategory);</font><cite /></font></p>
            /// 		</td>
            /// 	</tr>
            /// </table>
            /// </p>
            /// <p class="MsoBodyText">
            /// <b> Method UdInterface: </b>|<b> UploadRequest </b><BR /> <b>   Invocation:</b>|By Host <BR /> <b>   Description:  </b>|Method is requesting the upload of parameters including variables and sample values for structured variables.
            /// <table border = 1 cellspacing=0 width="100%" id="table3">
            /// 	<tr>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<b>Prototype: </b>
            /// 			</p>
            /// 		</td>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<font face="Courier New"><cite /><font size="2">HRESULT UploadRequest(<BR />&nbsp;   [in] BSTR bstrParameterCategory<BR />&nbsp;);</font><cite /></font></p>
            /// 		    </td>
            /// 	</tr>
            /// </table>
            /// </p>
            /// </summary>
            public static readonly AsyncHostSignal UploadRequest = new HostFdtSignal("UploadRequest", typeof(IDtmParameter),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// <p class="MsoBodyText"><b> Method UdInterface: </b> <BR /> <b>   Invocation:</b> <BR /> <b>   Description:  </b> </p>
            /// <table border = 1 cellspacing=0 width="100%" id="table4">
            /// 	<tr>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<b>Prototype: </b>
            /// 			</p>
            /// 		</td>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<font face="Courier New"><cite /><font size="2">HRESULT DownloadRequest([in] BSTR bstrParameterCategory);</font><cite /></font></p>
            /// 		</td>
            /// 	</tr>
            /// </table>
            /// </p>
            /// <p class="MsoBodyText">
            /// <b> Method UdInterface: </b>|<b> DownloadRequest  </b> <BR /> <b>   Invocation:</b>|By Host <BR /> <b>   Description:  </b>|Method is requesting the download of parameters. A project or system like a control loop may manage different instance parameter sets
            /// a) Parameters in a DTM instance (offline parameter)
            /// b) Parameters in the field device (online)
            /// c) Parameters actually used in a project or control system.
            /// This means that this method performs restoring of selected parameter sets from the instance to the
            /// project or download to the field device.
            /// Download of Parameters means that the FDT Component has to set the current instance of an
            /// parameter in the target direction of the method usage.
            /// <table border = 1 cellspacing=0 width="100%" id="table4">
            /// 	<tr>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<b>Prototype: </b>
            /// 			</p>
            /// 		</td>
            /// 		<td valign="top">
            /// 			<p class="MsoBodyText">
            /// 				<font face="Courier New"><cite /><font size="2">HRESULT DownloadRequest(<BR />&nbsp;   [in] BSTR bstrParameterCategory<BR />&nbsp;);</font><cite /></font></p>
            /// 		    </td>
            /// 	</tr>
            /// </table>
            /// </p>
            /// </summary>
            public static readonly AsyncHostSignal DownloadRequest = new HostFdtSignal("DownloadRequest", typeof(IDtmParameter),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// Like the upload and download signals, it uses the IDtmParameter type with one string
            /// argument.
            /// </summary>
            public static readonly AsyncHostSignal CancelAction = new HostFdtSignal("CancelAction", typeof(IDtmParameter),
                                                                new Type[] { typeof(string) });
        }

        /// <summary>
        /// A transaction may start before or after the LockDataSet call, so handlers must not
        /// assume the dataset is already locked when OnStartTransaction arrives.
        /// </summary>
        public static class IDtmAuditTrailEvents
        {
            /// <summary>
            /// Start a transaction for persisting a set of data sets. If a DTM calls this method consider that the DTM
            /// starts persisting its data when it calls the IFdtContainer.LockDataSet method. In this case the transaction
            /// starts before the DTM locks the data set. But this method also may be invoked after the
            /// IFdtContainer.LockDataSet method was called (optimized response time of the application).
            /// In this case, e.g. regarding a DTM also invokes IFdtContainer.LockDataset< p>
            /// <p class="MsoBodyText">
            /// …<br />
            /// IFdtContainer.LockDataset(DtmDataset2);<br />
            /// IDtmAuditTrailEvents. OnStartTransaction();<br />
            /// Dtm1.save;<br />
            /// Dtm2.save<br />
            /// IFdtContainer.UnlockDataSet(DtmDataSet2);<br />
            /// IDtmAuditTrailEvents. OnEndTransaction();<br />
            /// …<br />
            /// <table border="1" cellpadding="1" cellspacing="0">
            ///     <tbody>
            ///         <tr>
            ///             <td valign="top"><p class="MsoBodyText"><b>Prototype: </b></p>
            ///             </td>
            ///             <td valign="top">
            ///                 <p class="MsoBodyText">
            ///                     <font face="Courier New"><i />HRESULT OnEndTransaction( <br />   [in] BSTR SenderUniqueIdentifier<br />);<i /></font></p>
            ///             </td>
            ///         </tr>
            ///     </tbody>
            /// </table>
            /// </p>
            /// </summary>
            public static readonly AsyncHostSignal OnStartTransaction = new HostFdtSignal("OnStartTransaction", typeof(IDtmAuditTrailEvents),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// End a transaction for persisting a set of data sets see IDtmAuditTrailEvents::OnStartTransaction.     
            /// </summary>
            public static readonly AsyncHostSignal OnEndTransaction = new HostFdtSignal("OnEndTransaction", typeof(IDtmAuditTrailEvents),
                                                                new Type[] { typeof(string) });
            /// <summary>
            /// Add an AuditTrail message. FDT components may log all user made changes such as changes in the
            /// parameter data. Typical are information about a parameter change as well as a user logon or logoff.
            /// Moreover these components may log all changes of the data in a data set. Here it is assumed that one
            /// component is responsible for logging the user events as well as a user change and all single value changes.
            /// All components that may log an AuditTrail event build an Auditor Function block. Auditors must not log
            /// AuditTrail events until they receive all connected Auditors to receive the event message. The Auditors have
            /// to know each other either by trivial sequence or by an external configuration tool that
            /// AuditTrail entries may be assigned to a transaction triggered by the IDtmAuditTrailEvents.OnStartTransaction method
            /// </summary>
            public static readonly AsyncHostSignal OnAuditTrailEvent = new HostFdtSignal("OnAuditTrailEvent", typeof(IDtmAuditTrailEvents),
                                                                new Type[] { typeof(string) });
        }

        /// <summary>
        /// Read and write requests take an identifier and an item list; the item list request takes
        /// only the identifier.
        /// </summary>
        public static class IDtmSingleDeviceDataAccess
        {
            public static readonly AsyncHostSignal ItemListRequest = new HostFdtSignal("ItemListRequest", typeof(IDtmSingleDeviceDataAccess),
                                                                new Type[] { typeof(string) });
            public static readonly AsyncHostSignal ReadRequest = new HostFdtSignal("ReadRequest", typeof(IDtmSingleDeviceDataAccess),
                                                                new Type[] { typeof(string), typeof(string) });
            public static readonly AsyncHostSignal WriteRequest = new HostFdtSignal("WriteRequest", typeof(IDtmSingleDeviceDataAccess),
                                                                new Type[] { typeof(string), typeof(string) });
        }

        /// <summary>
        /// A second ScanRequest before the first result arrives cancels the first scan, and a
        /// cancelled or finished scan may or may not still send OnScanResponse.
        /// </summary>
        public static class IFdtChannelScan
        {
            /// <summary>
            /// The ScanRequest function serves to scan for topology information of a channel. This may
            /// include e.g. multi-drop slaves or IODM channel. Scan progress shall be signalled by
            /// OnProgressChanged event, its result by OnScanResponse.
            /// Functional equivalent is the FDTSignals.IDtmScanEvents interface.
            /// Throws an FdtException with an ErrorCode INVALIDOPERATION
            /// when ScanRequest was
            /// called before the Dtm.Handshake call.
            ///  Throws an FdtException with an ErrorCode SCAN_CANCELED
            /// when ScanRequest is issued a second time 
            /// since the result of the first request was not yet received.
            /// 
            /// </summary>
            public static readonly AsyncHostSignal ScanRequest = new HostFdtSignal("ScanRequest", typeof(IFdtChannelScan));
            
            ///<summary>
            ///Method <b>CancelAction</b> is used to cancel ongoing channel actions. If none is active,
            ///the method has no effect.
            ///For scanning, canceled or finished scans may optionally send OnScanResponse back.
            /// </summary>
            public static readonly AsyncHostSignal CancelAction = new HostFdtSignal("CancelAction", typeof(IFdtChannelScan));
        }

        /// <summary>
        /// Each network type must be one of the protocols the channel supports.
        /// </summary>
        public static class IFdtChannelSubTopology2
        {
            ///<summary>
            ///Method <B>SetChildrenAdresses</b> is used to set network adresses
            ///for a list of children. The addresses are provided using the Device Topology Schema tags:<br />
            ///&lt;DeviceTopologyList&gt;<br />
            ///&lt;Network type="…"&gt;<br />
            ///&lt;Node address="…"/&gt;<br />
            ///…<br />
            ///&lt;Nodeaddress="…"/&gt;<br />
            ///&lt;/Network &gt;<br />
            ///&lt;Network type="..."&gt;<br />
            ///&lt;Node address="…"/&gt;<br />
            ///…<br />
            ///&lt;Nodeaddress="…"/&gt;<br />
            ///&lt;/Network &gt;<br />
            ///…<br />
            ///&lt;/DeviceTopologyList &gt;<br />
            ///The &lt;Network&gt; element describes the enclosed list of Device addresses that serve to find the Device. The network type shall be one of
            ///the protocols supported by the channel.
            ///By the Node-addresses, the Parent DTM addresses its Children according to the topology.
            ///The attribute value may be useful for building a communication channel to the target device (according to tag
            ///DeviceTopologyList from the device topology schema. Values for the tag may be "PS", "FF" or "RS485".
            ///Attribute Value according to [ISO/IEC 8859-1]: PS, FF, RS485
            ///Attribute Type according to [ISO/IEC 8859-1]: ST (ST = String type) |
            ///<br />
            ///
            ///Example: &lt;DeviceTopologyList&gt;&lt;Network type="RS485"&gt;&lt;Node address="02"&gt;&lt;/Network&gt;&lt;/DeviceTopologyList&gt;
            /// </summary>
            public static readonly AsyncHostSignal SetChildrenAdresses = new HostFdtSignal("SetChildrenAdresses", typeof(IFdtChannelSubTopology2));
        }

        /// <summary>
        /// Import is rejected when the target already has a DTM instance; Export is rejected when
        /// the DTM is already linked to the file system.
        /// </summary>
        public static class IDtmImportExport
        {
            ///<summary>
            ///Method <b>Import</b> shall copy the physical files from their current location (path) to_filepath_ and
            ///convert i.e. adapt all references of the new copied bulk data files to the new locations.
            ///Throws an FdtException with an ErrorCode INVALIDOPERATION
            ///when Dtm.Import is called 
            ///when_filepath_ already has a DTM instance associated.
            /// </summary>
            public static readonly AsyncHostSignal Import = new HostFdtSignal("Import", typeof(IDtmImportExport));
            ///<summary>
            ///Method <b>Export</b> shall copy physical files from their current location (path) to_filepath._
            ///Throws an FdtException with an ErrorCode INVALIDOPERATION
            ///when Dtm.Export is called 
            ///when the link between DTM and FileSystem already exists (i.e. DTM’s instance was <b>NOT</b> created using Opwn or New).
            ///
            /// </summary>
            public static readonly AsyncHostSignal Export = new HostFdtSignal("Export", typeof(IDtmImportExport));
        }

        /// <summary>
        /// Each access signal takes a single string argument.
        /// </summary>
        public static class IDtmSingleInstanceDataAccess
        {
            public static readonly AsyncHostSignal GetItemList = new HostFdtSignal("GetItemList", typeof(IDtmSingleInstanceDataAccess),
                                                                new Type[] { typeof(string) });
            public static readonly AsyncHostSignal Read = new HostFdtSignal("Read", typeof(IDtmSingleInstanceDataAccess),
                                                                new Type[] { typeof(string) });
            public static readonly AsyncHostSignal Write = new HostFdtSignal("Write", typeof(IDtmSingleInstanceDataAccess),
                                                                new Type[] { typeof(string) });
        }
    }
}
