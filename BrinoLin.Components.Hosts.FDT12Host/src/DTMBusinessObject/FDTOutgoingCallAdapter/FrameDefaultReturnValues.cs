/*
 * Supplies fixed fallback return values grouped by interface name. Each nested abstract class
 * holds public constants for the methods of that interface: false for the boolean requests, and
 * prepared XML documents or a path for the string results. Nothing here is instantiated or changed
 * at run time; callers read the constants directly, for example
 * FrameDefaultReturnValues.IFdtContainer.SaveRequest.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.FDTOutgoingCallAdapter
{
    public abstract class FrameDefaultReturnValues
    {
        /// <summary>
        /// Protected, like every nested constructor here, so the class serves only as a base or as
        /// a namespace for its constants.
        /// </summary>
        protected FrameDefaultReturnValues()
        {
        }

        #region IFdtActiveX

        public abstract class IFdtActiveX
        {
            /// <summary>
            /// Because these are const, their values are copied into the reading code at compile
            /// time, so a change reaches another assembly only after that assembly is rebuilt.
            /// </summary>
            public const bool OpenActiveXControlRequest = false;
            public const bool CloseActiveXControlRequest = false;

            protected IFdtActiveX()
            {
            }
        }

        #endregion

        #region IFdtDialog

        public abstract class IFdtDialog
        {
            /// <summary>
            /// A complete XML user-message document returned as the dialog default; it is one
            /// string literal with escaped quotes, so any edit must keep it well-formed.
            /// </summary>
            public const string UserDialog = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><FDT xmlns=\"x-schema:FDTUserMessageSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\"><FDTUserMessage messageType=\"messageQuestion\" messageButtons=\"buttonsOkCancel\" messageDefault=\"buttonCancel\" title=\"Information\"></FDTUserMessage></FDT>";

            protected IFdtDialog()
            {
            }
        }

        #endregion

        #region IFdtContainer

        public abstract class IFdtContainer
        {
            /// <summary>
            /// Verbatim string holding a single backslash.
            /// </summary>
            public const string GetXmlSchemaPath = @"\";
            public const bool LockDataSet = false;
            public const bool UnlockDataSet = false;
            public const bool SaveRequest = false;

            protected IFdtContainer()
            {
            }
        }

        #endregion

        #region IFdtTopology

        public abstract class IFdtTopology
        {
            public const bool DeleteChild = false;
            /// <summary>
            /// The three topology string defaults are literal XML documents returned as they stand,
            /// not built from the actual topology.
            /// </summary>
            public const string GetChildNodes = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\"><DtmChildList><DtmSystemTagList><DtmSystemTag systemTag = \"DTM-2\"/></DtmSystemTagList></DtmChildList></FDT>";
            public const string GetDtmInfoList = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMParameterSchema.xml\" xmlns:fdt=\"x-schema:FDTDataTypesSchema.xml\" fdt:storageState=\"persistent\" fdt:dataSetState=\"default \"><fdt:DtmDeviceType ><fdt:VersionInformation name=\"default\" vendor=\"default Vendor name\" version=\"1.0\" date=\"2009-01-31\" descriptor=\"Bus coupler\"/><fdt:BusCategories><fdt:BusCategory busCategory=\"000000-0000-0000-0000-0000000\"/></fdt:BusCategories></fdt:DtmDeviceType><Device fdt:tag=\"00PGH10EC001\"><fdt:ChannelReferences><fdt:ChannelReference idref=\"Binary input\"/></fdt:ChannelReferences></Device></FDT>";
            public const string GetParentNodes = "<?xml version=\"1.0\"?><FDT xmlns=\"x-schema:DTMSystemTagListSchema.xml\"><DtmParentList><DtmPrimaryParentSystemTag systemTag = \"DTM-1\"/><DtmSystemTagList><DtmSystemTag systemTag = \"DTM-2\"/></DtmSystemTagList></DtmParentList></FDT>";
            public const bool ReleaseDtmForSystemTag = false;

            protected IFdtTopology()
            {
            }
        }

        #endregion

        #region IDtmEvents

        /// <summary>
        /// Holds no constants but keeps the same protected-constructor shape as the other groups.
        /// </summary>
        public abstract class IDtmEvents
        {
            protected IDtmEvents()
            {
            }
        }
        #endregion
    }
}
