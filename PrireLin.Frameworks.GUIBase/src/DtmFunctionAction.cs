/*
 * Kinds of change to a DTM function; None, at 0, is the default.
 */
namespace PrireLin.Frameworks.GUIBase
{
    public enum DtmFunctionAction
    {
        None,
        Added,
        Changed,
        Removed
    }
}
