namespace IxmeLix5
{
    /// <summary>
    /// Trace levels under the names WELMELOR passes to PWDebug.ShowData: flow status is traced.
    /// </summary>
    public static class eDebugLevel
    {
        public const int eFlowStatusDbg = PWDebug.PROT_TRACE;
    }

    /// <summary>
    /// Error kinds under the names WELMELOR passes to PWDebug.ShowData: an error is logged as one.
    /// </summary>
    public static class enumErrorTyp
    {
        public const int error = PWDebug.PROT_ERROR;
    }
}
