// Stand-in for the FDT 2 core library: Fdt.Frame.Ui, the progress display a frame offers DTMs.
namespace Fdt.Frame.Ui
{
    /// <summary>
    /// Called when the user asks to cancel the job a progress display shows.
    /// </summary>
    public delegate void CancelEventHandler();

    /// <summary>
    /// A progress display of the frame.
    /// </summary>
    public interface IProgressUi
    {
        void UpdateProgress(ProgressInfo progressInfo);
    }
}
