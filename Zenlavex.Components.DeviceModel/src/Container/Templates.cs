/*
 * Groups reusable parameter definitions as nested types. The empty public constructor lets the
 * container be created without arguments.
 */
using Zenlavex.Components.DeviceModel.DataObjects;
using PrireLin.Frameworks.DataObjects;

namespace Zenlavex.Components.DeviceModel.Container
{
    /// <summary>
    /// This container contains templates for parameters.
    /// </summary>
    public class Templates : DataObjectContainerBase
    {
        /// <summary>
        /// generic ctor to allow template classes being generated
        /// </summary>
        public Templates()
        {
        }

        /// <summary>
        /// Declares no members: everything lives in its attributes. Its bits are named by
        /// ESystemDiagnosis, unlike the segment diagnosis fields, which use ESegmentDiagnosis.
        /// </summary>
        [ConstantLabel("Sk3DeviceModel.Strings", "SYSTEM_DIAGNOSIS", "bfef085d-bb81-4f20-9190-6a1955ee4476", "Diagnosis", "Device Model Parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "SYSTEM_DIAGNOSIS_Help", "9d4c20b6-fde3-4935-9455-9dc57b3863c8", "System Diagnosis Information", "Device Model Parameter")]       
        [DeviceParameter]
        [NoConstraints]
        [DynamicBitEnumerationEnum(typeof(ESystemDiagnosis))]        
        public class DiagnosisBitEnumeration : BitEnumerationDataObject
        {
        }
    }
}
