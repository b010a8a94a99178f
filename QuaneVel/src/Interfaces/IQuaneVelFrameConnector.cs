/*
 * Declares the contract the program uses to reach its hosting frame. It covers building windows
 * and window controls for a descriptor and user-interface type, and showing modal dialogs, message
 * boxes and progress. It also covers reporting non-modal progress, reading or setting the main
 * window state, and shutting down. Only signatures are declared here, so ordering and threading
 * rules rest with each implementation.
 */
using System.Collections.ObjectModel;
using System.Windows.Forms;
using PWID;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Interfaces;
using IxmeLix.WPF.Interfaces;
using IxmeLix5;
using System;

namespace QuaneVel.Interfaces
{
    public interface IQuaneVelFrameConnector
    {
        IQuaneVelWindow GetProgressWindow(string id, string invokeid, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, string title, IQuaneVelDescriptor src);
        IQuaneVelWindow GetWindowControl(IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType uityp, string uitypinfo, IQuaneVelControl pwctrl);
        IQuaneVelWindow GetWindow(IQuaneVelDescriptor source, QuaneVelEnumUserinterfaceType uityp, string uitypinfo, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, IQuaneVelControl pwctrl);
        enumMsgBoxResult MessageBox(string text, enumMsgBoxButtons buttons);
        bool ShowDialog(IQuaneVelWindow pwwnd);
        IQuaneVelWindow ShowWindow(AsyncResult<string> result, string invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType typ, string typinfo, IQuaneVelControl ctrl);
        void SetNonModalProgress(IQuaneVelDescriptor src, float progressvalue, string progressstatetext);
        bool ShowAsyncActionDialog(string title, ReadOnlyCollection<IQuaneVelAsyncActionProvider> actionlist);
        /// <summary>
        /// The progress dialog takes an asynchronous pair in Begin/End style: beginaction receives
        /// args, an AsyncCallback and a state object and returns an IAsyncResult, endaction turns
        /// that IAsyncResult into the returned object, and cancelaction returns a bool.
        /// </summary>
        object ShowProgressDialog(clsProgressWindowResources resources, Func<object[], AsyncCallback, object, IAsyncResult> beginaction, Func<IAsyncResult, object> endaction, Func<bool> cancelaction, object defresult, params object[] args);
        QuaneVelEnumMessageReturn ShowParameterChangedDialog();
        IQuaneVelCatalogueNode ShowSelectCatalogueNodeDialog(IQuaneVelProjectNode parentcataloguenode);
        QuaneVelEnumWindowState MainWindowState { get; set; }

        void Shutdown();
        string SingleMutexId { get; }
    }
}
