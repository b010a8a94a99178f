/*
 * Holds fixed names for this module: the name of the running assembly and the string identifiers
 * of its server ports and main-port aliases. Every type here is abstract with a protected
 * constructor, so none can be created directly; they serve as containers of static and constant
 * values.
 */
namespace BrinoLin.Components.Hosts.FDT12Host.DTMBusinessObject.Module
{
    using System.Reflection;

    /// <summary>
    /// Can only be instantiated through a derived class; every member shown is static, constant or
    /// a nested type.
    /// </summary>
    public abstract class ModuleInformation
    {
        protected ModuleInformation()
        {
        }   // .ctor()

        #region Public fields
        /// <remarks>
        /// Assembly of this module. Don't rename, it is used on building.
        /// </remarks>
        public static readonly string ModuleName = Assembly.GetExecutingAssembly().GetName().Name; 
        #endregion

        #region Public Types
		/// <summary>
		/// Nested abstract classes group the server port names by area. Being const, each value is
		/// copied into any code that references it, so changing a value requires that code to be
		/// rebuilt.
		/// </summary>
		public abstract class ServerPortNames
		{
            protected ServerPortNames()
            {
            }   // .ctor()

            #region Nested classes
            /// <remarks>
            /// class is used in UpdateCurrentConfiguration/IConfigurationService when Current topology configuration accessed synchronously
            /// and in ID_SUBDEVND_DEVICES/IDiagnosticService when Current topology configuration accessed asynchronously
            /// </remarks>
            public abstract class Topology
            {
                public const string TopologyManagementServerPort = "TopologyManagementPort";
            }

            public abstract class Parameters
            {
                public const string DataSynchronizationServerPort = "DataSynchronizationPort";
            }

            public abstract class UserInteraction
            {
                public const string MessagingServerPort = "MessagingPort";
                public const string FunctionExecutionServerPort = "FunctionExecutionPort";
                /// <summary>
                /// Unlike its neighbours, this constant's name has no ServerPort suffix, although
                /// its value follows the same pattern as theirs.
                /// </summary>
                public const string ProgressInformationPort = "ProgressInformationPort";
            }

            public abstract class HostInformation
            {
                public const string HostInformationPort = "HostInformationPort";
            }

            public abstract class Communication
            {
                public const string ParentCommunicationPort = "ParentCommunicationPort";
            }
            #endregion
        }   // class ServerPortNames

        /// <summary>
        /// Defines port alias names used as of MainPort
        /// </summary>
        public abstract class MainPortAliasNames
        {
            /// <summary>
            /// The constant name is spelt FunctionManagment while its value is FunctionManager;
            /// references must use the name exactly as written.
            /// </summary>
            public const string FunctionManagmentPort = "FunctionManager";
            public const string UploadDownloadPort = "UploadDownloadPort";
            public const string FDTTopologyEventsPort = "FDTTopologyEventsPort";
            public const string FDTChildCommunicationPort = "FDTChildCommunicationPort";
            /// <summary>
            /// A second child communication alias whose value is distinct from
            /// FDTChildCommunicationPort, so the two refer to separate aliases.
            /// </summary>
            public const string FDTChildCommunicationPort2 = "FDTChildCommunicationPort2";
            public const string FDTCommunicationTranslationPort = "FDTCommunicationTranslationPort";
            public const string DirectExecutionPort = "DirectExecutionPort";
            public const string FdtAdapterPort = "FdtAdapterPort";
            public const string FdtAdapterDataSetPort = "FdtAdapterDataSetPort";
			public const string Fdt121ScanningPort = "Fdt121ScanningPort";
        }   // class MainPortAliasNames
        #endregion
    }   // class ModuleInformation
}
