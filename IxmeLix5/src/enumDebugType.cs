namespace IxmeLix5
{
    /// <summary>
    /// Kind of a text traced with PWDebug.ShowData; the values are PWDebug's PROT_ numbers. There
    /// is no warning level, so a warning is traced as information.
    /// </summary>
    public enum enumDebugType
    {
        DETAIL = PWDebug.PROT_TRACE,
        WARNING = PWDebug.PROT_INFO
    }
}
