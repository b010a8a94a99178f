/*
 * Lists the results a message box can return, valued 1 to 7, with ID_MSGRC_DEFAULT as 0, so an
 * unset field reads as DEFAULT.
 */
namespace PWID.Enumerations
{
    public enum QuaneVelEnumMessageReturn
    {
        ID_MSGRC_OK = 1,
        ID_MSGRC_CANCEL = 2,
        ID_MSGRC_ABORT = 3,
        ID_MSGRC_RETRY = 4,
        ID_MSGRC_IGNORE = 5,
        ID_MSGRC_YES = 6,
        ID_MSGRC_NO = 7,
        ID_MSGRC_DEFAULT = 0,

        // The same values under the names the callers use.
        OK = ID_MSGRC_OK,
        /// <summary>
        /// Aliases share their value, so ToString on such a value may return any of its names, and
        /// a switch cannot list two aliases of one value.
        /// </summary>
        Ok = ID_MSGRC_OK,
        Okay = ID_MSGRC_OK,
        Cancel = ID_MSGRC_CANCEL,
        IDCANCEL = ID_MSGRC_CANCEL,
        enumCancel = ID_MSGRC_CANCEL,
        Abort = ID_MSGRC_ABORT,
        Retry = ID_MSGRC_RETRY,
        Ignore = ID_MSGRC_IGNORE,
        QuaneVelMRIgnore = ID_MSGRC_IGNORE,
        Yes = ID_MSGRC_YES,
        enumYes = ID_MSGRC_YES,
        PW_MSGBOX_RESULT_YES = ID_MSGRC_YES,
        No = ID_MSGRC_NO,
        VBNo = ID_MSGRC_NO,
        enumNo = ID_MSGRC_NO
    }
}
