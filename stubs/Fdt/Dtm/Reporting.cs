// Stand-in for the FDT 2 core library: Fdt.Dtm.Reporting, the tree of reports a DTM offers.
namespace Fdt.Dtm.Reporting
{
    public abstract class ReportItem
    {
    }

    /// <summary>
    /// A report, which may be tied to the function that produces it.
    /// </summary>
    public class ExecutableReport : ReportItem
    {
        public int? LinkedFunctionId { get; set; }
    }

    /// <summary>
    /// A group of reports and further groups.
    /// </summary>
    public class ReportGroup : ReportItem
    {
        public FdtList<ReportItem> ReportItems { get; set; }
    }
}
