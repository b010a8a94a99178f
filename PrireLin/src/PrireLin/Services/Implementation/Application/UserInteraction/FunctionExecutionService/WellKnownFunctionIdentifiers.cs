namespace PrireLin.Services.Implementation.Application.UserInteraction.FunctionExecutionService
{
    /// <summary>
    /// These strings are used as identifiers; changing one breaks any caller that sends or compares
    /// the old text.
    /// </summary>
    public class WellKnownFunctionIdentifiers
    {
        /// <summary>
        /// Command to upload device data from a device. 
        /// </summary>
        public const string Upload = "Upload";

        /// <summary>
        /// Command to download device data to a device.
        /// </summary>
        public const string Download = "Download";

        /// <summary>
        /// Command for license update procedure
        /// </summary>
        public const string Licensing = "Licensing";

        /// <summary>
        /// Command to switch to recovery state (switches the device in a mode where the device still listens for firmware download)
        /// </summary>
        public const string ToggleServiceMode = "ToggleServiceMode";

        /// <summary>
        /// Command to crash the device and switch to recovery state (switches the device in a mode where the device still listens for firmware download)
        /// </summary>
        public const string CrashDTM = "CrashDTM";

        /// <summary>
        /// Gets parameters for an online device model
        /// </summary>
        public const string GetOnlineDeviceModelParameter = "GetOnlineDeviceModelParameter";

        /// <summary>
        /// Read one device parameter 
        /// </summary>
        public const string ReadDeviceParameter = "ReadDeviceParameter";

        ///<summary>
        /// Command to initiate firmware download.</summary>
        public const string FirmwareUpdate = "FirmwareUpdate";
    }
}
