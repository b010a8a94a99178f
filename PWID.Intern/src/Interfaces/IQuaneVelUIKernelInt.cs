/*
 * Declares what the internal UI kernel offers: an unload check, hosting an external control for a
 * descriptor, a parameter-changed dialog and the Windows Forms main window.
 */
namespace PWID.Intern.Interfaces
{
    using System.Windows.Forms;
    using PWID.Enumerations;
    using PWID.Interfaces;

    public interface IQuaneVelUIKernelInt
    {
        bool PrepareUnload();
        bool SetExternalControl(IQuaneVelDescriptor source, IQuaneVelControl ctrl);

        bool SupportsVisibleChannelsInProjectView { get; }
        QuaneVelEnumMessageReturn ShowParameterChangedDialog();
        IWin32Window MainWindow { get; }
    }
}
