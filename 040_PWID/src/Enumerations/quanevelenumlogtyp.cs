namespace PWID.Enumerations
{
    /// <summary>
    /// Log levels in increasing order of severity, from trace to error.
    /// </summary>
    public enum QuaneVelEnumLogTyp
    {
        ID_LOG_TRACE,
        ID_LOG_COM,
        ID_LOG_DEBUG,
        ID_LOG_WARNING,
        ID_LOG_ERROR
    }
}
