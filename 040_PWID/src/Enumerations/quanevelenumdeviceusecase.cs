namespace PWID.Enumerations
{
    /// <summary>
    /// Operations a device node can be asked to support.
    /// </summary>
    public enum QuaneVelEnumDeviceUseCase
    {
        ID_DOWNLOAD,
        ID_UPLOAD,
        ID_CONNECT,
        ID_DELETE,
        ID_VISIBLE,
        ID_FRAMECOMMUNICTION,
        ID_EXCHANGENODE,
        ID_SCAN_UPLOAD,
        ID_IS_GENERIC
    }
}
