using BrinoLin.BasicDataTypes;
using BrinoLin.Infrastructure.DesignByContract;
using BrinoLin.Infrastructure;
using PrireLin.Frameworks.DataObjects.Framework;

namespace PrireLin.Frameworks.DataObjects.DefaultTrees
{
    /// <summary>
    /// Base class for an offline session; contains all members which are device independent.
    /// </summary>
    public abstract class OfflineSessionBase : DataObjectContainerBase
    {
        /// <summary> contains the capabilities of the session </summary>
        [NoConstraints]
        public CapabilitiesDataObject Capabilities;
        /// <summary> Container with session state informations </summary>
        public SessionStateContainer SessionState;
        /// <summary> Container with device function execution information </summary>
        public FunctionExecutionContainer FunctionExecution;
        /// <summary> Container with function information </summary>
        public FunctionInformationContainer FunctionInformation;
        /// <summary> Container with communication information </summary>
        public CommunicationInformationContainer CommunicationInformation;
        /// <summary> Container with device specific information </summary>
        public DeviceTypeInformationContainer DeviceTypeInformation;
        /// <summary> Container with DTM specific information </summary>
        public DtmInformationContainer DtmInformation;
        /// <summary> Container with dataset state informations </summary>
        public DatasetStateContainer DatasetState;
        /// <summary> Container with hosted Targetapplication informations </summary>
        public EnvironmentInformationContainer EnvironmentInformation;
        /// <summary> Container for the sessions licencing information </summary>
        public SessionLicensingContainer Licensing;
        /// <summary>  Container containing the user information </summary>
        public UserInformationContainer UserInformation;
    }

    /// <summary>
    /// Container for Function Execution
    /// </summary>
    public class FunctionExecutionContainer : DataObjectContainerBase
    {
        /// <summary> Command to trigger function execution </summary>        
        [NoConstraints]
        [DAWritable]
        public FunctionExecutionDataObject FunctionExecutionCommand;
    }

    /// <summary>
    /// Container for Session Licensing
    /// </summary>
    public class SessionLicensingContainer : LicensingContainer
    {
        /// <summary>
        /// Defaults to true, so a session counts as licensed until something sets this to false.
        /// </summary>
        [ConstantBooleanDefault(true)]
        [NoConstraints]
        public BooleanDataObject IsSessionLicensed;
    }

}
