namespace PWID.Enumerations
{
    /// <summary>
    /// Return codes start at 1. DEFAULT (0) means no button was chosen.
    /// </summary>
    public enum QuaneVelEnumMessageReturn
    {
        ID_MSGRC_OK = 1,
        ID_MSGRC_CANCEL = 2,
        ID_MSGRC_ABORT = 3,
        ID_MSGRC_RETRY = 4,
        ID_MSGRC_IGNORE = 5,
        ID_MSGRC_YES = 6,
        ID_MSGRC_NO = 7,
        ID_MSGRC_DEFAULT = 0
    }
}
