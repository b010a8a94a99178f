/*
 * Adds the parameters that can only be read from a connected device to the segment parameters of
 * the offline container. These are the segment diagnosis bits, the device count, the last cycle
 * time and the highest retry count, plus a diagnosis for the backup device. The two summary status
 * fields are virtual: each is computed by SegmentSummaryStatusDependency from one of the diagnosis
 * fields and the master's segment count. Attributes give each field its localized label and help
 * text, and where present its unit or the enum that names its bits.
 */
using PrireLin.Frameworks.DataObjects;
using PrireLin.Frameworks.DataObjects.RulesAndDependencies;
using Zenlavex.Components.DeviceModel.DataObjects;

namespace Zenlavex.Components.DeviceModel.Container
{
    /// <summary>
    /// This container contains segment specific parameters
    /// </summary>
    public class OnlineSegmentContainer : OfflineSegmentContainer
    {
        /// <summary>
        /// The bits of this value are named by ESegmentDiagnosis. It is one of the two inputs of
        /// SummaryStatus below, so a change here feeds the summary status.
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "Diagnosis", "30679425-c629-43a9-8735-8a364b90125c", "Diagnosis", "SegmentParameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "Diagnosis_Help", "15d595a5-6940-49a7-874e-f936ade80a11", "Diagnosis information for this PA channel", "SegmentParameter")]
        [DynamicBitEnumerationEnum(typeof(ESegmentDiagnosis))]
        [NoConstraints]
        public BitEnumerationDataObject DIAGNOSIS;

        /// <summary>
        /// U8 object, so the count its type can hold is 0 to 255.
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "NumberOfDevices", "20da4a37-7555-4292-bd45-6d1adcd77525", "Number of devices", "SegmentParameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "NumberOfDevices_Help", "6c7a2bdc-37af-45ea-9f93-e1935137dc5d", "Number of devices at this segment", "SegmentParameter")]
        [NoConstraints]
        public U8DataObject NUMBER_OF_DEVICES;

        /// <summary>
        /// Unit is milliseconds. As a U16 the largest value it can carry is 65535 ms.
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "MbpCycleTime", "23f7fd26-e058-4c4d-962c-b586be327890", "PA cycle time", "SegmentParameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "MbpCycleTime_Help", "f9d41951-d709-4637-818b-74cc75e89f4a", "Last cycle time of the PA segment", "SegmentParameter")]
        [ConstantUnit(PrireLin.Services.Units.UnitEnum.Time_MilliSecond)]
        [NoConstraints]
        public U16DataObject MBP_CYCLE_TIME;

        /// <summary>
        /// Maximum retries seen in the last MBP cycle, held in one byte (0 to 255).
        /// </summary>
        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "MaxRetries", "ced0416f-a5f0-4a06-b0b3-75ae7c7de985", "Max. used retries", "SegmentParameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "MaxRetries_Help", "011055c8-a84e-4b59-9601-06e588bbf392", "Max. number of used retries in last MBP cycle", "SegmentParameter")]
        [NoConstraints]
        public U8DataObject MAX_RETRIES_IN_LAST_CYCLE;



        #region Local DeviceModel Parameter

        //Receipt R:

        [DeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "R_Diagnosis", "0e70c48e-5f57-46c6-991d-1c5460ee5ca1", "Diagnosis (R)", "SegmentParameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "R_Diagnosis_Help", "53fe46a7-45d4-437a-b59b-703b4c973be0", "Diagnosis information for PA channel of backup device", "SegmentParameter")]
        [DynamicBitEnumerationEnum(typeof(ESegmentDiagnosis))]
        [NoConstraints]
        public BitEnumerationDataObject R_DIAGNOSIS;

        #endregion Local DeviceModel Parameter

        #region VirtualDeviceParameter

        /// <summary>
        /// The value is not read from the device. SegmentSummaryStatusDependency derives it from
        /// this container's DIAGNOSIS and from NUM_MBP_SEGMENTS. NUM_MBP_SEGMENTS is reached by a
        /// path beginning with "^" rather than a field of this class, so the container must sit
        /// where that path resolves.
        /// </summary>
        [VirtualDeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "SegmentSummaryStatus", "5958a2c2-f8de-4a21-9f71-d136e9e07fa6", "Summary Status", "DeviceModel Parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "SegmentSummaryStatus_Help", "da2bfc90-d3fa-49af-88a0-a7b2049ec919", "Shows the summary status of the segment", "DeviceModel Parameter")]   
        [DependencyAttribute(
        typeof(SegmentSummaryStatusDependency), "DIAGNOSIS",
        "^.MbpMasterSettings.NUM_MBP_SEGMENTS")]        
        [NoConstraints]
        public GenericNonExtendableEnumerationDataObject<PrireLin.DataTypes.ENamurStatus> SummaryStatus;



        /// <summary>
        /// Same dependency type as SummaryStatus but fed with R_DIAGNOSIS, so it reflects the
        /// backup device's channel. Its label and help keys match SummaryStatus and only the GUIDs
        /// differ, so both fields show the same text.
        /// </summary>
        [VirtualDeviceParameter]
        [ConstantLabel("Sk3DeviceModel.Strings", "SegmentSummaryStatus", "aafa6875-da47-4bb1-8cd6-6554a9b8e7c9", "Summary Status", "DeviceModel Parameter")]
        [ConstantHelp("Sk3DeviceModel.Strings", "SegmentSummaryStatus_Help", "860a9949-315d-44ea-8064-2d442f272e5f", "Shows the summary status of the segment", "DeviceModel Parameter")]
        [DependencyAttribute(
        typeof(SegmentSummaryStatusDependency), "R_DIAGNOSIS",
        "^.MbpMasterSettings.NUM_MBP_SEGMENTS")]
        [NoConstraints]

        public GenericNonExtendableEnumerationDataObject<PrireLin.DataTypes.ENamurStatus> R_SummaryStatus;

        #endregion VirtualDeviceParameter
    }
}
