/*
 * Contract exposing one settable flag that turns Dtm developer mode on or off.
 */
namespace WELMELOR.WebUIHost
{
    public interface IDtmWebUiOptions
    {
        bool IsDtmDeveloperMode { get; set; }
    }
}
