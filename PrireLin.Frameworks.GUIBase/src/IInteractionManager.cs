/*
 * Collects the user-facing services a component calls: delegate invocation, cursor handling,
 * common and custom dialogs, message boxes, coordinate conversion, DTM function calls and default
 * or cancel actions. These sit on top of the tooltip, message area and progress providers.
 */
namespace PrireLin.Frameworks.GUIBase
{
    using BrinoLin.Infrastructure.Localization;
    using PrireLin.Components.GUI.NativeControls;
    using PrireLin.Components.GUI.NativeControls.AdvancedTooltip;
    using PrireLin.Components.GUI.NativeControls.MessageArea;
    using PrireLin.Components.GUI.ShellControls.ModalDialogFramework;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    public interface IInteractionManager : ITooltipProvider, IMessageAreaProvider, IProgressInformationProvider
    {
        /// <summary>
        /// Takes a delegate and optional params arguments, in the same shape as Control.Invoke.
        /// </summary>
        void Invoke(Delegate method);
        void Invoke(Delegate method, params object[] args);
        void ResetCursor();
        /// <summary>
        /// Cursors are set per client object; the two-argument ResetCursor names the client and the
        /// cursor, while the parameterless one names neither.
        /// </summary>
        void ResetCursor(object client, Cursor cursor);
        void SetCursor(object client, Cursor cursor);
        /// <summary>
        /// Every show method returns void and reports its result through the closed-event delegate.
        /// Overloads are chosen by static type, so a FileDialog held in a CommonDialog variable
        /// reaches the CommonDialog overload.
        /// </summary>
        void ShowCommonDialog(FileDialog fileDialog, CommonDialogClosedEventHandler dialogClosedDelegate);
        void ShowCommonDialog(FolderBrowserDialog folderBrowserDialog, CommonDialogClosedEventHandler dialogClosedDelegate);
        void ShowCommonDialog(PrintDialog printDialog, CommonDialogClosedEventHandler dialogClosedDelegate);
        void ShowCommonDialog(PageSetupDialog pageSetupDialog, CommonDialogClosedEventHandler dialogClosedDelegate);
        void ShowCommonDialog(CommonDialog commonDialog, CommonDialogClosedEventHandler dialogClosedDelegate);
        void ShowCustomDialog(CustomDialogTemplate dialogTemplate, CustomDialogClosedEventHandler dialogClosedDelegate);
        void ShowCustomDialog(CustomDialogTemplate dialogTemplate, Point dialogLocation, CustomDialogClosedEventHandler dialogClosedDelegate);
        /// <summary>
        /// dialogLocation and forceFakeModal are optional extras, and each of the four combinations
        /// has its own overload.
        /// </summary>
        void ShowCustomDialog(CustomDialogTemplate dialogTemplate, bool forceFakeModal, CustomDialogClosedEventHandler dialogClosedDelegate);
        void ShowCustomDialog(CustomDialogTemplate dialogTemplate, Point dialogLocation, bool forceFakeModal, CustomDialogClosedEventHandler dialogClosedDelegate);
        void ShowFdtErrorMessage(LocalizedString title, LocalizedString description, DialogClosedEventHandler dialogClosedDelegate);
        void ShowFdtMessageBox(LocalizedString title, LocalizedString text, DialogClosedEventHandler dialogClosedDelegate);
        void ShowFdtMessageBox(LocalizedString title, LocalizedString text, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogClosedEventHandler dialogClosedDelegate);
        void ShowFdtMessageBoxSure(LocalizedString title, LocalizedString text, DialogClosedEventHandler dialogClosedDelegate);
        void ShowFdtMessageBoxSure(LocalizedString title, LocalizedString text, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBoxDefaultButton defaultButton, DialogClosedEventHandler dialogClosedDelegate);
        /// <summary>
        /// Converts either a point in childControl's coordinates or a screen point into base dialog
        /// coordinates.
        /// </summary>
        Point PointToBaseDialog(Control childControl, Point childCoordinates);
        Point PointToBaseDialog(Point screenCoordinates);

        void InvokeDtmFunction(string dtmFunctionName, params string[] functionParameters);

        bool ExecuteDefaultAction();
        bool ExecuteCancelAction();

        /// <summary>
        /// The three texts line up with the DataState values ValidModified, InvalidModified and
        /// Insecure; the outcome arrives through the SequenceResultDelegate.
        /// </summary>
        void EnsureUnmodifiedSession(SequenceResultDelegate unmodifySessionCompletedDelegate, LocalizedString title, LocalizedString textValidModified, LocalizedString textInvalidModified, LocalizedString textInsecure);
        void EnsureUnmodifiedSessionOnViewSwitch(SequenceResultDelegate unmodifySessionCompletedDelegate);

        bool ModalDialogsAllowed { get; set; }
    }
}
