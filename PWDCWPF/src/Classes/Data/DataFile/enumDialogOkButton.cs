namespace PWDCWPF.Classes.Data.DataFile
{
    /// <summary>
    /// Provides the possible values for the xml attribute NeedsDialogOkButton in CatalogueItem node of Default Device Catalogue Settings xml file.
    /// If NeedsDialogOkButton in active for a certain DeviceTypeManager the ok button in DTM will only activated after the user had changes data in dialog. This approach is needed for dtms which is handled by the bridge.
    /// If NeedsDialogOkButton is not set for DeviceTypeManager we could not define if dtm need enabled ok button after user has changed data or not. (aka Unkown)
    /// Some dtms are enabled without any change.
    /// </summary>
    public enum enumDialogOkButton
    {
        /// <summary>
        /// Unkown is 0, the default. A catalogue item gets it when the NeedsDialogOkButton
        /// attribute is missing. Needed is set only for YES and NotNeeded for any other value.
        /// </summary>
        Unkown,
        Needed,
        NotNeeded
    }
}
