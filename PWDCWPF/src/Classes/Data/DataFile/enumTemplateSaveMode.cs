namespace PWDCWPF.Classes.Data.DataFile
{
    /// <summary>
    /// defines which device data is saved in a template file
    /// </summary>
    public enum enumTemplateSaveMode
    {
        /// <summary>
        /// Stored by name in the SaveMode attribute. Communication is the fallback for unreadable
        /// values.
        /// </summary>
        Communication = 0,
        CommunicationAndDevice = 1
    }
}
