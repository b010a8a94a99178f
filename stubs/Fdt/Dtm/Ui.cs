// Stand-in for the FDT 2 core library: Fdt.Dtm.Ui, the standard and application specific actions
// a DTM user interface offers to the frame's action area.
using Fdt.Dtm.Functions;

namespace Fdt.Dtm.Ui
{
    public class StandardActionItem
    {
        public StandardActionId ActionId { get; set; }

        public bool Enabled { get; set; }
    }

    public class ApplicationSpecificActionItem
    {
        public int ActionId { get; set; }

        public string Label { get; set; }

        public bool Enabled { get; set; }
    }

    public delegate void StandardActionItemSetChangedHandler(FdtList<StandardActionItem> newActionItemSet);

    public delegate void ApplicationSpecificActionHandler(FdtList<ApplicationSpecificActionItem> newActionItemSet);

    /// <summary>
    /// The standard actions of a DTM user interface; the set may change while it is open.
    /// </summary>
    public interface IStandardActions
    {
        FdtList<StandardActionItem> ActionItemSet { get; }

        event StandardActionItemSetChangedHandler StandardActionItemSetChanged;

        void InvokeStandardAction(StandardActionId actionId);
    }

    /// <summary>
    /// The DTM's own actions of a user interface, known by their ids.
    /// </summary>
    public interface IApplicationSpecificActions
    {
        FdtList<ApplicationSpecificActionItem> ApplicationSpecificActionItemSet { get; }

        event ApplicationSpecificActionHandler ApplicationSpecificActionItemSetChanged;

        void InvokeApplicationSpecificAction(int actionId);
    }
}
