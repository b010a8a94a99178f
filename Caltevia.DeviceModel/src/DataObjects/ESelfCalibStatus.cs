/*
 * Lists the outcomes of the device's initialization run, from not executed and running through
 * success, cancellation, failure to start and failure during execution. The label of each entry
 * carries the whole message, while every help text is empty. Values are not contiguous: beside 0
 * to 5, the detailed failures use larger values whose low four bits repeat their general entry.
 */
using PrireLin.Infrastructure.Helper;

namespace Caltevia.DeviceModel.DataObjects
{
    public enum ESelfCalibStatus
    {
        /// <summary>
        /// NotExecuted is 0, so default(ESelfCalibStatus) reports that no run has happened.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotExecuted.Label", "64165374-ed47-42ca-ab4b-e723a1d38fd6", "Not executed yet", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotExecuted.Help", "14044338-8336-497c-99d6-4bfda23b1c09", "", ".")]
        NotExecuted = 0,
        /// <summary>
        /// Running's label itself warns that the run may take several minutes; as in every entry
        /// here, the help string is empty.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.Running.Help", "69d824db-d740-4a03-9a2e-185aaa73f9ca", "", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.Running.Label", "26d8e4f6-67ed-497f-9cc5-988a2fd56b0d", "Initialization run in progress. This may take several minutes...", ".")]
        Running = 1,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.Successful.Label", "6f0db287-90b2-4384-bf54-a40d67b149e3", "Successfully completed", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.Successful.Help", "0a7ae196-22ff-40b7-a37d-a4b3545eab8c", "", ".")]
        Successful = 2,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.Canceled.Label", "c4d928ea-a5ce-42f7-ae06-58e1062d524c", "Canceled", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.Canceled.Help", "71b55fc5-d93f-4d98-be1a-489a7c3e3e02", "", ".")]
        Canceled = 3,
        /// <summary>
        /// NotStartedGeneral is 4, and each detailed not-started value keeps 4 in its low four
        /// bits: 20 is 0x14, 36 is 0x24, 52 is 0x34 and 68 is 0x44, so value &amp; 0x0F gives 4 for
        /// all of them.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedGeneral.Label", "3a0a511c-e7d2-46c4-b2c5-6a266981043d", "Initialization run could not be started", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedGeneral.Help", "303c1848-abca-458c-8713-f6e4dde18f35", "", ".")]
        NotStartedGeneral = 4,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedWrongValvePosition.Label", "180e5dad-f9cd-491e-8352-9bdde35634b2", "Initialization run could not be started: valve is not in final position.", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedWrongValvePosition.Help", "216db9ca-0392-477e-96c6-f2bad473d4bf", "", ".")]
        NotStartedWrongValvePosition = 20,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedValveMoving.Label", "c58ce7a5-4c69-419d-8eca-4f05c2437fa0", "Initialization run could not be started: valve is currently moving.", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedValveMoving.Help", "e17bcdf5-fb30-4c5c-9d09-57346294a200", "", ".")]
        NotStartedValveMoving = 36,
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedElecError.Label", "06b8e293-3700-4a30-8264-80b5a1c01bb6", "Initialization run could not be started: wire error (lead short circuit/lead breakage) detected.", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedElecError.Help", "68f548d8-0402-498e-a9a7-ca15d0be16ba", "", ".")]
        NotStartedElecError = 52,
        /// <summary>
        /// This is the highest not-started value listed; a value such as 84 (0x54) would cast to an
        /// unnamed enum value matching no entry.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedWrongBlockMode.Label", "99da8f0e-8caa-4a86-b946-b14d2097c7a8", "Initialization run could not be started: channel is not set to 'Manual' mode.", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.NotStartedWrongBlockMode.Help", "69721e1b-7ce9-4162-997e-dcbbf23e2fc5", "", ".")]
        NotStartedWrongBlockMode = 68,
        /// <summary>
        /// ErrorDuringExecution is 5 but sits after the not-started entries, so source order here
        /// follows the groups, not numeric order.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorDuringExecution.Help", "7718fa1d-6b64-451e-959b-9476fef6d4ea", "", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorDuringExecution.Label", "f788bdc5-ef84-4f8d-802f-815e23973e77", "Failure during execution", ".")]
        ErrorDuringExecution = 5,
        /// <summary>
        /// The detailed execution failures keep 5 in their low four bits: 21 is 0x15, 37 is 0x25,
        /// 53 is 0x35, 69 is 0x45 and 85 is 0x55, so value &amp; 0x0F gives 5 for each.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorUnexpectedSensorValues.Label", "5fc5f376-bcf0-4cfd-9b95-d0cbb29ff697", "Failure during execution: unexpected sensor values.", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorUnexpectedSensorValues.Help", "0d1d8e24-4728-4136-9514-2085d571823a", "", ".")]
        ErrorUnexpectedSensorValues = 21,
        /// <summary>
        /// The one minute limit here and the three minute transit limit appear only in label text;
        /// nothing in this enum enforces them.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorInvalidBreakTime.Label", "75221851-fba6-4429-ac27-cdbebb697bbf", "Failure during execution: unexpected long breakaway time (>1 minute).", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorInvalidBreakTime.Help", "f0ecdb87-2a78-4637-a693-7c8ba67e4cb8", "", ".")]
        ErrorInvalidBreakTime = 37,
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorInvalidTravelTime.Help", "238fb2d2-2332-4fad-8d83-e3d1f647b171", "", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorInvalidTravelTime.Label", "2759556c-802d-4de9-a352-1710130db33a", "Failure during execution: unexpected long transit time (>3 minutes).", ".")]
        ErrorInvalidTravelTime = 53,
        /// <summary>
        /// This entry and NotStartedElecError share the wire error wording but sit in different
        /// groups: 52 has low bits 4 and 69 has low bits 5.
        /// </summary>
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorElecError.Label", "61a47f25-3ea6-4d4f-9959-b8927b41cdf4", "Failure during execution: wire error (lead short circuit/lead breakage) detected.", ".")]
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorElecError.Help", "92b89d70-6a59-4a00-a8b1-f84bac2d924e", "", ".")]
        ErrorElecError = 69,
        /// <summary>
        /// ErrorStartPosNotReached, 85, is the highest value; its label states the four minute
        /// limit.
        /// </summary>
        [EnumEntryHelp("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorStartPosNotReached.Help", "d899e4fb-9f82-4e7b-907e-91c3ceeaf00e", "", ".")]
        [EnumEntryLabel("Caltevia.DeviceModel.Strings", "ESelfCalibStatus.ErrorStartPosNotReached.Label", "ef4aa496-2bfa-4b16-8976-1df1aa54a299", "Failure during execution: mechanical fail-safe position not reached within four minutes.", ".")]
        ErrorStartPosNotReached = 85,
    }
}
