// Stand-in for the FDT container runtime (OEMFDTContainer): the callback interfaces that the frame
// hands to the runtime (environment, GUI, log) and that the runtime calls back into.
using System;
using System.Globalization;
using OEMFDTContainer.Runtime.Callbacks;

namespace OEMFDTContainer.Runtime
{
    /// <summary>The frame's environment: project database and multi-user support.</summary>
    public interface IEnvironment
    {
        IDBAdapter2 Database { get; }
        IMultiUserEnvironment MultiUserEnvironment { get; }
    }

    /// <summary>Multi-user support of the frame (none here: the frame answers null).</summary>
    public interface IMultiUserEnvironment
    {
    }

    /// <summary>The frame's database in which the runtime keeps the project's DTM data.</summary>
    public interface IDBAdapter2 : IDisposable
    {
        /// <summary>Reads a stored stream, null when there is none.</summary>
        byte[] ReadData(string projectName, string id);
        /// <summary>Stores a stream under its id.</summary>
        void WriteData(string projectName, string id, byte[] data);
        /// <summary>Removes a stored stream.</summary>
        void DeleteData(string projectName, string id);
        /// <summary>The file in which the runtime keeps its DTM catalogue.</summary>
        string CatalogueFile { get; }
    }

    /// <summary>FDT 1.2 part of the frame's environment.</summary>
    public interface IEnvironmentFdt1
    {
        IEnvironmentCommChannelsFdt1 EnvironmentCommChannelsFdt1 { get; }
        ICustomBusAddressProviderFdt1 CustomBusAddressProviderFdt1 { get; }
        IDTMCallbackInterceptor CallbackInterceptor { get; }
    }

    /// <summary>Frame-owned communication channels for FDT 1.2 DTMs.</summary>
    public interface IEnvironmentCommChannelsFdt1
    {
    }

    /// <summary>Frame-provided bus addresses for FDT 1.2 DTMs.</summary>
    public interface ICustomBusAddressProviderFdt1
    {
    }

    /// <summary>Intercepts the calls of an FDT 1.2 DTM into its container.</summary>
    public interface IDTMCallbackInterceptor
    {
        Jigfdt.Fdt100.IFdtContainer GetEnvironment(string dtmId, Jigfdt.Fdt100.IFdtContainer fdtContainer);
        void SetStatemachine(IDTMStatemachineManipulator stateMachineManipulator);
    }

    /// <summary>Lets the frame drive the state machine of a DTM instance.</summary>
    public interface IDTMStatemachineManipulator
    {
    }

    /// <summary>Receives the runtime's log and audit trail events.</summary>
    public interface ILogEventListener
    {
        void LogEvent(LogEvent eventData);
        void NotifyAuditTrail(AuditTrailEvent eventData);
    }

    /// <summary>Kind of a log event.</summary>
    public enum LogEventTypeEnum
    {
        Info,
        Warning,
        Error,
        Debug
    }

    /// <summary>One log event of the runtime or of a DTM.</summary>
    public class LogEvent
    {
        public string Source { get; set; }
        public LogEventTypeEnum Type { get; set; }
        public string Message { get; set; }
        public string DtmId { get; set; }
    }

    /// <summary>One audit trail event of a DTM.</summary>
    public class AuditTrailEvent
    {
        public string DtmId { get; set; }
        public string Message { get; set; }
    }

    /// <summary>The user interface services of the frame.</summary>
    public interface IEnvironmentGui
    {
        string GetWindowCaption(string dtmId, string defaultCaption, bool defaultCaptionIsApplicationId);
        IEnvironmentDialog OpenDialog(string dtmId, string caption, bool captionIsApplicationId, bool sizable, IEnvironmentWindowCallback callback);
        DTMDialog.ResultMessageEnum ShowDialog(string dtmId, string text, string caption, DTMDialog.MessageButtonsEnum buttons, DTMDialog.MessageTypeEnum typ, DTMDialog.DefaultMessageButtonsEnum defaultButton, string helpFile, string helpContext);
        Fdt.Frame.Ui.IProgressUi ShowProgress(string dtmId, string caption, Fdt.Frame.Ui.CancelEventHandler cancelCallback);
        bool NotifyUiFunctionFailedToClose(string dtmId, Fdt.Dtm.Functions.UiFunction uiFunction, string dtmTag, bool unexpectedError);
        IEnvironmentWindow OpenWindow(string dtmId, string caption, string functionId, bool isDefaultOfflineWindow, bool isDefaultOnlineWindow, bool captionIsApplicationId, bool sizable, IEnvironmentWindowCallback callback);
    }
}

namespace OEMFDTContainer.Runtime.Callbacks
{
    /// <summary>The message box of a DTM: its buttons, types and results.</summary>
    public static class DTMDialog
    {
        public enum ResultMessageEnum { None, OK, Cancel, Abort, Retry, Ignore, Yes, No }
        public enum MessageButtonsEnum { Ok, OkCancel, AbortRetryIgnore, YesNoCancel, YesNo, RetryCancel }
        public enum MessageTypeEnum { None, Error, Question, Warning, Inform }
        public enum DefaultMessageButtonsEnum { OK, Cancel, Abort, Retry, Ignore, Yes, No }
    }

    /// <summary>A window that the frame opened for a DTM user interface.</summary>
    public interface IEnvironmentWindow
    {
    }

    /// <summary>A modal dialog that the frame opened for a DTM user interface.</summary>
    public interface IEnvironmentDialog : IEnvironmentWindow
    {
    }

    /// <summary>The DTM side of a frame window: its content and its closing.</summary>
    public interface IEnvironmentWindowCallback
    {
        /// <summary>The DTM's user interface to show in the window.</summary>
        System.Windows.Forms.Control Content { get; }

        /// <summary>Tells the DTM that the frame closed its window.</summary>
        void WindowClosed();
    }
}
