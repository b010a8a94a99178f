/*
 * Log entry types numbered 0 to 4, from trace to error, with aliases that reuse those values.
 */
namespace PWID.Enumerations
{
    public enum QuaneVelEnumLogTyp
    {
        ID_LOG_TRACE,
        ID_LOG_COM,
        ID_LOG_DEBUG,
        ID_LOG_WARNING,
        ID_LOG_ERROR,

        // The same values under the names the callers use.
        ToolDebug = ID_LOG_DEBUG,
        ToolInformation = ID_LOG_TRACE,
        QUANEVEL_LOGTYP_INFORMATION = ID_LOG_TRACE,
        ToolCOMEvent = ID_LOG_COM,
        ToolWarning = ID_LOG_WARNING,
        ToolError = ID_LOG_ERROR,
        QUANEVEL_LOGTYP_ERROR = ID_LOG_ERROR,
        /// <summary>
        /// Function tracing maps to ID_LOG_DEBUG, not ID_LOG_TRACE, while ToolInformation and
        /// QUANEVEL_LOGTYP_INFORMATION map to trace.
        /// </summary>
        QUANEVEL_LOGTYP_FUNCTIONTRACING = ID_LOG_DEBUG,
        Failure = ID_LOG_ERROR
    }
}
