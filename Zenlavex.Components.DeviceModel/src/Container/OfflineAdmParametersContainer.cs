/*
 * Holds the offline-editable ADM settings: an observer switch, a bus retry count and a tag, each
 * requiring capability 1UL. DMA_OBSERVER_ENABLE is shown as a Boolean through a U8-to-Boolean
 * device filter, carries a MayFail context entry and asks for an implicit read after each write.
 * DIAGBRIDGE_RETRIES defaults to 3. DAWritableWhenAdmIsEnabledDependency listens to
 * DMA_OBSERVER_ENABLE and copies its value into TAG's DA writability, so the tag can only be
 * edited while the observer is switched on.
 */
using BrinoLin.BasicDataTypes;

using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.Framework;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using PrireLin.Services.Implementation.Application.Communication;
using DeviceModelCommunicationService = PrireLin.Services.Implementation.Application.Communication.DeviceModelCommunicationService;

namespace Zenlavex.Components.DeviceModel.Container {
    /// <summary>
    /// Contains the ADM parameters which are offline-modifiable
    /// </summary>
    public class OfflineAdmParametersContainer : DataObjectContainerBase {
        /// <summary>
        /// Stored on the device as a U8; the filter converts it to and from the Boolean shown here.
        /// </summary>
        [DynamicHelp("Sk3DeviceModel.Strings", "AdmObserverEnable_Help", "c8980187-f4ed-4376-b4a8-24bcb1173bfe", "Enables mapping of ADM alarms to devices diagnosis information", "System device model parameter")]
        [ConstantLabel("Sk3DeviceModel.Strings", "AdmObserverEnable", "93318f54-76fb-4127-8270-9f81ca7a762a", "ADM Alarm Observer", "System device model parameter")]
        [ConstantDeviceFilter(typeof(PrireLin.Frameworks.DataObjects.Filters.U8ToBoolean))]
        [ConstantContextEntry("MayFail", true)]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OfflineFast)]
        [DAWritable()]
        [DeviceParameterWritable(ImplicitReadAfterWrite = true)]
        [NoConstraints()]
        [RequiredCapabilities (1UL)]
        [Persistent()]
        public BooleanDataObject DMA_OBSERVER_ENABLE;

        [ConstantHelp("Sk3DeviceModel.Strings", "DiagBridgeRetries_Help", "b5137cfc-47ed-445f-9367-cd949e7cbb24", "Number of retries to perform on ADM bus", "Device Model Parameter")]
        [ConstantLabel("Sk3DeviceModel.Strings", "DiagBridgeRetries", "e6804b5e-cd5b-4af3-9764-5d92421ff655", "ADM Bus Retries", "Device Model Parameter")]
        [ConstantU8Default((byte)3)]
        [ConstantContextEntry("RefreshType", DeviceModelCommunicationService.CommunicationContext.RefreshType.OfflineFast)]
        [DeviceParameterWritable()]
        [DAWritable()]
        [NoConstraints()]
        [RequiredCapabilities (1UL)]
        [Persistent()]
        public U8DataObject DIAGBRIDGE_RETRIES;

        /// <summary>
        /// Allowed characters are letters, digits, parentheses, underscore, hyphen and dollar sign,
        /// and the length must be 1 to 32.
        /// </summary>
        [ConstantHelp("Sk3DeviceModel.Strings", "AdmTag_Help", "6f6d6707-0f9e-4bda-822a-cff64f6b6dba", "Tag of the ADM", "System device model parameter")]
        [ConstantLabel("Sk3DeviceModel.Strings", "AdmTag", "4c9c6ac6-ded2-460a-a602-115f64900fdd", "ADM Tag", "System device model parameter")]
        [ConstantStringValidationRegex(@"[A-Za-z0-9()_\-$]*", 1, 32)]
        [DAWritable()]
        [Dependency(typeof(DAWritableWhenAdmIsEnabledDependency), "DMA_OBSERVER_ENABLE")]
        [NoConstraints()]
        [RequiredCapabilities(1UL)]
        public StringDataObject TAG;
    }

    /// <summary>
    /// Makes the data object it is attached to DA-writable exactly when its first argument, a
    /// Boolean, is true.
    /// </summary>
    internal class DAWritableWhenAdmIsEnabledDependency : ArgumentListeningDependencyBase {
        /// <summary>
        /// Requires the first argument to be a BooleanDataObject, because Calculate casts it with
        /// as and reads Value from the result.
        /// </summary>
        public override void PerformDbCChecks() {
            BrinoLin.Infrastructure.DesignByContract.DbC.Require(this,
                Arguments [0] is BooleanDataObject,
                "Arguments[0] must be EnumerationDataObjectBase"
            );
        }
        /// <summary>
        /// True makes the owning data object writable and false locks it. The sender parameter is
        /// not used.
        /// </summary>
        public override void Calculate(object sender) {
            ((IDataObjectStateWritable)DataObject).IsDAWritable = (Arguments [0] as BooleanDataObject).Value;
        }
    }
}
