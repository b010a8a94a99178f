// Stand-in for the FDT 2 core library: Fdt.Dtm.Functions (the functions a DTM offers, their
// result and the standard action ids).
namespace Fdt.Dtm.Functions
{
    /// <summary>
    /// The standard actions a DTM user interface may offer.
    /// </summary>
    public enum StandardActionId
    {
        Ok,
        Cancel,
        Help
    }

    /// <summary>
    /// A function a DTM offers, known by its id.
    /// </summary>
    public class ExecutableFunction
    {
        public int FunctionId { get; set; }
    }

    /// <summary>
    /// A function that opens a user interface.
    /// </summary>
    public class UiFunction : ExecutableFunction
    {
    }

    /// <summary>
    /// The result a finished function reports.
    /// </summary>
    public class FunctionResult
    {
    }
}
