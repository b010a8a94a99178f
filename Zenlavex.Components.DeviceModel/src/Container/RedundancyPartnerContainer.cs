/*
 * Groups partner values with an R_ prefix. These are a diagnosis bit enumeration, an information
 * enumeration and identification strings, each defined by reference to a field in another
 * container, plus a summary status that is computed from other values rather than read directly.
 */
using PrireLin.DataTypes;
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.DefaultTrees;
using PrireLin.Frameworks.DataObjects.ProtocolSpecific.Obtanor;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;
using Zenlavex.Components.DeviceModel.DataObjects;

namespace Zenlavex.Components.DeviceModel.Container
{
    public class RedundancyPartnerContainer : DataObjectContainerBase
    {
        #region Parameters

        /// <summary>
        /// ProcessClassAttributes is applied here, while the other fields take their definitions
        /// through Like or through explicit attributes.
        /// </summary>
        [ProcessClassAttributes]
        public Templates.DiagnosisBitEnumeration R_DIAGNOSIS;

        /// <summary>
        /// Like refers to INFORMATION in OnlineDeviceInformationContainer by name as a string, so
        /// renaming that field must be mirrored here.
        /// </summary>
        [Like(typeof(OnlineDeviceInformationContainer), "INFORMATION")]
        public EnumerationDataObject R_INFORMATION;

        [Like(typeof(OnlineIdentificationMaintenanceContainer), "SERIAL_NUMBER")]
        public StringDataObject R_SERIAL_NUMBER;

        [Like(typeof(OnlineIdentificationMaintenanceContainer), "SOFTWARE_REVISION")]
        public StringDataObject R_SOFTWARE_REVISION;

        [Like(typeof(OnlineIdentificationMaintenanceContainer), "INSTALL_DATE")]
        public StringDataObject R_INSTALL_DATE;

        #region SummaryStatus

        /// <summary>
        /// The dependency reads R_DIAGNOSIS from this container and a second value through a path
        /// into Sk3DeviceInformation. Both are given as strings, so renaming R_DIAGNOSIS or moving
        /// Sk3DeviceInformation breaks the calculation without a compile error.
        /// </summary>
        [VirtualDeviceParameter]
        [Dependency(typeof(SystemSummaryStatusDependency), "R_DIAGNOSIS", "^.Sk3DeviceInformation.INFORMATION")]
        [NoConstraints]
        [ConstantLabel("Sk3DeviceModel.Strings", "SystemSummaryStatus", "4e1f189a-07d0-4ed1-8c60-e2616cdccff8", "Summary Status", "DeviceModel Parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "SystemSummaryStatus_Help", "4acb9f9f-d2e9-4df0-9c91-c1f7656e74e0", "Shows the summary status of the system", "DeviceModel Parameter")]
        public GenericNonExtendableEnumerationDataObject<ENamurStatus> SummaryStatus;

        #endregion

        #endregion
    }
}
