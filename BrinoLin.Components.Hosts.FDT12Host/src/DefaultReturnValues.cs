/*
 * Holds the fallback values that the host returns for FDT callbacks and function calls. They are
 * grouped into one nested static class per interface, and the member names follow that interface's
 * method names. Booleans and XML or plain strings are declared const, so the compiler copies them
 * into every calling assembly, and a changed value only takes effect where callers are rebuilt.
 * Response objects and arrays are static fields, created when their nested class is first used.
 * Those that are not readonly can be replaced at run time by any code. No call order is needed,
 * and the only shared state is those static fields.
 */
using System;
using BrinoLin.Services.Extension.Fdt.Topology;
using BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.DTMStateMachine.Signals.SignalParameter.FDTSignals;

namespace BrinoLin.Components.Hosts.FDT12Host
{
    /// <summary>
    /// Defines a set of default return values for callbacks and function calls.
    /// </summary>
    public static class DefaultReturnValues
    {
        /// <summary>
        /// Values handed back when a call to the matching interface method fails or times out. The
        /// XML strings keep a minimal document of the expected schema, so callers can still parse
        /// them.
        /// </summary>
        public static class IFdtTopology
        {

            /// <summary>
            /// Boolean defaults in this class are false in nearly every case, so a default reply
            /// reads as "not done".
            /// </summary>
            public const Boolean DeleteChild = false;

            /// <summary>
            /// Like GetChildNodes, this string closes with &lt;/FDT&gt;, so the XML is
            /// well-formed.
            /// </summary>
            public const String GetDtmInfoList =

              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMSystemTagListSchema.xml"">" +
              @"<DtmChildList/>" +
              @"</FDT>";

            /// <summary>
            /// Uses the NullReturnValue sentinel rather than null, so "no object" can be told apart
            /// from a missing default.
            /// </summary>
            public static readonly object GetDtmForSystemTag = NullReturnValue.Instance;

            /// <summary>
            /// Same text as GetDtmInfoList. Because both are concatenations of const strings, each
            /// is folded into one literal at compile time.
            /// </summary>
            public const String GetChildNodes =

            @"<?xml version=""1.0""?>" +
            @"<FDT xmlns=""x-schema:DTMSystemTagListSchema.xml"">" +
            @"<DtmChildList/>" +
            @"</FDT>";

            /// <summary>
            /// Matches GetChildNodes except that the empty list element is DtmParentList instead of
            /// DtmChildList, under the same schema namespace.
            /// </summary>
            public const String GetParentNodes =

              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMSystemTagListSchema.xml"">" +
              @"<DtmParentList/>" +
              @"</FDT>";

            /// <summary>
            /// Releasing the system-tag object is reported as not done.
            /// </summary>
            public const Boolean ReleaseDtmForSystemTag = false;
        }

        /// <summary>
        /// Mixes replaceable response objects with a const string. Each response object is built
        /// once, when this class is first used, and every caller gets that same instance for as
        /// long as the field is not reassigned.
        /// </summary>
        public static class IFdtChannel
        {
            /// <summary>
            /// These fields are public, static and not readonly, so any code can replace them and
            /// the change affects every later default reply.
            /// </summary>
            public static IFdtChannelDataContainer.SetChannelParameters.Response SetChannelParameters = new IFdtChannelDataContainer.SetChannelParameters.Response(false);

            /// <summary>
            /// A minimal basic-channel parameter document whose channel type version info, tag and
            /// id are placeholder texts. The string is wrapped in the Response object once, at type
            /// initialization.
            /// </summary>
            public static IFdtChannelDataContainer.GetChannelParameters.Response GetChannelParameters = new IFdtChannelDataContainer.GetChannelParameters.Response(
                @"<?xml version=""1.0""?>" +
                @"<FDT xmlns=""x-schema:FDTBasicChannelParameterSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
                    @"<FDTChannelType>" +
                        @"<fdt:VersionInformation name=""defaultname"" vendor=""defaultVendor"" version=""1.0"" date=""2009-01-31""/>" +
                    @"</FDTChannelType>" +
                    @"<FDTBasicChannel fdt:tag=""defaultTag"" fdt:id=""defaultId"" />" +
                @"</FDT>");

            /// <summary>
            /// A single backslash is returned as the channel path.
            /// </summary>
            public const String GetChannelPath = @"\";
        }

        /// <summary>
        /// Most defaults here are false or a Response built with false. The exceptions are the
        /// protocol list, which is XML, and the outgoing abort, which uses a parameterless
        /// constructor.
        /// </summary>
        public static class IFdtCommunication
        {
            /// <summary>
            /// SequenceBegin, SequenceEnd and SequenceStart all report false.
            /// </summary>
            public const Boolean SequenceBegin = false;

            public const Boolean SequenceEnd = false;

            public const Boolean SequenceStart = false;

            /// <summary>
            /// Each incoming Response is built with false as its single argument. Like the other
            /// mutable fields, it can be swapped by any code.
            /// </summary>
            public static IFdtCommunicationDataContainer.Incoming.ConnectRequest.Response ConnectRequestIncoming = new IFdtCommunicationDataContainer.Incoming.ConnectRequest.Response(false);

            public static IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Response DisconnectRequestIncoming = new IFdtCommunicationDataContainer.Incoming.DisconnectRequest.Response(false);

            public static IFdtCommunicationDataContainer.Incoming.TransactionRequest.Response TransactionRequestIncoming = new IFdtCommunicationDataContainer.Incoming.TransactionRequest.Response(false);

            /// <summary>
            /// The abort reply is false with an empty text.
            /// </summary>
            public static IFdtCommunicationDataContainer.Incoming.Abort.Response AbortIncoming = new IFdtCommunicationDataContainer.Incoming.Abort.Response(false, "");

            /// <summary>
            /// The outgoing connect, disconnect and transaction responses mirror the incoming ones,
            /// each built with false.
            /// </summary>
            public static IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Response ConnectRequestOutgoing = new IFdtCommunicationDataContainer.Outgoing.ConnectRequest.Response(false);

            public static IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Response DisconnectRequestOutgoing = new IFdtCommunicationDataContainer.Outgoing.DisconnectRequest.Response(false);

            public static IFdtCommunicationDataContainer.Outgoing.TransactionRequest.Response TransactionRequestOutgoing = new IFdtCommunicationDataContainer.Outgoing.TransactionRequest.Response(false);

            /// <summary>
            /// The BusCategories element is empty, so the default reply lists no supported
            /// protocol.
            /// </summary>
            public const String GetSupportedProtocols =

              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMProtocolsSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
                @"<fdt:BusCategories/>"+
              @"</FDT>";

            /// <summary>
            /// Unlike AbortIncoming, which is given false and an empty text, this one is built with
            /// the parameterless constructor, so its contents are whatever that constructor sets.
            /// </summary>
            public static IFdtCommunicationDataContainer.Outgoing.Abort.Response AbortOutgoing = new IFdtCommunicationDataContainer.Outgoing.Abort.Response();

        }

        /// <summary>
        /// The sentinel type for "no value"; compare by reference against Instance. Because the
        /// constructor is public, other instances are possible and will not be equal to it.
        /// </summary>
        public class NullReturnValue
        {
            /// <summary>
            /// Created when NullReturnValue is first initialized. Because the field is readonly,
            /// this reference is fixed and reference comparisons against it stay stable.
            /// IFdtTopology.GetDtmForSystemTag points to it.
            /// </summary>
            public readonly static NullReturnValue Instance = new NullReturnValue();
            public NullReturnValue() { }
        }

        public static class IDtmChannel
        {
            /// <summary>
            /// An empty array rather than null, so callers can iterate without a null check. The
            /// array itself is shared, and the field can be reassigned.
            /// </summary>
            public static DtmChannel[] GetChannels = { };
        }

        /// <summary>
        /// Mixes a const bool, a readonly response object and a replaceable object array, so only
        /// Init is copied into callers at compile time.
        /// </summary>
        public static class IDtmActiveXControl
        {
            public const bool Init = false;

            /// <summary>
            /// Readonly, unlike the IFdtChannel responses, so the field cannot be pointed
            /// elsewhere. The one object it refers to is still shared by every caller.
            /// </summary>
            public static readonly IDtmActiveXControlDataContainer.PrepareToRelease.Response PrepareToRelease = new IDtmActiveXControlDataContainer.PrepareToRelease.Response(false);

            /// <summary>
            /// The first element is the integer 0 and the second is a fixed text; the array is
            /// shared and mutable.
            /// </summary>
            public static object[] InitializeControlModule = { (0), "DefaultResponse" };
        }

        /// <summary>
        /// Both defaults are plain false constants. Here PrepareToRelease is a bool, while in
        /// IDtmActiveXControl it is a response object.
        /// </summary>
        public static class FdtChannelActiveXControl
        {
            public const bool Init = false;

            public const bool PrepareToRelease = false;
        }

        /// <summary>
        /// Every member is a compile-time constant, so none of these defaults can be changed at run
        /// time.
        /// </summary>
        public static class IDtm
        {
            public const bool SetLanguage = false;

            public const Boolean Config = false;

            public const bool ReleaseCommunication = false;

            public const bool PrepareToDelete = false;

            public const bool InitNew = false;

            public const bool PrepareToRelease = false;

            public const bool Environment = false;

            public const bool PrepareToReleaseCommunication = false;

            /// <summary>
            /// This is the one IDtm default that is true; all the others are false.
            /// </summary>
            public const bool PrivateDialogEnabled = true;

            public const bool SetCommunication = false;

            public const bool InvokeFunctionRequest = false;

            /// <summary>
            /// Returns one Functions element whose label, name and help all read "No FDT Function
            /// menu", so a caller that builds a menu gets a single placeholder entry instead of an
            /// empty document.
            /// </summary>
            public const string GetFunctions =

              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMFunctionsSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
                @"<Functions label=""No FDT Function menu"" fdt:name=""No FDT Function menu"" help=""No FDT Function menu"" />" +
              @"</FDT>";
        }

        public static class IDtmActiveXInformation
        {
            /// <summary>
            /// Empty strings mean that no ActiveX control information is available.
            /// </summary>
            public const string GetActiveXProgId = "";

            /// <summary>
            /// An empty string is not GUID text, so Guid.Parse on this value would throw
            /// FormatException.
            /// </summary>
            public const string GetActiveXGuid = "";
        }

        public static class IDtmDocumentation
        {
            /// <summary>
            /// A descriptive document that says it is a default reply written after an error during
            /// GetDocumentation.
            /// </summary>
            public const string GetDocumentation =

				@"<?xml version=""1.0""?>" +
				@"<FDT xmlns=""x-schema:DTMDocumentationSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"" xmlns:dtmi=""x-schema:DTMInformationSchema.xml"" title=""Default response""  " +
                @"fdt:descriptor=""This is a default response that means during the GetDocumentation process is an error occur."">" +
                    @"<fdt:VersionInformation name=""Name concerning this information"" vendor=""TestVendor"" version=""Current Version"" " +
                    @" date=""2009-02-28"" descriptor=""Additional Description""/>" +
                    @"<DocumentVariables fdt:name=""Default response"" />" +
                @"</FDT>";
        }

        /// <summary>
        /// Import and Export both report false.
        /// </summary>
        public static class IDtmImportExport
        {
            public const Boolean Import = false;

            public const Boolean Export = false;
        }

        public static class IDtmInformation
        {
            /// <summary>
            /// Unlike most string defaults here, this is an empty string, not an XML document.
            /// XmlDocument.LoadXml on it would throw XmlException.
            /// </summary>
            public const string GetInformation = "";
        }

        /// <summary>
        /// Cancel, download and upload requests all default to false.
        /// </summary>
        public static class IDtmOnlineParameters
        {
            public const Boolean CancelAction = false;

            public const Boolean DownloadRequest = false;

            public const Boolean UploadRequest = false;
        }

        /// <summary>
        /// SetParameters reports false. GetParameters, like GetInformation, is an empty string
        /// rather than XML.
        /// </summary>
        public static class IDtmParameters
        {
            public const Boolean SetParameters = false;

            public const string GetParameters = "";
        }

        public static class IDtmSingleDeviceDataAccess
        {
            /// <summary>
            /// Cancelling a device data request is reported as not done.
            /// </summary>
            public const Boolean CancelRequest = false;

        }

        public static class IDtmSingleInstanceDataAccess
        {
            /// <summary>
            /// GetItemList, Read and Write share the same text, which holds two items with
            /// fdt:id "1".
            /// </summary>
            public const string GetItemList =
              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMItemListSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
                  @"<DtmItemInfoList>" +
                        @"<DtmItemInfo fdt:id=""1"" fdt:name=""defaultname"" fdt:dataType=""defaultdataType"" itemType=""standard"">" +
                          @"<ItemKind itemKind=""analogInput""/>" +
                          @"<UnitDescription><ItemReference fdt:idref=""1""/></UnitDescription>" +
                          @"<RangeDescriptions>" +
                            @"<RangeDescription>" +
                              @"<LowerRangeDescription>" +
                                @"<ItemReference fdt:idref=""1""/>" +
                              @"</LowerRangeDescription>" +
                              @"<UpperRangeDescription>" +
                                @"<ItemReference fdt:idref=""1""/>"+
                              @"</UpperRangeDescription>" +
                            @"</RangeDescription>" +
                          @"</RangeDescriptions>" +
                        @"</DtmItemInfo>" +
                        @"<DtmItemInfo fdt:id=""1"" fdt:name=""defaultname"" fdt:dataType=""defaultdataType"" itemType=""standard"">" +
                          @"<ItemKind itemKind=""contained""/>" +
                          @"<ValueDescription>" +
                            @"<PossibleEnumerations>" +
                            @"</PossibleEnumerations>" +
                          @"</ValueDescription>" +
                        @"</DtmItemInfo>" +
                  @"</DtmItemInfoList>" +
              @"</FDT>";


            /// <summary>
            /// Character for character the same as GetItemList. An edit to one of GetItemList, Read
            /// or Write has to be repeated by hand in the other two to keep the replies alike.
            /// </summary>
            public const string Read =
              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMItemListSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
                  @"<DtmItemInfoList>" +
                        @"<DtmItemInfo fdt:id=""1"" fdt:name=""defaultname"" fdt:dataType=""defaultdataType"" itemType=""standard"">" +
                          @"<ItemKind itemKind=""analogInput""/>" +
                          @"<UnitDescription><ItemReference fdt:idref=""1""/></UnitDescription>" +
                          @"<RangeDescriptions>" +
                            @"<RangeDescription>" +
                              @"<LowerRangeDescription>" +
                                @"<ItemReference fdt:idref=""1""/>" +
                              @"</LowerRangeDescription>" +
                              @"<UpperRangeDescription>" +
                                @"<ItemReference fdt:idref=""1""/>"+
                              @"</UpperRangeDescription>" +
                            @"</RangeDescription>" +
                          @"</RangeDescriptions>" +
                        @"</DtmItemInfo>" +
                        @"<DtmItemInfo fdt:id=""1"" fdt:name=""defaultname"" fdt:dataType=""defaultdataType"" itemType=""standard"">" +
                          @"<ItemKind itemKind=""contained""/>" +
                          @"<ValueDescription>" +
                            @"<PossibleEnumerations>" +
                            @"</PossibleEnumerations>" +
                          @"</ValueDescription>" +
                        @"</DtmItemInfo>" +
                  @"</DtmItemInfoList>" +
              @"</FDT>";

            /// <summary>
            /// Same text as GetItemList and Read, including the two items that share fdt:id "1".
            /// </summary>
            public const string Write =
              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMItemListSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
                  @"<DtmItemInfoList>" +
                        @"<DtmItemInfo fdt:id=""1"" fdt:name=""defaultname"" fdt:dataType=""defaultdataType"" itemType=""standard"">" +
                          @"<ItemKind itemKind=""analogInput""/>" +
                          @"<UnitDescription><ItemReference fdt:idref=""1""/></UnitDescription>" +
                          @"<RangeDescriptions>" +
                            @"<RangeDescription>" +
                              @"<LowerRangeDescription>" +
                                @"<ItemReference fdt:idref=""1""/>" +
                              @"</LowerRangeDescription>" +
                              @"<UpperRangeDescription>" +
                                @"<ItemReference fdt:idref=""1""/>"+
                              @"</UpperRangeDescription>" +
                            @"</RangeDescription>" +
                          @"</RangeDescriptions>" +
                        @"</DtmItemInfo>" +
                        @"<DtmItemInfo fdt:id=""1"" fdt:name=""defaultname"" fdt:dataType=""defaultdataType"" itemType=""standard"">" +
                          @"<ItemKind itemKind=""contained""/>" +
                          @"<ValueDescription>" +
                            @"<PossibleEnumerations>" +
                            @"</PossibleEnumerations>" +
                          @"</ValueDescription>" +
                        @"</DtmItemInfo>" +
                  @"</DtmItemInfoList>" +
              @"</FDT>";

        }

        /// <summary>
        /// Close and open requests for the control both default to false.
        /// </summary>
        public static class IFdtActiveX
        {
            public const Boolean CloseActiveXControlRequest =false;
            public const Boolean OpenActiveXControlRequest = false;
        }

        public static class IFdtChannelActiveXInformation
        {
            /// <summary>
            /// The single Functions element has the label "Standard Functions", an empty name and
            /// empty help, and no child entries, so no channel function is offered.
            /// </summary>
            public const string GetChannelFunctions =
              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:DTMChannelFunctionsSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"" xmlns:appId=""x-schema:FDTApplicationIdSchema.xml"">" +
                @"<Functions label=""Standard Functions"" fdt:name="""" help="""">" +
                @"</Functions>" +
              @"</FDT>";
        }

        /// <summary>
        /// Scan and cancel both report false.
        /// </summary>
        public static class IFdtChannelScan
        {
            public const bool ScanRequest = false;

            public const bool CancelAction = false;
        }

        public static class IFdtChannelSubTopology
        {

            /// <summary>
            /// ScanRequest, ValidateAddChild and ValidateRemoveChild all default to false, so a
            /// default validation rejects the change.
            /// </summary>
            public const bool ScanRequest = false;

            public const bool ValidateAddChild = false;

            public const bool ValidateRemoveChild = false;
        }

        public static class IFdtChannelSubTopology2
        {
            /// <summary>
            /// Returns an empty string, not an address document.
            /// </summary>
            public const string SetChildrenAdresses = "";
        }

        /// <summary>
        /// The schema path is empty, and the lock, unlock and save requests all report false.
        /// </summary>
        public static class IFdtContainer
        {
            public const string GetXmlSchemaPath = "";

            public const bool LockDataSet = false;

            public const bool UnlockDataSet = false;

            public const bool SaveRequest = false;
        }

        public static class IFdtDialog
        {
            /// <summary>
            /// The two string parts join with a space between messageButtons="buttonsOkCancel" and
            /// messageDefault.
            /// </summary>
            public const string UserDialog =
                    @"<?xml version=""1.0"" encoding=""UTF-8""?>" +
                    @"<FDT xmlns=""x-schema:FDTUserMessageSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
                        @"<FDTUserMessage messageType=""messageQuestion"" messageButtons=""buttonsOkCancel"" " +
                        @"messageDefault=""buttonCancel"" title=""Information"">" +
                        @"</FDTUserMessage>" +
                    @"</FDT>";

        }

        public static class IFdtEvents
        {
            /// <summary>
            /// Reports the unlock notification as not handled.
            /// </summary>
            public const Boolean OnUnlockDataSet = false;
        }

        public static class IFdtFunctionalBlockData
        {

            /// <summary>
            /// An empty FDT root of the fail-safe data schema.
            /// </summary>
            public const string GetFBInstanceData =

              @"<?xml version=""1.0""?>" +
              @"<FDT xmlns=""x-schema:FDTFailSafeDataSchema.xml"" xmlns:fdt=""x-schema:FDTDataTypesSchema.xml"">" +
            @"</FDT>";

            /// <summary>
            /// Selecting a functional block instance defaults to false.
            /// </summary>
            public const bool SelectFBInstance = false;
        }

        public static class UCOMIPersistStreamInit
        {
            /// <summary>
            /// Reports a maximum stream size of 0.
            /// </summary>
            public const int GetSizeMax = 0;
        }
    }
}
