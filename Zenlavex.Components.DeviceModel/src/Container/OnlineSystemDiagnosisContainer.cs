/*
 * Holds the online diagnosis: a diagnosis bit enumeration, the summary status read from the
 * device, and two values that dependencies compute from the diagnosis together with the device
 * information INFORMATION object. Both derived values are recomputed from those same two inputs.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Filters;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using static Zenlavex.Components.DeviceModel.Container.Templates;
using Zenlavex.Components.DeviceModel.DataObjects;
using Zenlavex.Components.DeviceModel.RulesAndDependencies;

using SummaryStatus = PrireLin.DataTypes.ENamurStatus;

namespace Zenlavex.Components.DeviceModel.Container
{
    public class OnlineSystemDiagnosisContainer : DataObjectContainerBase
    {
        [ProcessClassAttributes]
        public DiagnosisBitEnumeration DIAGNOSIS;

        /// <summary>
        /// Read from the device as a U8, widened to I32 and shown as an ESummaryStatus value.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "SUMMARY_STATUS", "60723b01-b48c-4ba5-81c4-7351511adead", "Summary Status", "Device Model Parameter")]
        [NoConstraints]
        [DeviceParameter]
        [ConstantHelp("Sk3DeviceModel.Strings", "SUMMARY_STATUS_Help", "494e8cf2-9a4b-4045-ba7f-a894be55ff0b", "Shows an overall summary status of the device", "Device Model Parameter")]
        [ConstantDeviceFilter(typeof(U8ToI32))]
        [DynamicEnumerationEnum(typeof(ESummaryStatus))]
        public EnumerationDataObject SUMMARY_STATUS;

        /// <summary>
        /// Computed by its dependency from DIAGNOSIS and the INFORMATION object on the
        /// Sk3DeviceInformation path.
        /// </summary>
        [Dependency(typeof(RedundancyPartnerAvailableDependency), new string[] { "DIAGNOSIS", "^.Sk3DeviceInformation.INFORMATION" })]
        [NoConstraints]
        public BooleanDataObject RedundancyPartnerAvailable;

        /// <summary>
        /// Typed by the SummaryStatus alias of ENamurStatus and marked as a virtual device
        /// parameter. Its value comes from its dependency on the same two objects as
        /// RedundancyPartnerAvailable.
        /// </summary>
        [Dependency(typeof(SystemSummaryStatusDependency), new string[] { "DIAGNOSIS", "^.Sk3DeviceInformation.INFORMATION" })]
        [VirtualDeviceParameter]
        [NoConstraints]
        [ConstantHelp("Sk3DeviceModel.Strings", "SystemSummaryStatus_Help", "e9d3d0d0-e479-419d-bdb8-6a3e52178ac7", "Shows the summary status of the system", "DeviceModel Parameter")]
        [ConstantLabel("Sk3DeviceModel.Strings", "SystemSummaryStatus", "10d333c6-2d53-4d60-9f54-a121129fda8d", "Summary Status", "DeviceModel Parameter")]
        public GenericNonExtendableEnumerationDataObject<SummaryStatus> SummaryStatus;
    }
}
