namespace PWID.Enumerations
{
    /// <summary>
    /// Define diagnosis source of project node.
    /// </summary>
    public enum QuaneVelEnumProjectNodeDiagnosisSource
    {
        /// <summary>
        /// Powers of two, so sources can be combined as bits. 0 means none.
        /// </summary>
        NOT_AVAILABLE = 0,
        IDTM_SINGLE_DEVICE_DATA_ACCESS = 1,
        PROTOCOL = 2,
        DEVICE = 4,

    }
}
