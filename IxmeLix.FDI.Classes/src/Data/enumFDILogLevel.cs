/*
 * NotSet comes first, so a level that was never assigned defaults to it.
 */
namespace IxmeLix.FDI.Classes.Data
{
    public enum enumFDILogLevel
    {
        NotSet,
        Invalid,
        Error,
        Warn, 
        Info, 
        Debug
    }
}
