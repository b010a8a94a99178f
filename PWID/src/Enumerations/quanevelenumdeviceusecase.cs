/*
 * Names the device actions numbered 0 to 8 in declaration order, plus aliases that reuse those
 * values.
 */
namespace PWID.Enumerations
{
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
        ID_IS_GENERIC,

        // The same values under the names the callers use.
        Download = ID_DOWNLOAD,
        Upload = ID_UPLOAD,
        enumUpload = ID_UPLOAD,
        /// <summary>
        /// Online and OnlineConnection both equal ID_CONNECT, so a value matches every alias and
        /// ToString may return any of them.
        /// </summary>
        OnlineConnection = ID_CONNECT,
        Online = ID_CONNECT,
        FrameCommunication = ID_FRAMECOMMUNICTION,
        ReplaceDevice = ID_EXCHANGENODE,
        TopologyScanIdentify = ID_SCAN_UPLOAD,
        ShowAsGeneric = ID_IS_GENERIC
    }
}
