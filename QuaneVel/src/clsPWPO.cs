/*
 * Implements the UI kernel interfaces as pairs of Begin and End methods around private Action
 * methods. A Begin method packs its arguments and a new AsyncResult into an ActionParameterResult
 * object and gives it to AsyncResultFactory.StartAction, most of them together with
 * GUIThreadInvoker, which is this object. The Action method unpacks that state, lets the Valid
 * event veto, does the work, raises the matching event and completes the AsyncResult with a value
 * or an exception, which the End method reads back. The add-in dictionary and the window list are
 * shared state, each locked on its own instance.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using QuaneVel.Interfaces;
using PWID;
using PWID.Enumerations;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix.WPF.Interfaces;
using IxmeLix5;

namespace QuaneVel
{
    /// <summary>
    /// UI kernel object. It keeps the add-in list and the list of open windows, raises a Valid
    /// event before and an Action event after each UI operation, and sends GUI work through
    /// InstanceCommunicationWindow.
    /// </summary>
    public partial class clsPWPO : clsPWBase, IQuaneVelUIKernelInt, IQuaneVelUIKernel, IQuaneVelUIKernel2, IQuaneVelUIKernelAction, IPWLanguage, 
        IQuaneVelProgramParameter2, IQuaneVelGUIThreadInvoker
    {
        /// <summary>
        /// Keyed by add-in descriptor Id. Every access locks the dictionary instance itself.
        /// </summary>
        private Dictionary<string, clsAddinWrapper> m_AddinList;

        /// <summary>
        /// Created in the constructor and set to null by a successful Dispose, together with
        /// m_WindowCol.
        /// </summary>
        private clsCollection m_NonModalProgressCol;

        /// <summary>
        /// Every window registered through AddWindow and not yet removed. Access locks the list
        /// instance itself, and the field is null after a successful Dispose.
        /// </summary>
        private List<IQuaneVelWindow> m_WindowCol;

        /// <summary>
        /// Set on the first InitializedFinished call, so InitialiseFinishedEvent fires once even
        /// though the add-ins are reloaded on every call.
        /// </summary>
        private bool m_OnInitializedFinishedCalled = false;

        private IQuaneVelSystemInformation m_SystemInformation = null;

        private clsQuaneVelApplication m_PWApp = null;

        /// <summary>
        /// Passed in by the constructor; used for dialogs, windows, message boxes and the progress
        /// dialog that the synchronous actions run in.
        /// </summary>
        private IQuaneVelFrameConnector m_FrameConnector = null;

        /// <summary>
        /// Backing delegates of the events declared below. Each name is the event name plus
        /// 'Event', except PrepareUIKernelUnloadEvent and SetExternalProgressWindowEvent, which
        /// back PrepareUIKernelUnload and SetExternalProgressWindow. The raisers read a field once,
        /// into a local or through ?., so a handler list that changes during a call does not affect
        /// that raise.
        /// </summary>
        private EventHandler<QuaneVelEventActionProgramParameterArgs> SetParameterEventEvent;

        private EventHandler<QuaneVelEventProgramParameterValidArgs> SetParameterValidEventEvent;

        private EventHandler<QuaneVelEventSetExternalControlArgs> SetExternalControlEventEvent;

        private EventHandler<QuaneVelEventActionShowWindowArgs> ShowModalWindowEventEvent;

        private EventHandler<QuaneVelEventShowWindowValidArgs> ShowModalWindowValidEventEvent;

        private EventHandler<QuaneVelEventSetExternalProgressWindowArgs> SetExternalProgressWindowEvent;

        private EventHandler<QuaneVelEventActionShowProgressWindowArgs> ShowProgressWindowEventEvent;

        private EventHandler<QuaneVelEventShowProgressWindowValidArgs> ShowProgressWindowValidEventEvent;

        private EventHandler<QuaneVelEventCancelBaseArgs> PrepareUIKernelUnloadEvent;

        private EventHandler<QuaneVelEventBaseArgs> InitialiseFinishedEventEvent;

        private EventHandler<QuaneVelEventProgressArgs> ProgressEventEvent;

        private EventHandler<QuaneVelEventActionProjectNodeArgs> ShowDeviceMenuEventEvent;

        private EventHandler<QuaneVelEventActionShowMessageBoxArgs> ShowMessageBoxEventEvent;

        private EventHandler<QuaneVelEventShowMessageBoxValidArgs> ShowMessageBoxValidEventEvent;

        private EventHandler<QuaneVelEventActionShowProgressWindowArgs> ShowNonModalProgressWindowEventEvent;

        private EventHandler<QuaneVelEventShowProgressWindowValidArgs> ShowNonModalProgressWindowValidEventEvent;

        private EventHandler<QuaneVelEventActionPlantNodeArgs> ShowPlantNodeMenuEventEvent;

        private EventHandler<QuaneVelEventActionShowWindowArgs> ShowWindowEventEvent;

        private EventHandler<QuaneVelEventShowWindowValidArgs> ShowWindowValidEventEvent;

        private EventHandler<QuaneVelEventSingleInstanceReloadedArgs> SingelInstanceReloadedEventEvent;

        private EventHandler<QuaneVelEventActionStartAsyncActionArgs> StartAsyncActionEventEvent;

        private EventHandler<QuaneVelEventWindowArgs> WindowLoadEventEvent;

        private EventHandler<QuaneVelEventWindowArgs> WindowUnloadEventEvent;

        private EventHandler<QuaneVelEventActionBaseArgs> DoProjectNodeActionEventEvent;

        private EventHandler<QuaneVelEventActionProjectNodeArgs> ExchangeProjectNodeEventEvent;

        private delegate void ShowDevicePopupDelegate(AsyncResult<bool> ar, IQuaneVelProjectNode node);

        private delegate DialogResult ShowMessageBoxDelegate(Form parent, string msg, string title, MessageBoxButtons style, MessageBoxIcon icon, MessageBoxDefaultButton defbutton, MessageBoxOptions options);

        private delegate void ShowPlantPopupDelegate(AsyncResult<bool> ar, IQuaneVelPlantNode node);

        private delegate void ShowWindowDelegate(Form parent, Form frm);

        /// <summary>
        /// Registers with MainLanguage so language changes reach Update. Dispose removes the
        /// registration again.
        /// </summary>
        public clsPWPO(IQuaneVelSystemInformation systeminformation, clsQuaneVelApplication pwapp, IQuaneVelFrameConnector frameconnector)
        {
            // Starts empty; InitializedFinished later replaces the whole dictionary with the
            // loaded add-ins.
            m_AddinList = new Dictionary<string, clsAddinWrapper>();
            m_OnInitializedFinishedCalled = false;
            m_SystemInformation = null;
            m_PWApp = null;
            m_FrameConnector = null;
            m_SystemInformation = systeminformation;
            m_PWApp = pwapp;
            m_FrameConnector = frameconnector;
            m_WindowCol = new List<IQuaneVelWindow>();
            m_NonModalProgressCol = new clsCollection();
            modGlobalVariables.MainLanguage.Add(this);
        }

        /// <summary>
        /// The window and progress collections are cleared only when cleanup succeeded or disposing
        /// is false. WindowCollection returns an empty list once m_WindowCol is null.
        /// </summary>
        protected override bool Dispose(bool disposing)
        {
            bool dispose;
            bool result = false;
            // Managed cleanup runs in a fixed order: the PWDebug entry, the language registration,
            // then the project handler. An exception at any step skips the steps after it and
            // leaves result false.
            if (disposing)
            {
                try
                {
                    PWDebug.RemoveDescriptorObject(this);
                    modGlobalVariables.MainLanguage.Remove(this);
                    // The handler was attached in Initialize. It is detached only when the kernel
                    // and its project still exist.
                    if ((modGlobalVariables.SOLRIREL != null) && (modGlobalVariables.SOLRIREL.Project != null))
                    {
                        modGlobalVariables.SOLRIREL.Project.RemoveProjectNodeEvent -= Project_RemoveProjectNode;
                    }

                    result = true;
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    PWDebug.ShowException(exc);
                    ProjectData.ClearProjectError();
                }
            }
            else
            {
                result = true;
            }

            // After a failed cleanup the collections are kept, so WindowCollection and the window
            // methods go on working on the existing lists.
            if (result)
            {
                m_WindowCol = null;
                m_NonModalProgressCol = null;
            }

            dispose = result;
            return dispose;
        }

        /// <summary>
        /// Shows a window modally over MainForm. A frmUiWindow always yields false here. A plain
        /// Form yields true for any result except None and is disposed afterwards. Any other window
        /// goes to the frame connector. Exceptions are logged and give false.
        /// </summary>
        private bool ShowDialog(IQuaneVelWindow pwnd)
        {
            bool result = false;
            try
            {
                PWDebug.TraceIn();
                // Tested before Form, so a frmUiWindow never takes the plain-Form branch and is
                // not disposed here.
                if (pwnd is frmUiWindow)
                {
                    ((frmUiWindow)pwnd).ShowDialog(modGlobalVariables.MainForm);
                }
                else if (pwnd is Form)
                {
                    try
                    {
                        // Only None counts as failure: a form closed with Cancel or No still gives
                        // true.
                        result = ((Form)pwnd).ShowDialog(modGlobalVariables.MainForm) != DialogResult.None;
                    }
                    catch (Exception exc)
                    {
                        ProjectData.SetProjectError(exc);
                        // Rethrown so the finally block still disposes the form, and the outer
                        // handler logs it.
                        throw exc;
                    }
                    finally
                    {
                        ((Form)pwnd).Dispose();
                    }
                }
                else
                {
                    // Anything that is not a form is shown by the frame connector, and its answer
                    // is returned as it is.
                    result = m_FrameConnector.ShowDialog(pwnd);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Replaces an existing entry with the same Id, so a reloaded add-in takes the place of the
        /// old one.
        /// </summary>
        internal void AddinListAdd(clsAddinWrapper addinwrapper)
        {
            // The lock object is read into a local first, so Monitor.Exit releases the same
            // instance that Monitor.Enter took even if m_AddinList is replaced meanwhile. Every
            // add-in and window accessor in this class uses the same pattern.
            Dictionary<string, clsAddinWrapper> addinListLock = m_AddinList;
            Monitor.Enter(addinListLock);
            try
            {
                // Remove followed by Add gives the same end state as the indexer setter: with a
                // wrapper already stored under id X, the new wrapper replaces it and the count
                // stays the same.
                if (m_AddinList.ContainsKey(addinwrapper.AddinDesc.Id))
                {
                    m_AddinList.Remove(addinwrapper.AddinDesc.Id);
                }

                m_AddinList.Add(addinwrapper.AddinDesc.Id, addinwrapper);
            }
            finally { Monitor.Exit(addinListLock); }
        }

        internal void AddinListRemove(string id)
        {
            Dictionary<string, clsAddinWrapper> addinListLock = m_AddinList;
            Monitor.Enter(addinListLock);
            try
            {
                // An id that is not present is ignored, so removing the same id twice throws
                // nothing.
                if (m_AddinList.ContainsKey(id))
                {
                    m_AddinList.Remove(id);
                }
            }
            finally { Monitor.Exit(addinListLock); }
        }

        /// <summary>
        /// Reports the current parameter XML as applied successfully, under a fresh invoke id.
        /// </summary>
        internal void RaiseSetParameterEvent()
        {
            // The args report success with no error. The XML comes through ProgramParameter, which
            // is this object, so it is the value modOptionsBase holds at this moment.
            SetParameterEventEvent?.Invoke(this, new QuaneVelEventActionProgramParameterArgs(clsGuid.GetGuid(), true, null, ProgramParameter.Parameter));
        }

        /// <summary>
        /// Progress errors from subscribers are swallowed, so a failing listener cannot break the
        /// caller's work.
        /// </summary>
        internal void SetProgress(float progress)
        {
            try
            {
                // Handlers run in order; an exception in one stops the remaining handlers for this
                // call and is then dropped by the catch below.
                ProgressEventEvent?.Invoke(this, new QuaneVelEventProgressArgs(progress));
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                ProjectData.ClearProjectError();
            }
        }

        public clsAddinWrapper GetAddinWrapper(string id)
        {
            clsAddinWrapper result = null;
            Dictionary<string, clsAddinWrapper> addinListLock = m_AddinList;
            Monitor.Enter(addinListLock);
            try
            {
                // ContainsKey and the indexer run under one lock, so the entry cannot vanish
                // between them. A missing id gives null.
                if (m_AddinList.ContainsKey(id))
                {
                    result = m_AddinList[id];
                }
            }
            finally { Monitor.Exit(addinListLock); }

            return result;
        }

        /// <summary>
        /// The add-in list is rebuilt on every call. InitialiseFinishedEvent fires only on the
        /// first call.
        /// </summary>
        internal void InitializedFinished(bool exclusivaddinmode, string forceaddinid)
        {
            // The loaded set replaces the old dictionary as a whole, so wrappers added earlier
            // through AddinListAdd are dropped with it.
            m_AddinList = clsAddinWrapper.FactoryLoadAddins(exclusivaddinmode, forceaddinid);
            if (!m_OnInitializedFinishedCalled)
            {
                m_OnInitializedFinishedCalled = true;
                QuaneVelEventBaseArgs e = new QuaneVelEventBaseArgs();
                InitialiseFinishedEventEvent?.Invoke(this, e);
            }
        }

        /// <summary>
        /// When a window is already registered, the invoke id is blanked so WindowLoadEvent is not
        /// raised a second time. The event is raised after the lock is released.
        /// </summary>
        internal void AddWindow(string invokeid, IQuaneVelWindow wnd)
        {
            List<IQuaneVelWindow> windowColLock = m_WindowCol;
            Monitor.Enter(windowColLock);
            try
            {
                // Contains uses the window's Equals, so a window already in the list is not added
                // a second time.
                if (!m_WindowCol.Contains(wnd))
                {
                    m_WindowCol.Add(wnd);
                }
                else
                {
                    invokeid = "";
                }
            }
            finally { Monitor.Exit(windowColLock); }

            // A caller that passes an empty or null invoke id also gets no WindowLoadEvent.
            // Example: a new window added with invoke id "x" raises the event once; adding the
            // same window again with "x" raises nothing, because the id was blanked above.
            if (!string.IsNullOrEmpty(invokeid))
            {
                QuaneVelEventWindowArgs e = new QuaneVelEventWindowArgs(invokeid, wnd);
                WindowLoadEventEvent?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Returns false and raises no unload event when the window was not registered.
        /// </summary>
        public bool RemoveWindow(IQuaneVelWindow wnd)
        {
            bool result = false;
            List<IQuaneVelWindow> windowColLock = m_WindowCol;
            Monitor.Enter(windowColLock);
            try
            {
                if (m_WindowCol.Contains(wnd))
                {
                    m_WindowCol.Remove(wnd);
                    result = true;
                }
            }
            finally { Monitor.Exit(windowColLock); }

            if (result)
            {
                // The unload event carries an empty invoke id, since RemoveWindow takes none.
                QuaneVelEventWindowArgs e = new QuaneVelEventWindowArgs("", wnd);
                WindowUnloadEventEvent?.Invoke(this, e);
            }

            return result;
        }

        internal void Initialize()
        {
            // Must run after the kernel's Project object exists, since it is read without a null
            // check; Dispose detaches the handler again. Calling Initialize twice subscribes the
            // handler twice, and one -= removes only one of the two.
            modGlobalVariables.SOLRIREL.Project.RemoveProjectNodeEvent += Project_RemoveProjectNode;
        }

        /// <summary>
        /// Lets Valid subscribers veto the current parameter XML. On a veto the last values are
        /// restored. SetParameterEvent is raised in both cases, carrying the result and a
        /// QuaneVelExceptionValidCancel on veto.
        /// </summary>
        public bool ValidateProgamParameterUpdate()
        {
            bool result = true;
            Exception e = null;
            // The XML is read before validation, so the event raised after a veto still carries
            // the vetoed values, not the restored ones.
            string xmlstream = modOptionsBase.GetXmlProgramParameter();
            QuaneVelEventProgramParameterValidArgs eValidate = new QuaneVelEventProgramParameterValidArgs("", xmlstream);
            SetParameterValidEventEvent?.Invoke(this, eValidate);
            if (eValidate.Cancel)
            {
                result = false;
                e = new QuaneVelExceptionValidCancel();
            }

            if (!result)
            {
                modOptionsBase.RestoreLastParameterValues();
            }

            // Raised for both outcomes with an empty invoke id. Example trace: a handler sets
            // Cancel, so result is false and e is a QuaneVelExceptionValidCancel, the last values
            // are restored, and this event reports false with that exception and the vetoed XML.
            SetParameterEventEvent?.Invoke(this, new QuaneVelEventActionProgramParameterArgs("", result, e, xmlstream));
            return result;
        }

        /// <summary>
        /// Runs when another instance forwards its command line. Nothing happens after Dispose.
        /// </summary>
        internal void DoOnSingleInstanceActivatedCallback(string commandline)
        {
            if (!IsDisposed)
            {
                if (modGlobalVariables.MainForm != null)
                {
                    // Brings the main window forward before the command line is parsed, so it
                    // comes to the front even when the line is empty or holds only SHUTDOWN.
                    modInstance.ForceForegroundWindow(modGlobalVariables.MainForm.Handle);
                }

                clsCmdLine cmdline = new clsCmdLine(commandline);
                clsCmdLineEntry cmdline_entry = null;
                string project = "";
                string template = "";
                IAsyncResult asyncres = null;
                // SHUTDOWN ends processing at once; SingelInstanceReloadedEvent is not raised.
                cmdline_entry = cmdline.GetCmdLineEntry("SHUTDOWN");
                if (cmdline_entry != null)
                {
                    m_FrameConnector.Shutdown();
                    return;
                }

                // A missing PROJECT or TEMPLATE entry leaves its string empty, which the checks
                // below treat as not given.
                cmdline_entry = cmdline.GetCmdLineEntry("PROJECT");
                if (cmdline_entry != null)
                {
                    project = cmdline_entry.Value;
                }

                cmdline_entry = cmdline.GetCmdLineEntry("TEMPLATE");
                if (cmdline_entry != null)
                {
                    template = cmdline_entry.Value;
                }

                // TEMPLATE wins over PROJECT. A file that does not exist is skipped silently, but
                // the reload event is still raised.
                if (!Operators.CompareString(template, "", false).Equals(0))
                {
                    // Example: with both entries given and the template file present, only the
                    // template opens. If the template file is missing, the project is not tried
                    // either, because the project branch is the else of the template test.
                    if (clsFile.FileExist(template))
                    {
                        // Begin is followed directly by End, so this call blocks until the
                        // template is open.
                        asyncres = modGlobalVariables.SOLRIRELAction.BeginOpenTemplate(clsGuid.GetGuid(), template, QuaneVelEnumSaveMode.Silent);
                        // A null async result from BeginOpenTemplate leaves nothing to end, so the
                        // End call is skipped.
                        if (asyncres != null)
                        {
                            modGlobalVariables.SOLRIRELAction.EndOpenTemplate(asyncres);
                        }
                    }
                }
                else if (!Operators.CompareString(project, "", false).Equals(0) && clsFile.FileExist(project))
                {
                    // The same blocking Begin and End pair as the template path, with the file
                    // existence already checked in the condition.
                    asyncres = modGlobalVariables.SOLRIRELAction.BeginOpenProject(clsGuid.GetGuid(), project, QuaneVelEnumSaveMode.Silent);
                    if (asyncres != null)
                    {
                        modGlobalVariables.SOLRIRELAction.EndOpenProject(asyncres);
                    }
                }

                // Raised with the full command line, whether or not anything was opened.
                QuaneVelEventSingleInstanceReloadedArgs e = new QuaneVelEventSingleInstanceReloadedArgs(commandline);
                SingelInstanceReloadedEventEvent?.Invoke(this, e);
            }
        }

        internal IQuaneVelFrameConnector FrameConnector => m_FrameConnector;

        /// <summary>
        /// Returns a copy taken under the lock, so callers can enumerate it without holding the
        /// lock.
        /// </summary>
        internal List<clsAddinWrapper> AddinWrapperList
        {
            get
            {
                List<clsAddinWrapper> result = null;
                Dictionary<string, clsAddinWrapper> addinListLock = m_AddinList;
                Monitor.Enter(addinListLock);
                try
                {
                    // Only the references are copied; the wrappers in the list are the same
                    // objects the dictionary holds.
                    result = new List<clsAddinWrapper>(m_AddinList.Values);
                }
                finally { Monitor.Exit(addinListLock); }

                return result;
            }
        }

        /// <summary>
        /// Called by MainLanguage on a language change. The kernel is told first, then each add-in.
        /// </summary>
        public void Update()
        {
            // Without SOLRIRELInt, neither the kernel nor any add-in hears of the change.
            if (modGlobalVariables.SOLRIRELInt != null)
            {
                int lcid = modGlobalVariables.MainLanguage.SelectedLCID;
                // Only the Begin half is called, so the add-ins are updated without waiting for
                // the kernel.
                modGlobalVariables.SOLRIRELInt.BeginSetLanguage(lcid);
                // This loop runs without the m_AddinList lock that the other accessors take.
                foreach (KeyValuePair<string, clsAddinWrapper> item in m_AddinList)
                {
                    item.Value.SetLanguage(lcid);
                }
            }
        }

        public string ID => ((IQuaneVelDescriptor)this).Id;

        /// <summary>
        /// The same fixed string for every instance.
        /// </summary>
        protected override string IQuaneVelDescriptor_id => "{9AC09BB2-9741-4b43-92DB-DF99D928A18E}";

        protected override QuaneVelEnumObjectTyp IQuaneVelDescriptor_ObjectTyp => QuaneVelEnumObjectTyp.Kernel;

        /// <summary>
        /// Returns null when the name is not present. Lookup errors are logged and also give null.
        /// </summary>
        public string GetParameterItem(string name)
        {
            string result = null;
            try
            {
                PWDebug.TraceIn();
                if (modGlobalVariables.ProgramParameterList.ContainsKey(name))
                {
                    // The stored value becomes text through ToString; a null stored value throws
                    // here, and the catch turns that into a null result.
                    result = modGlobalVariables.ProgramParameterList[name].ToString();
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Lock-free add and remove. The combined delegate is swapped with CompareExchange and
        /// retried until no other thread has replaced it in between. Every event accessor below
        /// follows the same pattern.
        /// </summary>
        public event EventHandler<QuaneVelEventActionProgramParameterArgs> SetParameterEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionProgramParameterArgs> eventHandler = this.SetParameterEventEvent;
                EventHandler<QuaneVelEventActionProgramParameterArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionProgramParameterArgs> value2 = (EventHandler<QuaneVelEventActionProgramParameterArgs>)Delegate.Combine(eventHandler2, value);
                    // CompareExchange stores value2 only if the field still holds the snapshot,
                    // and returns what it found. Example: the list is {A}; thread 1 adds B while
                    // thread 2 adds C. If thread 2 stores {A, C} first, thread 1 gets {A, C} back,
                    // which differs from its {A}, so it loops and stores {A, C, B}.
                    eventHandler = Interlocked.CompareExchange(ref this.SetParameterEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionProgramParameterArgs> eventHandler = this.SetParameterEventEvent;
                EventHandler<QuaneVelEventActionProgramParameterArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    // Delegate.Remove takes out the last occurrence of value. A handler that is
                    // not in the list leaves it unchanged, so the loop ends after one pass.
                    EventHandler<QuaneVelEventActionProgramParameterArgs> value2 = (EventHandler<QuaneVelEventActionProgramParameterArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.SetParameterEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised by ValidateProgamParameterUpdate and ActionSetParameter before any XML is
        /// applied; a handler that sets Cancel stops the change.
        /// </summary>
        public event EventHandler<QuaneVelEventProgramParameterValidArgs> SetParameterValidEvent
        {
            add
            {
                EventHandler<QuaneVelEventProgramParameterValidArgs> eventHandler = this.SetParameterValidEventEvent;
                EventHandler<QuaneVelEventProgramParameterValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventProgramParameterValidArgs> value2 = (EventHandler<QuaneVelEventProgramParameterValidArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.SetParameterValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventProgramParameterValidArgs> eventHandler = this.SetParameterValidEventEvent;
                EventHandler<QuaneVelEventProgramParameterValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventProgramParameterValidArgs> value2 = (EventHandler<QuaneVelEventProgramParameterValidArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.SetParameterValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Runs on the GUI thread. The order is: Valid veto, apply the XML, save only when applying
        /// reported true, raise SetParameterEvent, complete. The async result ends in the exception
        /// when vetoed or failed, otherwise in the apply result.
        /// </summary>
        private void ActionSetParameter(object state)
        {
            try
            {
                PWDebug.TraceIn();
                Exception error = null;
                bool pstrxml = false;
                // state is the ActionParameterResult1 built in BeginSetParameter: the invoke id,
                // the XML in Result1 and the AsyncResult<bool>.
                ActionParameterResult1<string> p = (ActionParameterResult1<string>)state;
                AsyncResult<bool> ar = (AsyncResult<bool>)p.AsyncResult;
                bool cancelled;
                QuaneVelEventProgramParameterValidArgs e;
                EventHandler<QuaneVelEventProgramParameterValidArgs> parameterValidEventEvent;
                try
                {
                    cancelled = false;
                    e = new QuaneVelEventProgramParameterValidArgs(p.InvokeId, p.Result1);
                    parameterValidEventEvent = SetParameterValidEventEvent;
                    parameterValidEventEvent?.Invoke(this, e);
                    if (e.Cancel)
                    {
                        cancelled = true;
                        error = new QuaneVelExceptionValidCancel();
                    }

                    if (!cancelled)
                    {
                        // Example: SetXmlProgramParameter applies the XML and returns true, so the
                        // options are saved and the result completes with true. If it returns
                        // false without throwing, nothing is saved and the result completes with
                        // false, not with an exception.
                        pstrxml = modOptionsBase.SetXmlProgramParameter(p.Result1);
                        if (pstrxml)
                        {
                            modOptionsBase.SaveProgOptions();
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ProjectData.ClearProjectError();
                }

                // Raised whatever the outcome, after the work and before the async result
                // completes.
                EventHandler<QuaneVelEventActionProgramParameterArgs> setParameterEventEvent = SetParameterEventEvent;
                setParameterEventEvent?.Invoke(this, new QuaneVelEventActionProgramParameterArgs(p.InvokeId, pstrxml, error, p.Result1));
                if (error is null)
                {
                    ar.SetAsCompleted(pstrxml, false);
                }
                else
                {
                    ar.SetAsCompleted(error, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc4)
            {
                // Only failures outside the inner try reach here, such as a state of the wrong
                // type; they are logged, and ar is not completed here.
                ProjectData.SetProjectError(exc4);
                PWDebug.ShowException(exc4);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The invoke id is passed on, so the Valid and Action events raised by ActionSetParameter
        /// carry it.
        /// </summary>
        public IAsyncResult BeginSetParameter(string invokeid, string xmlstream, AsyncCallback callback, object state)
        {
            // Queued onto the shared GUI invoker rather than this kernel's own invoker.
            return AsyncResultFactory.StartAction(new ActionParameterResult1<string>(new AsyncResult<bool>(callback, state), invokeid, xmlstream), ActionSetParameter, SharedVariables.PWGuiThreadInvoker);
        }

        /// <summary>
        /// Returns the value ActionSetParameter completed with; the veto and error cases complete
        /// with an exception instead of a bool.
        /// </summary>
        public bool EndSetParameter(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Read from modOptionsBase on each access; nothing is cached here.
        /// </summary>
        public string Parameter
        {
            get
            {
                return modOptionsBase.GetXmlProgramParameter();
            }
        }

        /// <summary>
        /// Returns whatever modGlobalVariables.MainForm holds now, the same form ShowDialog and
        /// GuiShowMessageBox use as owner.
        /// </summary>
        public IWin32Window MainWindow
        {
            get
            {
                return modGlobalVariables.MainForm;
            }
        }

        /// <summary>
        /// Returns false when any PrepareUIKernelUnload subscriber sets Cancel.
        /// </summary>
        bool IQuaneVelUIKernelInt.PrepareUnload()
        {
            bool result = true;
            // The args are disposed when the using block ends, so handlers must not keep them.
            using (QuaneVelEventCancelBaseArgs e = new QuaneVelEventCancelBaseArgs())
            {
                EventHandler<QuaneVelEventCancelBaseArgs> prepareUIKernelUnloadEvent = PrepareUIKernelUnloadEvent;
                // All handlers share one args object, so a later handler can clear a Cancel set by
                // an earlier one. With no handlers the answer is true.
                prepareUIKernelUnloadEvent?.Invoke(this, e);
                result = !e.Cancel;
            }

            return result;
        }

        /// <summary>
        /// Raised by SetExternalControl; a handler that takes over the control sets Handled.
        /// </summary>
        public event EventHandler<QuaneVelEventSetExternalControlArgs> SetExternalControlEvent
        {
            add
            {
                EventHandler<QuaneVelEventSetExternalControlArgs> eventHandler = SetExternalControlEventEvent;
                EventHandler<QuaneVelEventSetExternalControlArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventSetExternalControlArgs> value2 = (EventHandler<QuaneVelEventSetExternalControlArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref SetExternalControlEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventSetExternalControlArgs> eventHandler = SetExternalControlEventEvent;
                EventHandler<QuaneVelEventSetExternalControlArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventSetExternalControlArgs> value2 = (EventHandler<QuaneVelEventSetExternalControlArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref SetExternalControlEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Returns true only when a subscriber marked the control as handled.
        /// </summary>
        public bool SetExternalControl(IQuaneVelDescriptor source, IQuaneVelControl ctrl)
        {
            bool result = false;
            try
            {
                PWDebug.TraceIn();
                QuaneVelEventSetExternalControlArgs e = new QuaneVelEventSetExternalControlArgs(source, ctrl);
                EventHandler<QuaneVelEventSetExternalControlArgs> setExternalControlEventEvent = SetExternalControlEventEvent;
                setExternalControlEventEvent?.Invoke(this, e);
                // All handlers share one args object, so the last handler to write Handled decides
                // the result. With no handlers the result is false.
                result = e.Handled;
                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            return result;
        }

        public bool SupportsVisibleChannelsInProjectView => false;

        /// <summary>
        /// Returns Cancel when there is no frame connector.
        /// </summary>
        public QuaneVelEnumMessageReturn ShowParameterChangedDialog()
        {
            QuaneVelEnumMessageReturn result = QuaneVelEnumMessageReturn.Cancel;
            if (m_FrameConnector != null)
            {
                result = m_FrameConnector.ShowParameterChangedDialog();
            }

            return result;
        }

        /// <summary>
        /// The same object, typed as IQuaneVelUIKernelAction, so callers reach its explicit
        /// interface members.
        /// </summary>
        public IQuaneVelUIKernelAction Action => this;

        /// <summary>
        /// A read-only snapshot of the add-in objects, taken under the lock.
        /// </summary>
        public ReadOnlyCollection<IQuaneVelAddinKernel> AddinCollection
        {
            get
            {
                List<IQuaneVelAddinKernel> result = new List<IQuaneVelAddinKernel>();
                Dictionary<string, clsAddinWrapper> addinListLock = m_AddinList;
                Monitor.Enter(addinListLock);
                try
                {
                    // The order follows Dictionary enumeration, which is not a defined order, so
                    // callers cannot rely on it.
                    foreach (KeyValuePair<string, clsAddinWrapper> item in m_AddinList)
                    {
                        result.Add(item.Value.Addin);
                    }
                }
                finally { Monitor.Exit(addinListLock); }

                return result.AsReadOnly();
            }
        }

        public IQuaneVelAddinKernel GetAddin(string id)
        {
            IQuaneVelAddinKernel result = null;
            Dictionary<string, clsAddinWrapper> addinListLock = m_AddinList;
            Monitor.Enter(addinListLock);
            try
            {
                if (m_AddinList.ContainsKey(id))
                {
                    // Returns the wrapper's Addin, not the wrapper; GetAddinWrapper gives the
                    // wrapper itself.
                    result = m_AddinList[id].Addin;
                }
            }
            finally { Monitor.Exit(addinListLock); }

            return result;
        }

        /// <summary>
        /// Searches a snapshot of the window list. The Id comparison is binary, so case matters.
        /// Returns null when nothing matches.
        /// </summary>
        public IQuaneVelWindow GetWindow(string id)
        {
            IEnumerator<IQuaneVelWindow> enumerator = default;
            IQuaneVelWindow result = null;
            // The snapshot is taken once, so windows added or removed during the search do not
            // affect it.
            ReadOnlyCollection<IQuaneVelWindow> windowCollection = WindowCollection;
            try
            {
                enumerator = windowCollection.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    IQuaneVelWindow item = enumerator.Current;
                    // CompareString treats null as an empty string, so a null id matches a window
                    // whose Id is empty.
                    if (Operators.CompareString(item.Id, id, false).Equals(0))
                    {
                        result = item;
                        break;
                    }
                }
            }
            finally
            {
                if (enumerator != null)
                {
                    enumerator.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// The window comes from the frame connector. A failure is logged and passed on through the
        /// async result.
        /// </summary>
        private void ActionGetWindowControl(object state)
        {
            try
            {
                PWDebug.TraceIn();
                IQuaneVelWindow result = null;
                // Result1 to Result4 are the source, the UI type, the type info and the control,
                // in the order the Begin methods pack them.
                ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl> p = (ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl>)state;
                AsyncResult<IQuaneVelWindow> ar = (AsyncResult<IQuaneVelWindow>)p.AsyncResult;
                Exception error = null;
                try
                {
                    result = m_FrameConnector.GetWindowControl(p.Result1, p.Result2, p.Result3, p.Result4);
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    // The failure is written as trace data and passed to the caller through the
                    // async result; no exception dialog is shown.
                    PWDebug.ShowData(this, 1, "ActionGetWindowControl Exception: " + exc.Message);
                    ProjectData.ClearProjectError();
                }

                if (error is null)
                {
                    ar.SetAsCompleted(result, false);
                }
                else
                {
                    ar.SetAsCompleted(error, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The explicit interface overload passes no control; the public overload forwards the
        /// caller's control.
        /// </summary>
        IAsyncResult IQuaneVelUIKernel.BeginGetWindowControl(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, string typinfo, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl>(new AsyncResult<IQuaneVelWindow>(callback, state), "", src, uityp, typinfo, null), ActionGetWindowControl, GUIThreadInvoker);
        }

        /// <summary>
        /// Only IQuaneVelUIKernel declares EndGetWindowControl, so a caller of this overload casts
        /// to that interface to end the call.
        /// </summary>
        public IAsyncResult BeginGetWindowControl(IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, string typinfo, IQuaneVelControl ctrl, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl>(new AsyncResult<IQuaneVelWindow>(callback, state), "", src, uityp, typinfo, ctrl), ActionGetWindowControl, GUIThreadInvoker);
        }

        IQuaneVelWindow IQuaneVelUIKernel.EndGetWindowControl(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelWindow>(asyncResult);
        }

        /// <summary>
        /// Read and written straight through the frame connector; nothing is stored here.
        /// </summary>
        public QuaneVelEnumWindowState MainWindowState
        {
            get
            {
                return m_FrameConnector.MainWindowState;
            }
            set
            {
                m_FrameConnector.MainWindowState = value;
            }
        }

        private void ActionShowDeviceMenuAfterSelectPlantNode(IAsyncResult ar)
        {
            try
            {
                PWDebug.TraceIn();
                AsyncResult<bool> ar2 = (AsyncResult<bool>)((ActionParameterResult1<IQuaneVelProjectNode>)ar.AsyncState).AsyncResult;
                bool ok = false;
                Exception exc = null;
                if (!(exc is null))
                {
                    ar2.SetAsCompleted(exc, false);
                }
                else if (!ok)
                {
                    ar2.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        public void ActionShowDeviceMenu(object state)
        {
            try
            {
                PWDebug.TraceIn();
                AsyncResult<bool> ar = (AsyncResult<bool>)((ActionParameterResult1<IQuaneVelProjectNode>)state).AsyncResult;
                Exception exc = null;
                bool ok = false;
                if (!(exc is null))
                {
                    ar.SetAsCompleted(exc, false);
                }
                else if (!ok)
                {
                    ar.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        public IAsyncResult BeginShowDeviceMenu(string invokeid, IQuaneVelProjectNode node, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelProjectNode>(new AsyncResult<bool>(callback, state), "", node), ActionShowDeviceMenu);
        }

        public bool EndShowDeviceMenu(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Shows a WinForms message box with the default cursor and restores the previous cursor
        /// afterwards, even on error. A null parent falls back to MainForm. Errors give Cancel.
        /// </summary>
        private DialogResult GuiShowMessageBox(IWin32Window parent, string msg, string title, MessageBoxButtons style, MessageBoxIcon icon, MessageBoxDefaultButton defbutton, MessageBoxOptions options)
        {
            DialogResult numEnum = DialogResult.Cancel;
            // Saved before anything else, so the restore after the catch puts back the caller's
            // cursor, a wait cursor for instance.
            Cursor tmpCursor = Cursor.Current;
            try
            {
                PWDebug.TraceIn();
                Cursor.Current = Cursors.Default;
                if (parent is null)
                {
                    parent = modGlobalVariables.MainForm;
                }

                numEnum = MessageBox.Show(parent, msg, title, style, icon, defbutton, options);
                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            Cursor.Current = tmpCursor;
            return numEnum;
        }

        /// <summary>
        /// Turns the QuaneVel message type flags into WinForms options, icon, buttons and a default
        /// answer. Each flag found is cleared from mode once it has been used.
        /// </summary>
        private void ActionShowMessageBox(object state)
        {
            try
            {
                PWDebug.TraceIn();
                QuaneVelEnumMessageReturn result = QuaneVelEnumMessageReturn.Abort;
                // Result1 is the source descriptor, Result2 the message, Result3 the title and
                // Result4 the type flags.
                ActionParameterResult4<IQuaneVelDescriptor, string, string, QuaneVelEnumMessageTypes> p = (ActionParameterResult4<IQuaneVelDescriptor, string, string, QuaneVelEnumMessageTypes>)state;
                AsyncResult<QuaneVelEnumMessageReturn> ar = (AsyncResult<QuaneVelEnumMessageReturn>)p.AsyncResult;
                Exception error = null;
                try
                {
                    // mode is a working copy; clearing used flags from it leaves p.Result4
                    // untouched, and the Valid args below receive the original flags.
                    QuaneVelEnumMessageTypes mode = p.Result4;
                    QuaneVelEnumMessageReturn def = QuaneVelEnumMessageReturn.Okay;
                    MessageBoxButtons style = MessageBoxButtons.OK;
                    MessageBoxOptions options = 0;
                    MessageBoxIcon icon = MessageBoxIcon.None;
                    MessageBoxDefaultButton defbutton = MessageBoxDefaultButton.Button1;
                    // SetForeground maps to DefaultDesktopOnly and SystemModal to
                    // ServiceNotification. Both are WinForms options.
                    if ((mode & QuaneVelEnumMessageTypes.RtlReading) == QuaneVelEnumMessageTypes.RtlReading)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.RtlReading;
                        options |= MessageBoxOptions.RtlReading;
                    }

                    if ((mode & QuaneVelEnumMessageTypes.RightAlign) == QuaneVelEnumMessageTypes.RightAlign)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.RightAlign;
                        options |= MessageBoxOptions.RightAlign;
                    }

                    if ((mode & QuaneVelEnumMessageTypes.SetForeground) == QuaneVelEnumMessageTypes.SetForeground)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.SetForeground;
                        options |= MessageBoxOptions.DefaultDesktopOnly;
                    }

                    if ((mode & QuaneVelEnumMessageTypes.SystemModal) == QuaneVelEnumMessageTypes.SystemModal)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.SystemModal;
                        options |= MessageBoxOptions.ServiceNotification;
                    }

                    // DefButton3 is checked before DefButton2, so if both match, Button2 is the
                    // value that stays.
                    if ((mode & QuaneVelEnumMessageTypes.DefButton3) == QuaneVelEnumMessageTypes.DefButton3)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.DefButton3;
                        defbutton = MessageBoxDefaultButton.Button3;
                    }

                    if ((mode & QuaneVelEnumMessageTypes.DefButton2) == QuaneVelEnumMessageTypes.DefButton2)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.DefButton2;
                        defbutton = MessageBoxDefaultButton.Button2;
                    }

                    // When several icon flags match, the last match wins, with IconStop having the
                    // final say.
                    if ((mode & QuaneVelEnumMessageTypes.Information) == QuaneVelEnumMessageTypes.Information)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.Information;
                        icon = MessageBoxIcon.Asterisk;
                    }

                    if ((mode & QuaneVelEnumMessageTypes.IconExclamation) == QuaneVelEnumMessageTypes.IconExclamation)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.IconExclamation;
                        icon = MessageBoxIcon.Exclamation;
                    }

                    if ((mode & QuaneVelEnumMessageTypes.IconQuestion) == QuaneVelEnumMessageTypes.IconQuestion)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.IconQuestion;
                        icon = MessageBoxIcon.Question;
                    }

                    if ((mode & QuaneVelEnumMessageTypes.IconStop) == QuaneVelEnumMessageTypes.IconStop)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.IconStop;
                        icon = MessageBoxIcon.Hand;
                    }

                    // style starts at OK, so adding a button value sets that button set. The
                    // default answer follows the chosen default button.
                    if ((mode & QuaneVelEnumMessageTypes.RetryCancel) == QuaneVelEnumMessageTypes.RetryCancel)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.RetryCancel;
                        style += (int)MessageBoxButtons.RetryCancel;
                        if (defbutton == MessageBoxDefaultButton.Button2)
                        {
                            def = QuaneVelEnumMessageReturn.Cancel;
                        }
                        else
                        {
                            def = QuaneVelEnumMessageReturn.Retry;
                        }
                    }

                    // Example: YesNo with DefButton2 and IconQuestion gives style YesNo, the
                    // second button as default, def No and the Question icon.
                    if ((mode & QuaneVelEnumMessageTypes.YesNo) == QuaneVelEnumMessageTypes.YesNo)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.YesNo;
                        style += (int)MessageBoxButtons.YesNo;
                        if (defbutton == MessageBoxDefaultButton.Button2)
                        {
                            def = QuaneVelEnumMessageReturn.No;
                        }
                        else
                        {
                            def = QuaneVelEnumMessageReturn.Yes;
                        }
                    }

                    if ((mode & QuaneVelEnumMessageTypes.YesNoCancel) == QuaneVelEnumMessageTypes.YesNoCancel)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.YesNoCancel;
                        style += (int)MessageBoxButtons.YesNoCancel;
                        if (defbutton == MessageBoxDefaultButton.Button3)
                        {
                            def = QuaneVelEnumMessageReturn.Cancel;
                        }
                        else if (defbutton == MessageBoxDefaultButton.Button2)
                        {
                            def = QuaneVelEnumMessageReturn.No;
                        }
                        else
                        {
                            def = QuaneVelEnumMessageReturn.Yes;
                        }
                    }

                    // Example: AbortRetryIgnore with DefButton3 gives def Ignore; without any
                    // default-button flag defbutton stays Button1 and def is Abort.
                    if ((mode & QuaneVelEnumMessageTypes.AbortRetryIgnore) == QuaneVelEnumMessageTypes.AbortRetryIgnore)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.AbortRetryIgnore;
                        style += (int)MessageBoxButtons.AbortRetryIgnore;
                        if (defbutton == MessageBoxDefaultButton.Button3)
                        {
                            def = QuaneVelEnumMessageReturn.Ignore;
                        }
                        else if (defbutton == MessageBoxDefaultButton.Button2)
                        {
                            def = QuaneVelEnumMessageReturn.Retry;
                        }
                        else
                        {
                            def = QuaneVelEnumMessageReturn.Abort;
                        }
                    }

                    // With no button flag at all, style stays OK and def stays Okay.
                    if ((mode & QuaneVelEnumMessageTypes.OKCancel) == QuaneVelEnumMessageTypes.OKCancel)
                    {
                        mode &= ~QuaneVelEnumMessageTypes.OKCancel;
                        style += (int)MessageBoxButtons.OKCancel;
                        if (defbutton == MessageBoxDefaultButton.Button2)
                        {
                            def = QuaneVelEnumMessageReturn.Cancel;
                        }
                        else
                        {
                            def = QuaneVelEnumMessageReturn.Okay;
                        }
                    }

                    // def is offered to Valid subscribers. When they cancel, their MsgReturn
                    // becomes the result and no box is shown.
                    QuaneVelEventShowMessageBoxValidArgs eValidate = new QuaneVelEventShowMessageBoxValidArgs(p.InvokeId, p.Result1, p.Result2, p.Result3, p.Result4, def);
                    string message;
                    EventHandler<QuaneVelEventShowMessageBoxValidArgs> showMessageBoxValidEventEvent = ShowMessageBoxValidEventEvent;
                    showMessageBoxValidEventEvent?.Invoke(this, eValidate);
                    bool cancel = eValidate.Cancel;
                    // When no handler cancels, this value is replaced by the box's answer, except
                    // when the WinForms box returns a DialogResult the switch below does not list,
                    // such as None; the Valid args' MsgReturn then stands.
                    result = eValidate.MsgReturn;
                    message = p.Result2;
                    if (!cancel)
                    {
                        // OK, OKCancel, YesNo and YesNoCancel are shown by the frame connector
                        // without title or icon. Any answer it returns other than OK, Yes or No
                        // counts as Cancel.
                        if (style == MessageBoxButtons.OK || style == MessageBoxButtons.OKCancel || style == MessageBoxButtons.YesNoCancel || style == MessageBoxButtons.YesNo)
                        {
                            enumMsgBoxButtons buttons;
                            // Maps the WinForms button set to the frame connector's own enum, with
                            // OK also serving as the fallback.
                            switch (style)
                            {
                                case MessageBoxButtons.YesNo:
                                    buttons = enumMsgBoxButtons.YesNo;
                                    break;
                                case MessageBoxButtons.OKCancel:
                                    buttons = enumMsgBoxButtons.OKCancel;
                                    break;
                                case MessageBoxButtons.YesNoCancel:
                                    buttons = enumMsgBoxButtons.YesNoCancel;
                                    break;
                                default:
                                    buttons = enumMsgBoxButtons.OK;
                                    break;
                            }

                            switch (m_FrameConnector.MessageBox(message, buttons))
                            {
                                case enumMsgBoxResult.OK:
                                    result = QuaneVelEnumMessageReturn.Okay;
                                    break;
                                case enumMsgBoxResult.Yes:
                                    result = QuaneVelEnumMessageReturn.Yes;
                                    break;
                                case enumMsgBoxResult.No:
                                    result = QuaneVelEnumMessageReturn.No;
                                    break;
                                default:
                                    result = QuaneVelEnumMessageReturn.Cancel;
                                    break;
                            }
                        }
                        else
                        {
                            // RetryCancel and AbortRetryIgnore use the WinForms box with title,
                            // icon, default button and options.
                            DialogResult dialogResult;
                            IWin32Window parent = null;
                            // parent has just been set to MainForm, so the direct MessageBox.Show
                            // call is taken only when MainForm is null; otherwise
                            // GuiShowMessageBox shows the box with its cursor handling.
                            parent = modGlobalVariables.MainForm;
                            dialogResult = ((parent == null) ? MessageBox.Show(modGlobalVariables.MainForm, message, p.Result3, style, icon, defbutton, options) : GuiShowMessageBox(parent, message, p.Result3, style, icon, defbutton, options));
                            switch (dialogResult)
                            {
                                case DialogResult.Abort:
                                    result = QuaneVelEnumMessageReturn.Abort;
                                    break;
                                case DialogResult.Cancel:
                                    result = QuaneVelEnumMessageReturn.Cancel;
                                    break;
                                case DialogResult.Ignore:
                                    result = QuaneVelEnumMessageReturn.Ignore;
                                    break;
                                case DialogResult.No:
                                    result = QuaneVelEnumMessageReturn.No;
                                    break;
                                case DialogResult.OK:
                                    result = QuaneVelEnumMessageReturn.Okay;
                                    break;
                                case DialogResult.Retry:
                                    result = QuaneVelEnumMessageReturn.Retry;
                                    break;
                                case DialogResult.Yes:
                                    result = QuaneVelEnumMessageReturn.Yes;
                                    break;
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ProjectData.ClearProjectError();
                }

                // A handler's exception or a failing box completes with the exception; otherwise
                // with the answer, which after a veto is the MsgReturn the handler chose.
                if (!(error is null))
                {
                    ar.SetAsCompleted(error, false);
                }
                else
                {
                    ar.SetAsCompleted(result, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc4)
            {
                ProjectData.SetProjectError(exc4);
                PWDebug.ShowException(exc4);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The invoke id is passed on and reaches the Valid args.
        /// </summary>
        public IAsyncResult BeginShowMessageBox(string invokeid, IQuaneVelDescriptor src, string message, string title, QuaneVelEnumMessageTypes typ, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult4<IQuaneVelDescriptor, string, string, QuaneVelEnumMessageTypes>(new AsyncResult<QuaneVelEnumMessageReturn>(callback, state), invokeid, src, message, title, typ), ActionShowMessageBox, GUIThreadInvoker);
        }

        /// <summary>
        /// Returns the answer. An exception stored in the async result is asserted in debug builds
        /// and rethrown.
        /// </summary>
        public QuaneVelEnumMessageReturn EndShowMessageBox(IAsyncResult asyncResult)
        {
            QuaneVelEnumMessageReturn result = QuaneVelEnumMessageReturn.Cancel;
            try
            {
                // A result that came from a different Begin method fails this cast with
                // InvalidCastException, which goes through the same assert and rethrow.
                result = ((AsyncResult<QuaneVelEnumMessageReturn>)asyncResult).EndInvoke();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                Debug.Assert(false, "Exception: " + exc.Message);
                throw exc;
            }

            return result;
        }

        /// <summary>
        /// Order: Valid veto, build the control, wrap it in a window, register the window, raise
        /// ShowModalWindowEvent, then show it modally unless deferred. The async result holds the
        /// window id, or the exception.
        /// </summary>
        private void ActionShowModalWindow(object state)
        {
            try
            {
                PWDebug.TraceIn();
                // Result1 to Result6 are the source, the UI type, the type info, the load
                // callback, the caller's control or null, and the defer flag.
                ActionParameterResult6<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, EventHandler<QuaneVelEventWindowArgs>, IQuaneVelControl, bool> p = (ActionParameterResult6<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, EventHandler<QuaneVelEventWindowArgs>, IQuaneVelControl, bool>)state;
                AsyncResult<string> ar = (AsyncResult<string>)p.AsyncResult;
                Exception error = null;
                IQuaneVelDescriptor src = p.Result1;
                QuaneVelEnumUserinterfaceType uityp = p.Result2;
                string typinfo = p.Result3;
                EventHandler<QuaneVelEventWindowArgs> windowloadedcallback = p.Result4;
                IQuaneVelControl cntrl = p.Result5;
                string winid = "";
                IQuaneVelWindow wnd = null;
                QuaneVelEventShowWindowValidArgs eValidate;
                EventHandler<QuaneVelEventShowWindowValidArgs> showModalWindowValidEventEvent;
                try
                {
                    eValidate = new QuaneVelEventShowWindowValidArgs(p.InvokeId, src, uityp, typinfo);
                    showModalWindowValidEventEvent = ShowModalWindowValidEventEvent;
                    showModalWindowValidEventEvent?.Invoke(this, eValidate);
                    // A veto sets error but does not return; the error checks below then skip the
                    // window, so the event reports failure and the result holds the veto
                    // exception.
                    if (eValidate.Cancel)
                    {
                        error = new QuaneVelExceptionValidCancel();
                    }

                    IQuaneVelControl constrl;
                    string providerid;
                    string modulname;
                    string classname;
                    if (error is null)
                    {
                        constrl = cntrl;
                        // With no control passed in, the provider is resolved from the use case.
                        // An empty provider id leaves constrl null, and the frame connector path
                        // below is used.
                        if (constrl is null)
                        {
                            providerid = modUseCase.GetUserInterfaceProgId(src, uityp, typinfo);
                            if (!Operators.CompareString(providerid, "", false).Equals(0))
                            {
                                modulname = "";
                                // An optional module part before "|" and class part before "." are
                                // split off the provider id before the object is loaded.
                                if (Strings.InStr(providerid, "|", CompareMethod.Binary) > 0)
                                {
                                    modulname = clsStringUtil.NextString(ref providerid, "|");
                                }

                                classname = "";
                                if (Strings.InStr(providerid, ".", CompareMethod.Binary) > 0)
                                {
                                    classname = clsStringUtil.NextString(ref providerid, ".");
                                }

                                // LoadObject gets the module part, the rest of the id, the class
                                // part and the expected interface name. Its result is cast to
                                // IQuaneVelControl, so an object of another type throws
                                // InvalidCastException and ends up in error.
                                constrl = (IQuaneVelControl)modAssemby.LoadObject(modulname, providerid, classname, "IQuaneVelControl", "Window", src);
                            }
                        }

                        if (constrl is UserControl)
                        {
                            // The control loaded here is disposed. frmUiWindow receives cntrl,
                            // which is null on this path.
                            if (cntrl == null)
                            {
                                ((UserControl)constrl).Dispose();
                            }

                            // The window gets a fresh GUID from clsGuid as its id, which becomes
                            // winid below.
                            wnd = new frmUiWindow(clsGuid.GetGuid(), p.InvokeId, false, src, uityp, typinfo, windowloadedcallback, cntrl, true, null);
                        }
                        else
                        {
                            // A loaded object that is not a UserControl, or no object at all, goes
                            // to the frame connector, which builds the window.
                            wnd = m_FrameConnector.GetWindow(src, uityp, typinfo, windowloadedcallback, cntrl);
                        }

                        if (error is null)
                        {
                            AddWindow(p.InvokeId, wnd);
                            winid = wnd.Id;
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ProjectData.ClearProjectError();
                }

                EventHandler<QuaneVelEventActionShowWindowArgs> showModalWindowEventEvent = ShowModalWindowEventEvent;
                // Success in the event means a non-empty window id.
                showModalWindowEventEvent?.Invoke(this, new QuaneVelEventActionShowWindowArgs(p.InvokeId, !Operators.CompareString(winid, "", false).Equals(0), error, src, uityp, typinfo, winid));
                // With defershowdialog true the window is only created and registered, and showing
                // it is left to the caller.
                if (error is null && !p.Result6)
                {
                    // ShowDialog blocks until the window closes, and its outcome is not used; the
                    // async result gets the window id either way.
                    ShowDialog(wnd);
                }

                if (!(error is null))
                {
                    ar.SetAsCompleted(error, false);
                }
                else
                {
                    ar.SetAsCompleted(winid, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// This overload passes no control and false for the defer flag, so the window is always
        /// shown modally inside the action.
        /// </summary>
        IAsyncResult IQuaneVelUIKernel.BeginShowModalWindow(string invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, string typinfo, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult6<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, EventHandler<QuaneVelEventWindowArgs>, IQuaneVelControl, bool>(new AsyncResult<string>(callback, state), "", src, uityp, typinfo, windowloadedcallback, null, false), ActionShowModalWindow, GUIThreadInvoker);
        }

        /// <summary>
        /// A caller that defers must show the window itself; the returned id finds it again through
        /// GetWindow.
        /// </summary>
        IAsyncResult IQuaneVelUIKernel.BeginShowModalWindow(string invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, string typinfo, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, IQuaneVelControl ctrl, bool defershowdialog, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult6<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, EventHandler<QuaneVelEventWindowArgs>, IQuaneVelControl, bool>(new AsyncResult<string>(callback, state), "", src, uityp, typinfo, windowloadedcallback, ctrl, defershowdialog), ActionShowModalWindow, GUIThreadInvoker);
        }

        string IQuaneVelUIKernel.EndShowModalWindow(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        /// <summary>
        /// Raised by ActionShowModalWindow after the window is registered and before it is shown.
        /// </summary>
        event EventHandler<QuaneVelEventActionShowWindowArgs> IQuaneVelUIKernel.ShowModalWindowEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler = ShowModalWindowEventEvent;
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowWindowArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowModalWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler = ShowModalWindowEventEvent;
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowWindowArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowModalWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised by ActionShowModalWindow before any control is loaded; setting Cancel stops it.
        /// </summary>
        event EventHandler<QuaneVelEventShowWindowValidArgs> IQuaneVelUIKernel.ShowModalWindowValidEvent
        {
            add
            {
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler = ShowModalWindowValidEventEvent;
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowWindowValidArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowModalWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler = ShowModalWindowValidEventEvent;
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowWindowValidArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowModalWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Needs MainForm. Without it, or when vetoed, the action completes with an empty id and no
        /// exception.
        /// </summary>
        private void ActionShowNonModalProgressWindow(object state)
        {
            try
            {
                PWDebug.TraceIn();
                // Result1 is the source and Result2 the title.
                ActionParameterResult2<IQuaneVelDescriptor, string> p = (ActionParameterResult2<IQuaneVelDescriptor, string>)state;
                AsyncResult<string> ar = (AsyncResult<string>)p.AsyncResult;
                Exception error = null;
                string res = "";
                try
                {
                    if (modGlobalVariables.MainForm != null)
                    {
                        QuaneVelEventShowProgressWindowValidArgs eValidate = new QuaneVelEventShowProgressWindowValidArgs(p.InvokeId, p.Result1, p.Result2);
                        EventHandler<QuaneVelEventShowProgressWindowValidArgs> nonModalProgressWindowValidEventEvent = ShowNonModalProgressWindowValidEventEvent;
                        nonModalProgressWindowValidEventEvent?.Invoke(this, eValidate);
                        // Unlike the modal actions, a veto here produces no
                        // QuaneVelExceptionValidCancel.
                        if (!eValidate.Cancel)
                        {
                            // A non-modal progress window is registered in the window list and
                            // shown without blocking.
                            IQuaneVelWindow newwnd = new clsNonModalProgressWindow(p.Result1, p.Result2);
                            AddWindow(p.InvokeId, newwnd);
                            // BeginShow is started without a callback and is not ended here, so
                            // the action returns while the window is showing.
                            newwnd.BeginShow(p.InvokeId, null, null);
                            res = newwnd.Id;
                            EventHandler<QuaneVelEventWindowArgs> windowLoadEventEvent = WindowLoadEventEvent;
                            windowLoadEventEvent?.Invoke(this, new QuaneVelEventWindowArgs(p.InvokeId, newwnd));
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ProjectData.ClearProjectError();
                }

                if (!(error is null))
                {
                    ar.SetAsCompleted(error, false);
                }
                else
                {
                    ar.SetAsCompleted(res, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Unlike BeginShowProgressWindow, no invoker is passed to StartAction.
        /// </summary>
        public IAsyncResult BeginShowNonModalProgressWindow(string invokeid, IQuaneVelDescriptor src, string title, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<IQuaneVelDescriptor, string>(new AsyncResult<string>(callback, state), invokeid, src, title), ActionShowNonModalProgressWindow);
        }

        public string EndShowNonModalProgressWindow(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        private void ActionShowPlantNodeMenuAfterSelectPlantNode(IAsyncResult ar)
        {
            try
            {
                PWDebug.TraceIn();
                AsyncResult<bool> ar2 = (AsyncResult<bool>)((ActionParameterResult1<IQuaneVelPlantNode>)ar.AsyncState).AsyncResult;
                bool ok = false;
                Exception exc = null;
                if (!(exc is null))
                {
                    ar2.SetAsCompleted(exc, false);
                }
                else if (!ok)
                {
                    ar2.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        private void ActionShowPlantNodeMenu(object state)
        {
            try
            {
                PWDebug.TraceIn();
                AsyncResult<bool> ar = (AsyncResult<bool>)((ActionParameterResult1<IQuaneVelPlantNode>)state).AsyncResult;
                Exception exc = null;
                bool ok = false;
                if (!(exc is null))
                {
                    ar.SetAsCompleted(exc, false);
                }
                else if (!ok)
                {
                    ar.SetAsCompleted(ok, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        public IAsyncResult BeginShowPlantNodeMenu(string invokeid, IQuaneVelPlantNode node, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelPlantNode>(new AsyncResult<bool>(callback, state), invokeid, node), ActionShowPlantNodeMenu);
        }

        public bool EndShowPlantNodeMenu(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Raised by ActionShowProgressWindow after the veto check; a handler that supplies
        /// ProgressWindow takes the frame connector's place.
        /// </summary>
        public event EventHandler<QuaneVelEventSetExternalProgressWindowArgs> SetExternalProgressWindow
        {
            add
            {
                EventHandler<QuaneVelEventSetExternalProgressWindowArgs> eventHandler = this.SetExternalProgressWindowEvent;
                EventHandler<QuaneVelEventSetExternalProgressWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventSetExternalProgressWindowArgs> value2 = (EventHandler<QuaneVelEventSetExternalProgressWindowArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.SetExternalProgressWindowEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventSetExternalProgressWindowArgs> eventHandler = this.SetExternalProgressWindowEvent;
                EventHandler<QuaneVelEventSetExternalProgressWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventSetExternalProgressWindowArgs> value2 = (EventHandler<QuaneVelEventSetExternalProgressWindowArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.SetExternalProgressWindowEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised by ActionShowProgressWindow after the dialog has closed, with the ShowDialog
        /// outcome as its success flag.
        /// </summary>
        public event EventHandler<QuaneVelEventActionShowProgressWindowArgs> ShowProgressWindowEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler = this.ShowProgressWindowEventEvent;
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowProgressWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowProgressWindowArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ShowProgressWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler = this.ShowProgressWindowEventEvent;
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowProgressWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowProgressWindowArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ShowProgressWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised first by ActionShowProgressWindow; setting Cancel stops the window.
        /// </summary>
        public event EventHandler<QuaneVelEventShowProgressWindowValidArgs> ShowProgressWindowValidEvent
        {
            add
            {
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler = this.ShowProgressWindowValidEventEvent;
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowProgressWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowProgressWindowValidArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ShowProgressWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler = this.ShowProgressWindowValidEventEvent;
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowProgressWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowProgressWindowValidArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ShowProgressWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Order: Valid veto, offer SetExternalProgressWindow subscribers the chance to supply the
        /// window, fall back to the frame connector, register it, show it modally. The call returns
        /// only after the window closes.
        /// </summary>
        private void ActionShowProgressWindow(object state)
        {
            try
            {
                PWDebug.TraceIn();
                bool result = false;
                // Result1 is the source, Result2 the title and Result3 the load callback.
                ActionParameterResult3<IQuaneVelDescriptor, string, EventHandler<QuaneVelEventWindowArgs>> p = (ActionParameterResult3<IQuaneVelDescriptor, string, EventHandler<QuaneVelEventWindowArgs>>)state;
                AsyncResult<string> ar = (AsyncResult<string>)p.AsyncResult;
                Exception error = null;
                string winid = "";
                IQuaneVelWindow wnd = null;
                QuaneVelEventShowProgressWindowValidArgs eValidate;
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> showProgressWindowValidEventEvent;
                QuaneVelEventSetExternalProgressWindowArgs eExtShow;
                EventHandler<QuaneVelEventSetExternalProgressWindowArgs> setExternalProgressWindowEvent;
                try
                {
                    result = true;
                    eValidate = new QuaneVelEventShowProgressWindowValidArgs(p.InvokeId, p.Result1, p.Result2);
                    showProgressWindowValidEventEvent = ShowProgressWindowValidEventEvent;
                    showProgressWindowValidEventEvent?.Invoke(this, eValidate);
                    if (eValidate.Cancel)
                    {
                        error = new QuaneVelExceptionValidCancel();
                        result = false;
                    }

                    if (result)
                    {
                        eExtShow = new QuaneVelEventSetExternalProgressWindowArgs(p.InvokeId, p.Result1, p.Result2, p.Result3);
                        setExternalProgressWindowEvent = SetExternalProgressWindowEvent;
                        setExternalProgressWindowEvent?.Invoke(this, eExtShow);
                        // With several handlers, the window set by the last one to write
                        // ProgressWindow is used.
                        wnd = eExtShow.ProgressWindow;
                        if (wnd is null)
                        {
                            // The fallback window gets a fresh GUID together with the same invoke
                            // id, callback, title and source.
                            wnd = m_FrameConnector.GetProgressWindow(clsGuid.GetGuid(), p.InvokeId, p.Result3, p.Result2, p.Result1);
                        }

                        // When no window is obtained the action fails quietly: the result is false
                        // and the async result completes with an empty id, not an exception.
                        if (wnd is null)
                        {
                            result = false;
                        }
                        else
                        {
                            // winid is set before the dialog, so the async result returns the id
                            // even when ShowDialog reports false, as it always does for a
                            // frmUiWindow.
                            winid = wnd.Id;
                            AddWindow(p.InvokeId, wnd);
                            result = ShowDialog(wnd);
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    result = false;
                    ProjectData.ClearProjectError();
                }

                EventHandler<QuaneVelEventActionShowProgressWindowArgs> showProgressWindowEventEvent = ShowProgressWindowEventEvent;
                // Example: a veto gives success false with QuaneVelExceptionValidCancel and
                // completes with that exception; no window gives success false with no error and
                // completes with an empty id.
                showProgressWindowEventEvent?.Invoke(this, new QuaneVelEventActionShowProgressWindowArgs(p.InvokeId, result, error, p.Result1, p.Result2, winid));
                if (!(error is null))
                {
                    ar.SetAsCompleted(error, false);
                }
                else
                {
                    ar.SetAsCompleted(winid, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        public IAsyncResult BeginShowProgressWindow(string invokeid, IQuaneVelDescriptor src, string title, EventHandler<QuaneVelEventWindowArgs> windowloadedcallback, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult3<IQuaneVelDescriptor, string, EventHandler<QuaneVelEventWindowArgs>>(new AsyncResult<string>(callback, state), invokeid, src, title, windowloadedcallback), ActionShowProgressWindow, GUIThreadInvoker);
        }

        public string EndShowProgressWindow(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        /// <summary>
        /// The frame connector gets the async result. On success this method does not complete it;
        /// only a veto or an exception completes it here.
        /// </summary>
        private void ActionShowWindow(object state)
        {
            try
            {
                PWDebug.TraceIn();
                // Result4 is the control, or null when the overload without one was used.
                ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl> p = (ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl>)state;
                AsyncResult<string> ar = (AsyncResult<string>)p.AsyncResult;
                Exception error = null;
                try
                {
                    QuaneVelEventShowWindowValidArgs eValidate = new QuaneVelEventShowWindowValidArgs(p.InvokeId, p.Result1, p.Result2, p.Result3);
                    EventHandler<QuaneVelEventShowWindowValidArgs> showWindowValidEventEvent = ShowWindowValidEventEvent;
                    showWindowValidEventEvent?.Invoke(this, eValidate);
                    if (eValidate.Cancel)
                    {
                        error = new QuaneVelExceptionValidCancel();
                    }

                    if (error is null)
                    {
                        IQuaneVelWindow wnd = null;
                        string winid = "";
                        if (m_FrameConnector != null)
                        {
                            wnd = m_FrameConnector.ShowWindow(ar, p.InvokeId, p.Result1, p.Result2, p.Result3, p.Result4);
                            // A null window is not registered and leaves winid empty.
                            if (wnd != null)
                            {
                                AddWindow(p.InvokeId, wnd);
                                winid = wnd.Id;
                            }
                        }

                        EventHandler<QuaneVelEventActionShowWindowArgs> showWindowEventEvent = ShowWindowEventEvent;
                        // Reports success even when there is no frame connector or no window was
                        // returned; winid is then empty.
                        showWindowEventEvent?.Invoke(this, new QuaneVelEventActionShowWindowArgs(p.InvokeId, true, null, p.Result1, p.Result2, p.Result3, winid));
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ProjectData.ClearProjectError();
                }

                if (!(error is null))
                {
                    ar.SetAsCompleted(error, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception e)
            {
                ProjectData.SetProjectError(e);
                PWDebug.ShowException(e);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Passes a null control; the overload below passes the caller's control.
        /// </summary>
        IAsyncResult IQuaneVelUIKernel.BeginShowWindow(string invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, string typinfo, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl>(new AsyncResult<string>(callback, state), invokeid, src, uityp, typinfo, null), ActionShowWindow, GUIThreadInvoker);
        }

        IAsyncResult IQuaneVelUIKernel.BeginShowWindow(string invokeid, IQuaneVelDescriptor src, QuaneVelEnumUserinterfaceType uityp, string typinfo, IQuaneVelControl ctrl, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult4<IQuaneVelDescriptor, QuaneVelEnumUserinterfaceType, string, IQuaneVelControl>(new AsyncResult<string>(callback, state), invokeid, src, uityp, typinfo, ctrl), ActionShowWindow, GUIThreadInvoker);
        }

        string IQuaneVelUIKernel.EndShowWindow(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        /// <summary>
        /// A null or empty provider collection completes with false, with no dialog and no event.
        /// </summary>
        private void ActionStartAsyncAction(object state)
        {
            AsyncResult<bool> ar = null;
            try
            {
                PWDebug.TraceIn();
                bool ok = false;
                ActionParameterResult2<string, ReadOnlyCollection<IQuaneVelAsyncActionProvider>> p = (ActionParameterResult2<string, ReadOnlyCollection<IQuaneVelAsyncActionProvider>>)state;
                ar = (AsyncResult<bool>)p.AsyncResult;
                if (p.Result2 != null && p.Result2.Count > 0)
                {
                    // The dialog's answer becomes ok, which is both the event's success flag and
                    // the completion value.
                    ok = m_FrameConnector.ShowAsyncActionDialog(p.Result1, p.Result2);
                    QuaneVelEventActionStartAsyncActionArgs e = new QuaneVelEventActionStartAsyncActionArgs(p.InvokeId, ok, null, p.Result1, p.Result2);
                    EventHandler<QuaneVelEventActionStartAsyncActionArgs> startAsyncActionEvent = StartAsyncActionEventEvent;
                    startAsyncActionEvent?.Invoke(this, e);
                }

                // Reached with ok still false when there are no providers.
                ar.SetAsCompleted(ok, false);
                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                // ar is still null when the cast of state failed, so the completion is skipped.
                ar?.SetAsCompleted(exc, false);

                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Result1 is the title and Result2 the provider collection.
        /// </summary>
        public IAsyncResult BeginStartAsyncAction(string invokeid, string title, ReadOnlyCollection<IQuaneVelAsyncActionProvider> actioncol, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult2<string, ReadOnlyCollection<IQuaneVelAsyncActionProvider>>(new AsyncResult<bool>(callback, state), invokeid, title, actioncol), ActionStartAsyncAction, GUIThreadInvoker);
        }

        public bool EndStartAsyncAction(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionBool(asyncResult);
        }

        /// <summary>
        /// Returns this object, so the Invoke, BeginInvoke and InvokeRequired members below do the
        /// marshalling through InstanceCommunicationWindow.
        /// </summary>
        public IQuaneVelGUIThreadInvoker GUIThreadInvoker => this;

        /// <summary>
        /// Raised by PrepareUnload; a handler that sets Cancel makes PrepareUnload return false.
        /// </summary>
        public event EventHandler<QuaneVelEventCancelBaseArgs> PrepareUIKernelUnload
        {
            add
            {
                EventHandler<QuaneVelEventCancelBaseArgs> eventHandler = PrepareUIKernelUnloadEvent;
                EventHandler<QuaneVelEventCancelBaseArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventCancelBaseArgs> value2 = (EventHandler<QuaneVelEventCancelBaseArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref PrepareUIKernelUnloadEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventCancelBaseArgs> eventHandler = PrepareUIKernelUnloadEvent;
                EventHandler<QuaneVelEventCancelBaseArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventCancelBaseArgs> value2 = (EventHandler<QuaneVelEventCancelBaseArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref PrepareUIKernelUnloadEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// InitializedFinished raises it only on its first call, so a handler added after that call
        /// is not reached by it.
        /// </summary>
        public event EventHandler<QuaneVelEventBaseArgs> InitialiseFinishedEvent
        {
            add
            {
                EventHandler<QuaneVelEventBaseArgs> eventHandler = InitialiseFinishedEventEvent;
                EventHandler<QuaneVelEventBaseArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventBaseArgs> value2 = (EventHandler<QuaneVelEventBaseArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref InitialiseFinishedEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventBaseArgs> eventHandler = InitialiseFinishedEventEvent;
                EventHandler<QuaneVelEventBaseArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventBaseArgs> value2 = (EventHandler<QuaneVelEventBaseArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref InitialiseFinishedEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// The kernel object from modGlobalVariables, read on each access.
        /// </summary>
        public IQuaneVelKernel QuaneVelKernel => modGlobalVariables.SOLRIREL;

        public IQuaneVelProgramParameter ProgramParameter => this;

        /// <summary>
        /// Raised by SetProgress, which drops any exception a handler throws.
        /// </summary>
        public event EventHandler<QuaneVelEventProgressArgs> ProgressEvent
        {
            add
            {
                EventHandler<QuaneVelEventProgressArgs> eventHandler = this.ProgressEventEvent;
                EventHandler<QuaneVelEventProgressArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventProgressArgs> value2 = (EventHandler<QuaneVelEventProgressArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ProgressEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventProgressArgs> eventHandler = this.ProgressEventEvent;
                EventHandler<QuaneVelEventProgressArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventProgressArgs> value2 = (EventHandler<QuaneVelEventProgressArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ProgressEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        public event EventHandler<QuaneVelEventActionProjectNodeArgs> ShowDeviceMenuEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler = ShowDeviceMenuEventEvent;
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionProjectNodeArgs> value2 = (EventHandler<QuaneVelEventActionProjectNodeArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowDeviceMenuEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler = ShowDeviceMenuEventEvent;
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionProjectNodeArgs> value2 = (EventHandler<QuaneVelEventActionProjectNodeArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowDeviceMenuEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        public event EventHandler<QuaneVelEventActionShowMessageBoxArgs> ShowMessageBoxEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionShowMessageBoxArgs> eventHandler = ShowMessageBoxEventEvent;
                EventHandler<QuaneVelEventActionShowMessageBoxArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowMessageBoxArgs> value2 = (EventHandler<QuaneVelEventActionShowMessageBoxArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowMessageBoxEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionShowMessageBoxArgs> eventHandler = ShowMessageBoxEventEvent;
                EventHandler<QuaneVelEventActionShowMessageBoxArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowMessageBoxArgs> value2 = (EventHandler<QuaneVelEventActionShowMessageBoxArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowMessageBoxEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised by ActionShowMessageBox with the computed default answer; a handler that sets
        /// Cancel answers in place of the box through MsgReturn.
        /// </summary>
        public event EventHandler<QuaneVelEventShowMessageBoxValidArgs> ShowMessageBoxValidEvent
        {
            add
            {
                EventHandler<QuaneVelEventShowMessageBoxValidArgs> eventHandler = ShowMessageBoxValidEventEvent;
                EventHandler<QuaneVelEventShowMessageBoxValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowMessageBoxValidArgs> value2 = (EventHandler<QuaneVelEventShowMessageBoxValidArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowMessageBoxValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventShowMessageBoxValidArgs> eventHandler = ShowMessageBoxValidEventEvent;
                EventHandler<QuaneVelEventShowMessageBoxValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowMessageBoxValidArgs> value2 = (EventHandler<QuaneVelEventShowMessageBoxValidArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowMessageBoxValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        public event EventHandler<QuaneVelEventActionShowProgressWindowArgs> ShowNonModalProgressWindowEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler = ShowNonModalProgressWindowEventEvent;
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowProgressWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowProgressWindowArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowNonModalProgressWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler = ShowNonModalProgressWindowEventEvent;
                EventHandler<QuaneVelEventActionShowProgressWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowProgressWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowProgressWindowArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowNonModalProgressWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// ActionShowNonModalProgressWindow raises it only when MainForm is set.
        /// </summary>
        public event EventHandler<QuaneVelEventShowProgressWindowValidArgs> ShowNonModalProgressWindowValidEvent
        {
            add
            {
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler = ShowNonModalProgressWindowValidEventEvent;
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowProgressWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowProgressWindowValidArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowNonModalProgressWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler = ShowNonModalProgressWindowValidEventEvent;
                EventHandler<QuaneVelEventShowProgressWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowProgressWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowProgressWindowValidArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowNonModalProgressWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        public event EventHandler<QuaneVelEventActionPlantNodeArgs> ShowPlantNodeMenuEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionPlantNodeArgs> eventHandler = ShowPlantNodeMenuEventEvent;
                EventHandler<QuaneVelEventActionPlantNodeArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionPlantNodeArgs> value2 = (EventHandler<QuaneVelEventActionPlantNodeArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowPlantNodeMenuEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionPlantNodeArgs> eventHandler = ShowPlantNodeMenuEventEvent;
                EventHandler<QuaneVelEventActionPlantNodeArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionPlantNodeArgs> value2 = (EventHandler<QuaneVelEventActionPlantNodeArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowPlantNodeMenuEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised by ActionShowWindow after a window request that was not vetoed.
        /// </summary>
        public event EventHandler<QuaneVelEventActionShowWindowArgs> ShowWindowEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler = ShowWindowEventEvent;
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowWindowArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler = ShowWindowEventEvent;
                EventHandler<QuaneVelEventActionShowWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionShowWindowArgs> value2 = (EventHandler<QuaneVelEventActionShowWindowArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowWindowEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised first by ActionShowWindow; setting Cancel stops the request.
        /// </summary>
        public event EventHandler<QuaneVelEventShowWindowValidArgs> ShowWindowValidEvent
        {
            add
            {
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler = ShowWindowValidEventEvent;
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowWindowValidArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler = ShowWindowValidEventEvent;
                EventHandler<QuaneVelEventShowWindowValidArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventShowWindowValidArgs> value2 = (EventHandler<QuaneVelEventShowWindowValidArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref ShowWindowValidEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised at the end of DoOnSingleInstanceActivatedCallback, after any open has finished; a
        /// SHUTDOWN command line returns before it.
        /// </summary>
        public event EventHandler<QuaneVelEventSingleInstanceReloadedArgs> SingelInstanceReloadedEvent
        {
            add
            {
                EventHandler<QuaneVelEventSingleInstanceReloadedArgs> eventHandler = this.SingelInstanceReloadedEventEvent;
                EventHandler<QuaneVelEventSingleInstanceReloadedArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventSingleInstanceReloadedArgs> value2 = (EventHandler<QuaneVelEventSingleInstanceReloadedArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.SingelInstanceReloadedEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventSingleInstanceReloadedArgs> eventHandler = this.SingelInstanceReloadedEventEvent;
                EventHandler<QuaneVelEventSingleInstanceReloadedArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventSingleInstanceReloadedArgs> value2 = (EventHandler<QuaneVelEventSingleInstanceReloadedArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.SingelInstanceReloadedEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised by ActionStartAsyncAction after the dialog, and only when there was at least one
        /// provider.
        /// </summary>
        public event EventHandler<QuaneVelEventActionStartAsyncActionArgs> StartAsyncActionEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionStartAsyncActionArgs> eventHandler = this.StartAsyncActionEventEvent;
                EventHandler<QuaneVelEventActionStartAsyncActionArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionStartAsyncActionArgs> value2 = (EventHandler<QuaneVelEventActionStartAsyncActionArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.StartAsyncActionEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionStartAsyncActionArgs> eventHandler = this.StartAsyncActionEventEvent;
                EventHandler<QuaneVelEventActionStartAsyncActionArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionStartAsyncActionArgs> value2 = (EventHandler<QuaneVelEventActionStartAsyncActionArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.StartAsyncActionEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        IQuaneVelSystemInformation IQuaneVelUIKernel.SystemInformation => m_SystemInformation;

        /// <summary>
        /// A copy made under the lock. Once the kernel is disposed it is an empty list.
        /// </summary>
        public ReadOnlyCollection<IQuaneVelWindow> WindowCollection
        {
            get
            {
                List<IQuaneVelWindow> result = null;
                // The null check comes before the lock, because Monitor.Enter on a null list would
                // throw.
                if (m_WindowCol != null)
                {
                    List<IQuaneVelWindow> windowColLock = m_WindowCol;
                    Monitor.Enter(windowColLock);
                    try
                    {
                        result = new List<IQuaneVelWindow>(m_WindowCol);
                        // Returning inside try still runs finally, so the lock is released.
                        return result.AsReadOnly();
                    }
                    finally { Monitor.Exit(windowColLock); }
                }

                result = new List<IQuaneVelWindow>();
                return result.AsReadOnly();
            }
        }

        /// <summary>
        /// Raised by AddWindow for a newly added window with a non-empty invoke id, and by
        /// ActionShowNonModalProgressWindow.
        /// </summary>
        public event EventHandler<QuaneVelEventWindowArgs> WindowLoadEvent
        {
            add
            {
                EventHandler<QuaneVelEventWindowArgs> eventHandler = WindowLoadEventEvent;
                EventHandler<QuaneVelEventWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventWindowArgs> value2 = (EventHandler<QuaneVelEventWindowArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref WindowLoadEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventWindowArgs> eventHandler = WindowLoadEventEvent;
                EventHandler<QuaneVelEventWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventWindowArgs> value2 = (EventHandler<QuaneVelEventWindowArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref WindowLoadEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Raised by RemoveWindow when a registered window is taken out.
        /// </summary>
        public event EventHandler<QuaneVelEventWindowArgs> WindowUnloadEvent
        {
            add
            {
                EventHandler<QuaneVelEventWindowArgs> eventHandler = WindowUnloadEventEvent;
                EventHandler<QuaneVelEventWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventWindowArgs> value2 = (EventHandler<QuaneVelEventWindowArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref WindowUnloadEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventWindowArgs> eventHandler = WindowUnloadEventEvent;
                EventHandler<QuaneVelEventWindowArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventWindowArgs> value2 = (EventHandler<QuaneVelEventWindowArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref WindowUnloadEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// The LCID currently selected in MainLanguage, the same value Update passes on.
        /// </summary>
        public int Language => modGlobalVariables.MainLanguage.SelectedLCID;

        /// <summary>
        /// WPF user interfaces run wherever WPF exists; under Mono (no WPF) the parts show their
        /// WinForms twins.
        /// </summary>
        public bool WPFUiSupported => Type.GetType("Mono.Runtime") == null;

        /// <summary>
        /// Package UIs, and node UIs that have a provider, open as windows. Anything else is
        /// started as an application of the node. The async result holds the window or package id,
        /// or the exception.
        /// </summary>
        private void ActionDoProjectNodeAction(object state)
        {
            ActionParameterResult4<IQuaneVelProjectNode, QuaneVelEnumUserinterfaceType, string, bool> p;
            AsyncResult<string> ar;
            Exception error;
            string pkgid;
            QuaneVelEventActionBaseArgs e;
            string providerid;
            // Filled through ref by GetUserInterfaceProgId, as issingleui is below.
            QuaneVelEnumWindowDisplayTyp displaytyp = default;
            try
            {
                PWDebug.TraceIn();
                p = (ActionParameterResult4<IQuaneVelProjectNode, QuaneVelEnumUserinterfaceType, string, bool>)state;
                ar = (AsyncResult<string>)p.AsyncResult;
                error = null;
                pkgid = "";
                bool issingleui;
                IAsyncResult asyncResult2;
                IAsyncResult asyncResult;
                try
                {
                    // A null node does nothing: pkgid stays empty, so the event reports failure
                    // without an error and the result completes with an empty string.
                    if (!(p.Result1 is null))
                    {
                        providerid = "";
                        // Example: for PackageUi the provider lookup is skipped and the window
                        // path below is always taken; for any other type a non-empty provider id
                        // takes the window path, and an empty one starts the node's application.
                        if (!p.Result2.Equals(QuaneVelEnumUserinterfaceType.PackageUi))
                        {
                            IQuaneVelProjectNode constartobj = p.Result1;
                            QuaneVelEnumUserinterfaceType uityp = p.Result2;
                            string typinfo = p.Result3;
                            issingleui = false;
                            providerid = modUseCase.GetUserInterfaceProgId(constartobj, uityp, typinfo, ref displaytyp, ref issingleui);
                        }

                        // A non-short-circuit Or. GetUserInterfaceProgId was skipped for
                        // PackageUi, so providerid is still empty in that case.
                        if (p.Result2.Equals(QuaneVelEnumUserinterfaceType.PackageUi) | !Operators.CompareString(providerid, "", false).Equals(0))
                        {
                            // Begin is followed directly by End, so this blocks until the window
                            // request has completed.
                            asyncResult2 = ((IQuaneVelUIKernel)this).BeginShowWindow(p.InvokeId, p.Result1, p.Result2, p.Result3, null, null);
                            if (asyncResult2 != null)
                            {
                                // An empty id from the window request is turned into an error
                                // here.
                                pkgid = ((IQuaneVelUIKernel)this).EndShowWindow(asyncResult2);
                                if (string.IsNullOrEmpty(pkgid))
                                {
                                    error = new QuaneVelException("IQuaneVelUIKernel->EndShowWindow returned empty string");
                                }
                            }
                            else
                            {
                                error = new QuaneVelException("IQuaneVelUIKernel->BeginShowWindow returned null");
                            }
                        }
                        else
                        {
                            // A node that does not implement IQuaneVelProjectNodeInt throws
                            // InvalidCastException here, which ends up in error.
                            IQuaneVelProjectNodeInt pn = (IQuaneVelProjectNodeInt)p.Result1;
                            asyncResult = pn.BeginStartApplication(p.Result2, p.Result3);
                            // End follows Begin directly, so this waits for the application start.
                            pkgid = pn.EndStartApplication(asyncResult);
                            // With verbose set, an empty id from the application start shows an
                            // information message with the node caption.
                            if (p.Result4 && Operators.CompareString(pkgid, "", false).Equals(0))
                            {
                                modMessage.ShowMessage(modMessage.MSG_NO_PARAMETER, QuaneVelEnumMessageTypes.Information, 0L, p.Result1.Caption);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ProjectData.ClearProjectError();
                }

                // Success means a non-empty id. DoProjectNodeActionEvent is raised before
                // completion, whatever the outcome.
                e = new QuaneVelEventActionBaseArgs(p.InvokeId, !Operators.CompareString(pkgid, "", false).Equals(0), error);
                EventHandler<QuaneVelEventActionBaseArgs> doProjectNodeActionEventEvent = DoProjectNodeActionEventEvent;
                doProjectNodeActionEventEvent?.Invoke(this, e);
                if (!(error is null))
                {
                    ar.SetAsCompleted(error, false);
                }
                else
                {
                    ar.SetAsCompleted(pkgid, false);
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc4)
            {
                ProjectData.SetProjectError(exc4);
                PWDebug.ShowException(exc4);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Result4 carries the verbose flag, which only matters on the application-start path.
        /// </summary>
        IAsyncResult IQuaneVelUIKernelAction.BeginDoProjectNodeAction(string invokeid, IQuaneVelProjectNode projectnode, QuaneVelEnumUserinterfaceType uityp, string typinfo, bool verbose, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult4<IQuaneVelProjectNode, QuaneVelEnumUserinterfaceType, string, bool>(new AsyncResult<string>(callback, state), "", projectnode, uityp, typinfo, verbose), ActionDoProjectNodeAction);
        }

        string IQuaneVelUIKernelAction.EndDoProjectNodeAction(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndActionString(asyncResult);
        }

        /// <summary>
        /// Synchronous form. It marshals itself onto the GUI thread, then runs the async action
        /// inside the frame's progress dialog with verbose set. A null node gives an empty string.
        /// Errors are logged and give an empty string.
        /// </summary>
        string IQuaneVelUIKernelAction.DoProjectNodeAction(string invokeid, IQuaneVelProjectNode projectnode, QuaneVelEnumUserinterfaceType uityp, string typinfo)
        {
            string result = "";
            try
            {
                PWDebug.TraceIn();
                if (!(projectnode is null))
                {
                    if (GUIThreadInvoker.InvokeRequired)
                    {
                        // Re-invokes this same method on the GUI thread with the same arguments
                        // and returns its answer as text.
                        result = Conversions.ToString(GUIThreadInvoker.Invoke(new Func<string, IQuaneVelProjectNode, QuaneVelEnumUserinterfaceType, string, string>(((IQuaneVelUIKernelAction)this).DoProjectNodeAction), invokeid, projectnode, uityp, typinfo));
                    }
                    else
                    {
                        // args is the object array built below: invoke id, node, UI type and type
                        // info, read back by position.
                        Func<object[], AsyncCallback, object, IAsyncResult> beginfunc = (object[] args, AsyncCallback callback, object state) =>
                        {
                            return ((IQuaneVelUIKernelAction)this).BeginDoProjectNodeAction(Conversions.ToString(args[0]), (IQuaneVelProjectNode)args[1], (QuaneVelEnumUserinterfaceType)Conversions.ToInteger(args[2]), Conversions.ToString(args[3]), true, callback, state);
                        };
                        // ShowProgressDialog gets both halves of the async call and the argument
                        // array; result is still empty when passed.
                        object dialogResult = RuntimeHelpers.GetObjectValue(m_FrameConnector.ShowProgressDialog(null, beginfunc, new Func<IAsyncResult, string>(((IQuaneVelUIKernelAction)this).EndDoProjectNodeAction), null, result, new object[] { invokeid, projectnode, uityp, typinfo }));
                        if (dialogResult != null)
                        {
                            // Any non-null return becomes text, so a window or package id comes
                            // back as the string result.
                            result = dialogResult.ToString();
                        }
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Raised once per ActionDoProjectNodeAction run, a run for a null node included.
        /// </summary>
        public event EventHandler<QuaneVelEventActionBaseArgs> DoProjectNodeActionEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionBaseArgs> eventHandler = this.DoProjectNodeActionEventEvent;
                EventHandler<QuaneVelEventActionBaseArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionBaseArgs> value2 = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.DoProjectNodeActionEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionBaseArgs> eventHandler = this.DoProjectNodeActionEventEvent;
                EventHandler<QuaneVelEventActionBaseArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionBaseArgs> value2 = (EventHandler<QuaneVelEventActionBaseArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.DoProjectNodeActionEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Lets the user pick a catalogue node under the parent, then starts the project exchange.
        /// The async result is completed later in Project_ExchangeProjectNodeCallback. Returns
        /// false when the dialog is cancelled or the exchange could not start.
        /// </summary>
        private bool DoExchangeProjectNode(string invokeid, AsyncResult<IQuaneVelProjectNode> result, IQuaneVelProjectNode prjnode, IQuaneVelProjectNode parentprjnod)
        {
            bool res = false;
            // The dialog is given the parent, not the node being replaced.
            IQuaneVelCatalogueNode catnode = m_FrameConnector.ShowSelectCatalogueNodeDialog(parentprjnod);
            if (catnode != null)
            {
                // The state object carries ar, the invoke id, the old node and the chosen
                // catalogue node, which Project_ExchangeProjectNodeCallback reads back. The result
                // is true only when Begin returns an async result.
                res = modGlobalVariables.SOLRIREL.Project.BeginExchangeProjectNode(invokeid, prjnode.Id, catnode.Id, Project_ExchangeProjectNodeCallback, new ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelCatalogueNode>(result, invokeid, prjnode, catnode)) != null;
            }

            return res;
        }

        /// <summary>
        /// Reposts itself to the GUI thread, because it goes on to show the catalogue dialog.
        /// </summary>
        private void SOLRIREL_SetSelectedProjectNodeCallback(IAsyncResult ar)
        {
            if (GUIThreadInvoker.InvokeRequired)
            {
                // The same callback runs again on the GUI thread with the same async result, and
                // this call returns at once.
                GUIThreadInvoker.BeginInvoke(new Action<IAsyncResult>(SOLRIREL_SetSelectedProjectNodeCallback), ar);
                return;
            }

            ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelProjectNode> state;
            AsyncResult<IQuaneVelProjectNode> ar2;
            Exception error;
            bool result = false;
            try
            {
                PWDebug.TraceIn();
                state = (ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelProjectNode>)ar.AsyncState;
                ar2 = (AsyncResult<IQuaneVelProjectNode>)state.AsyncResult;
                error = null;
                try
                {
                    // A false selection result skips the exchange, and ar is completed below with
                    // null.
                    result = modGlobalVariables.SOLRIREL.EndSetSelectedProjectNode(ar);
                    if (result)
                    {
                        result = DoExchangeProjectNode(state.InvokeId, ar2, state.Result1, state.Result2);
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ProjectData.ClearProjectError();
                }

                // Completes here only on failure. On success the exchange callback completes ar2.
                if (!result | !(error is null))
                {
                    QuaneVelEventActionProjectNodeArgs e = new QuaneVelEventActionProjectNodeArgs(state.InvokeId, result, error, null);
                    EventHandler<QuaneVelEventActionProjectNodeArgs> exchangeProjectNodeEventEvent = ExchangeProjectNodeEventEvent;
                    exchangeProjectNodeEventEvent?.Invoke(this, e);
                    if (!(error is null))
                    {
                        ar2.SetAsCompleted(error, false);
                    }
                    else
                    {
                        ar2.SetAsCompleted((IQuaneVelProjectNode)null, false);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc4)
            {
                ProjectData.SetProjectError(exc4);
                PWDebug.ShowException(exc4);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// An exception from EndExchangeProjectNode is dropped, and it is reported as a failure
        /// with a null node. The event and the completion always carry the new node or null, never
        /// an exception.
        /// </summary>
        private void Project_ExchangeProjectNodeCallback(IAsyncResult ar)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelCatalogueNode> state = (ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelCatalogueNode>)ar.AsyncState;
                string instanceid = "";
                IQuaneVelProjectNode newprjnod = null;
                AsyncResult<IQuaneVelProjectNode> ar2 = (AsyncResult<IQuaneVelProjectNode>)state.AsyncResult;
                QuaneVelEventActionProjectNodeArgs e;
                try
                {
                    // instanceid stays empty when End throws, so the node lookup below is skipped.
                    instanceid = modGlobalVariables.SOLRIREL.Project.EndExchangeProjectNode(ar);
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    ProjectData.ClearProjectError();
                }

                if (!Operators.CompareString(instanceid, "", false).Equals(0))
                {
                    // If GetProjectNode returns null, the event also reports failure and ar
                    // completes with null.
                    newprjnod = modGlobalVariables.SOLRIREL.Project.GetProjectNode(instanceid);
                }

                e = new QuaneVelEventActionProjectNodeArgs(state.InvokeId, newprjnod != null, null, newprjnod);
                EventHandler<QuaneVelEventActionProjectNodeArgs> exchangeProjectNodeEventEvent = ExchangeProjectNodeEventEvent;
                exchangeProjectNodeEventEvent?.Invoke(this, e);
                ar2.SetAsCompleted(newprjnod, false);
                PWDebug.TraceOut();
            }
            catch (Exception exc3)
            {
                ProjectData.SetProjectError(exc3);
                PWDebug.ShowException(exc3);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Replaces a device. The node must support the ReplaceDevice use case. Its first parent,
        /// or null for a top-level node, is selected first, so the catalogue dialog and the
        /// exchange run against it.
        /// </summary>
        private void ActionExchangeProjectNode(object state)
        {
            try
            {
                PWDebug.TraceIn();
                ActionParameterResult1<IQuaneVelProjectNode> p = (ActionParameterResult1<IQuaneVelProjectNode>)state;
                AsyncResult<IQuaneVelProjectNode> ar = (AsyncResult<IQuaneVelProjectNode>)p.AsyncResult;
                Exception error = null;
                bool ok = false;
                try
                {
                    IQuaneVelProjectNode parent = null;
                    IQuaneVelProjectNode prjnod = p.Result1;
                    // Example: a null node, or one whose catalogue object does not support
                    // ReplaceDevice, makes ok false; the event then reports failure and ar
                    // completes with null.
                    ok = prjnod != null;
                    if (ok)
                    {
                        ok = prjnod.CatalogueObject.UseCaseSupported(QuaneVelEnumDeviceUseCase.ReplaceDevice);
                    }

                    if (ok)
                    {
                        if (prjnod.Parents.Count > 0)
                        {
                            // Only the first parent is used when a node has several.
                            parent = prjnod.Parents[0];
                        }

                        // When the parent is not yet selected, selecting it is async, and the
                        // exchange continues in SOLRIREL_SetSelectedProjectNodeCallback.
                        if (modGlobalVariables.SOLRIREL.SelectedProjectNode != parent)
                        {
                            // A null async result from the selection counts as failure, and ar is
                            // completed below.
                            if (modGlobalVariables.SOLRIREL.BeginSetSelectedProjectNode(p.InvokeId, parent, SOLRIREL_SetSelectedProjectNodeCallback, new ActionParameterResult2<IQuaneVelProjectNode, IQuaneVelProjectNode>(ar, p.InvokeId, prjnod, parent)) == null)
                            {
                                ok = false;
                            }
                        }
                        else
                        {
                            // A cancelled catalogue dialog gives false, so ar is completed below.
                            ok = DoExchangeProjectNode(p.InvokeId, ar, prjnod, parent);
                        }
                    }
                }
                catch (Exception exc)
                {
                    ProjectData.SetProjectError(exc);
                    error = exc;
                    ok = false;
                    ProjectData.ClearProjectError();
                }

                // Completes only when the action did not get under way. Otherwise the callbacks
                // complete it.
                if (!ok | !(error is null))
                {
                    QuaneVelEventActionProjectNodeArgs e = new QuaneVelEventActionProjectNodeArgs(p.InvokeId, ok, error, null);
                    EventHandler<QuaneVelEventActionProjectNodeArgs> exchangeProjectNodeEventEvent = ExchangeProjectNodeEventEvent;
                    exchangeProjectNodeEventEvent?.Invoke(this, e);
                    if (!(error is null))
                    {
                        ar.SetAsCompleted(error, false);
                    }
                    else
                    {
                        ar.SetAsCompleted((IQuaneVelProjectNode)null, false);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc4)
            {
                ProjectData.SetProjectError(exc4);
                PWDebug.ShowException(exc4);
                ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// The AsyncResult created here travels through the selection and exchange callbacks and is
        /// completed by whichever of them ends the action.
        /// </summary>
        public IAsyncResult BeginExchangeProjectNode(string invokeid, IQuaneVelProjectNode prjnod, AsyncCallback callback, object state)
        {
            return AsyncResultFactory.StartAction(new ActionParameterResult1<IQuaneVelProjectNode>(new AsyncResult<IQuaneVelProjectNode>(callback, state), "", prjnod), ActionExchangeProjectNode);
        }

        public IQuaneVelProjectNode EndExchangeProjectNode(IAsyncResult asyncResult)
        {
            return AsyncResultFactory.EndAction<IQuaneVelProjectNode>(asyncResult);
        }

        /// <summary>
        /// Raised by ActionExchangeProjectNode, SOLRIREL_SetSelectedProjectNodeCallback or
        /// Project_ExchangeProjectNodeCallback, whichever ends the action; a failure carries a null
        /// node.
        /// </summary>
        public event EventHandler<QuaneVelEventActionProjectNodeArgs> ExchangeProjectNodeEvent
        {
            add
            {
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler = this.ExchangeProjectNodeEventEvent;
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionProjectNodeArgs> value2 = (EventHandler<QuaneVelEventActionProjectNodeArgs>)Delegate.Combine(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ExchangeProjectNodeEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler = this.ExchangeProjectNodeEventEvent;
                EventHandler<QuaneVelEventActionProjectNodeArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<QuaneVelEventActionProjectNodeArgs> value2 = (EventHandler<QuaneVelEventActionProjectNodeArgs>)Delegate.Remove(eventHandler2, value);
                    eventHandler = Interlocked.CompareExchange(ref this.ExchangeProjectNodeEventEvent, value2, eventHandler2);
                }
                while ((object)eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Marshals onto the GUI thread, then creates the project inside the frame's progress
        /// dialog. Any result that is not a bool gives false.
        /// </summary>
        bool IQuaneVelUIKernelAction.NewProject(string invokeid, string name, QuaneVelEnumSaveMode mode)
        {
            bool result = false;
            try
            {
                PWDebug.TraceIn();
                if (GUIThreadInvoker.InvokeRequired)
                {
                    // Re-invokes this method on the GUI thread; Conversions.ToBoolean turns the
                    // null that Invoke returns after an error into false.
                    result = Conversions.ToBoolean(GUIThreadInvoker.Invoke(new Func<string, string, QuaneVelEnumSaveMode, bool>(((IQuaneVelUIKernelAction)this).NewProject), invokeid, name, mode));
                }
                else
                {
                    Func<object[], AsyncCallback, object, IAsyncResult> beginfunc = (object[] args, AsyncCallback callback, object state) =>
                    {
                        // args holds invoke id, name and mode, in that order; the mode is boxed in
                        // the array and read back through ToInteger.
                        return modGlobalVariables.SOLRIRELAction.BeginNewProject(Conversions.ToString(args[0]), Conversions.ToString(args[1]), (QuaneVelEnumSaveMode)Conversions.ToInteger(args[2]), callback, state);
                    };

                    Func<IAsyncResult, object> endfunc = (IAsyncResult x) =>
                    {
                        return modGlobalVariables.SOLRIRELAction.EndNewProject(x);
                    };

                    object resObj = RuntimeHelpers.GetObjectValue(m_FrameConnector.ShowProgressDialog(null, beginfunc, endfunc, null, result, new object[] { invokeid, name, mode }));
                    if (resObj is bool)
                    {
                        result = (bool)resObj;
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Unloads every window whose source is the removed node. It walks a snapshot from the end,
        /// so windows that remove themselves while unloading do not upset the loop.
        /// </summary>
        public void Project_RemoveProjectNode(object sender, QuaneVelEventActionProjectNodeArgs e)
        {
            try
            {
                PWDebug.TraceIn();
                ReadOnlyCollection<IQuaneVelWindow> windowCollection = WindowCollection;
                for (int i = windowCollection.Count - 1; i >= 0; i--)
                {
                    IQuaneVelWindow wnd = windowCollection[i];
                    // Windows without a source are skipped. A null ProjectNode in e throws, which
                    // the catch logs, and the remaining windows are not checked.
                    if (wnd.Source != null && Operators.CompareString(wnd.Source.Id, e.ProjectNode.Id, false).Equals(0))
                    {
                        // Example: with windows W1 and W2 both showing node N, W2 is unloaded
                        // first, then W1.
                        AsyncActionHelper.UnloadWindow(wnd);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }
        }

        public IAsyncResult BeginInvoke(Delegate dlgt)
        {
            return BeginInvoke(dlgt, null);
        }

        /// <summary>
        /// Posts to the GUI thread through InstanceCommunicationWindow, then, on the GUI thread only,
        /// pumps pending messages with DoEvents. Errors are logged and give null.
        /// </summary>
        public IAsyncResult BeginInvoke(Delegate dlgt, params object[] args)
        {
            IAsyncResult result = null;
            try
            {
                result = m_PWApp.InstanceCommunicationWindow.BeginInvoke(dlgt, args);
                // On the GUI thread the queued call can then run during DoEvents before this
                // method returns; from another thread it runs later.
                if (!m_PWApp.InstanceCommunicationWindow.InvokeRequired)
                    Application.DoEvents();
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            return result;
        }

        public object Invoke(Delegate dlgt)
        {
            return Invoke(dlgt, null);
        }

        /// <summary>
        /// Runs synchronously on the GUI thread. Exceptions are logged and swallowed, so callers
        /// get null instead of an error.
        /// </summary>
        public object Invoke(Delegate dlgt, params object[] args)
        {
            object result = null;
            try
            {
                // Blocks the calling thread until the delegate has run on the thread of
                // InstanceCommunicationWindow.
                result = RuntimeHelpers.GetObjectValue(m_PWApp.InstanceCommunicationWindow.Invoke(dlgt, args));
            }
            catch (Exception exc)
            {
                ProjectData.SetProjectError(exc);
                PWDebug.ShowException(exc);
                ProjectData.ClearProjectError();
            }

            return result;
        }

        public bool InvokeRequired => m_PWApp.InstanceCommunicationWindow.InvokeRequired;
    }
}
