/*
 * Handles callbacks from the FDT container for the PWDO data object. Dialogs, progress, window
 * opening, UI-close failures, log events, topology changes and DTM notifications each land here.
 * Nearly every handler first resolves the DTM or node id to a project node through
 * m_SOLRIREL.Project.GetProjectNode and then either acts on the UI kernel (m_PWPOUiKernel) or the
 * error handler, or forwards the event to the node's own DtmProxy_Events_* method. Kernel
 * Begin/End pairs are called back to back, so each call blocks until the kernel has finished.
 * Shared state includes the m_UICloseFailCallbackList dictionary, guarded by m_LockObject, and the
 * m_CCLogFile path. The flags m_TopologyAddActive, m_TopologyRemoveActive, m_RemoveId and
 * m_FrameProjectSaveActive make some handlers ignore notifications while they are set.
 * ActionOpenWindow is the action-state counterpart of OpenWindow and reports its outcome through
 * an AsyncResultNoResult.
 */
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WELMELOR.Controls;

using OEMFDTContainer.Runtime;        // for DTMStateEnum
using OEMFDTContainer.Runtime.Callbacks;
using WELMELOR.Classes.Helpers;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;

namespace WELMELOR.Classes
{
    /// <summary>DataObject for FDT PWDO</summary>
    public partial class clsPWDO : clsPWBase, IDTMCallbackInterceptor, IQuaneVelDevice, IQuaneVelDescriptor, IQuaneVelDeviceInt, IEnvironment, IEnvironmentFdt1, ILogEventListener, IEnvironmentGui
    {
        #region Events of OEMFDTContainer.Runtime.Callbacks.OEMCallbackInterceptor

        /// <summary>External UI functionality for the dialog GUI function.</summary><param name="dtmId">DTM identifier</param><param name="text">Raw text to be shown in the dialog</param><param name="caption">Caption of the dialog</param><param name="buttons">Buttons to be shown in the dialog window</param><param name="typ">Type of the dialog window</param><param name="defaultButton">The default button on the dialog that can get selected by pressing enter by the user</param><param name="helpFile">Not supported</param><param name="helpContext">Not supported</param><returns>Result of the dialog</returns><remarks>OEM - Any OEM can create a custom OEM Callback Interceptor that inherits from this class and set the instance of the callback interceptor OEMDTMCallbackInterceptorInstance in FDTGroupProxy without changing anything else of the framework. For each call the interceptor has to check if the specific function is implemented. The Ui functions of the interceptor have to be thread safe.</remarks>
        OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum IEnvironmentGui.ShowDialog(string dtmId, string text, string caption, OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum buttons, OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageTypeEnum typ, OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum defaultButton,
            string helpFile, string helpContext)
        {
            // Start value only; the switch below overwrites it from the default button before any
            // dialog is shown.
            OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.None;

            try
            {
                PWDebug.TraceIn();

                // A null node means no dialog and no error entry are produced, and the caller gets
                // the default-button answer chosen below.
                IQuaneVelProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId);

                // Preselects the default button as the answer. It is returned unchanged when no
                // project node is found, when the kernel hands back a null async result, or when
                // the dialog returns a value not mapped below. For example, defaultButton Cancel
                // yields Cancel in those cases, and any unlisted default button yields None.
                switch (defaultButton)
                {
                    case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Abort:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Abort;
                        break;
                    case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Retry:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Retry;
                        break;
                    case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Ignore:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Ignore;
                        break;
                    case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.OK:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.OK;
                        break;
                    case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Cancel:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Cancel;
                        break;
                    case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Yes:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Yes;
                        break;
                    case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.No:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.No;
                        break;
                    default:
                        ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.None;
                        break;
                }

                // Everything that builds and shows the dialog is skipped for ids that do not
                // resolve to a project node.
                if (projectNode != null)
                {
                    // Info is the fallback when typ matches none of the four cases below.
                    QuaneVelEnumMessageTypes messageTyp = QuaneVelEnumMessageTypes.Info;

                    // Prefixes the node caption so the user sees which device is asking. For
                    // example, node caption "Pump 1" and caption "Warning" give "Pump 1 -
                    // Warning". An empty node caption leaves the caption unchanged.
                    if (projectNode.Caption != "")
                    {
                        caption = projectNode.Caption + " - " + caption;
                    }

                    // Maps the container's message type onto the kernel's flag enum. The button
                    // group and default-button flags are OR-ed onto this value afterwards.
                    switch (typ)
                    {
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageTypeEnum.Question:
                            messageTyp = QuaneVelEnumMessageTypes.Question;
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageTypeEnum.Error:
                            messageTyp = QuaneVelEnumMessageTypes.Error;
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageTypeEnum.Warning:
                            messageTyp = QuaneVelEnumMessageTypes.Warning;
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageTypeEnum.Inform:
                            messageTyp = QuaneVelEnumMessageTypes.Info;
                            break;
                    }

                    // The default-button flag is the position of the default button inside the
                    // chosen group. For example, YesNoCancel with default Cancel gives YesNoCancel
                    // | DefaultButton3, and RetryCancel with default Cancel gives RetryCancel |
                    // DefaultButton2. A default button that is not part of the group adds no
                    // default flag. Ok adds only OkOnly.
                    switch (buttons)
                    {
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum.AbortRetryIgnore:
                            messageTyp = messageTyp | QuaneVelEnumMessageTypes.AbortRetryIgnore;
                            switch (defaultButton)
                            {
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Abort:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton1;
                                    break;
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Retry:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton2;
                                    break;
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Ignore:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton3;
                                    break;
                            }
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum.Ok:
                            messageTyp = messageTyp | QuaneVelEnumMessageTypes.OkOnly;
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum.OkCancel:
                            messageTyp = messageTyp | QuaneVelEnumMessageTypes.OkCancel;
                            switch (defaultButton)
                            {
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.OK:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton1;
                                    break;
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Cancel:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton2;
                                    break;
                            }
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum.RetryCancel:
                            messageTyp = messageTyp | QuaneVelEnumMessageTypes.RetryCancel;
                            switch (defaultButton)
                            {
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Retry:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton1;
                                    break;
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Cancel:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton2;
                                    break;
                            }
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum.YesNo:
                            messageTyp = messageTyp | QuaneVelEnumMessageTypes.YesNo;
                            switch (defaultButton)
                            {
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Yes:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton1;
                                    break;
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.No:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton2;
                                    break;
                            }
                            break;
                        case OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum.YesNoCancel:
                            messageTyp = messageTyp | QuaneVelEnumMessageTypes.YesNoCancel;
                            switch (defaultButton)
                            {
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Yes:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton1;
                                    break;
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.No:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton2;
                                    break;
                                case OEMFDTContainer.Runtime.Callbacks.DTMDialog.DefaultMessageButtonsEnum.Cancel:
                                    messageTyp = messageTyp | QuaneVelEnumMessageTypes.DefaultButton3;
                                    break;
                            }
                            break;
                    }

                    //Open the message box
                    TriggerDialogTriggerCount();
                    // An error with only an OK button is not shown as a message box. It goes to
                    // the project error handler, and OK is returned once the entry is added.
                    if (typ == OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageTypeEnum.Error && buttons == OEMFDTContainer.Runtime.Callbacks.DTMDialog.MessageButtonsEnum.Ok)
                    {
                        // EndAdd follows BeginAdd directly, so this blocks until the entry is
                        // stored. If BeginAdd returns null, the answer stays the default-button
                        // mapping.
                        IAsyncResult result = m_SOLRIREL.ErrorHandler.BeginAdd(clsGuid.GetGuid(false), projectNode, text, null, null);
                        if (result != null)
                        {
                            m_SOLRIREL.ErrorHandler.EndAdd(result);
                            ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.OK;
                        }
                    }
                    else
                    {
                        // EndShowMessageBox blocks until the user closes the box. Its kernel
                        // result is then translated back into the container's result enum.
                        IAsyncResult result = m_PWPOUiKernel.BeginShowMessageBox(clsGuid.GetGuid(false), projectNode, text, caption, messageTyp, null, null);
                        if (result != null)
                        {
                            // A kernel result without a case here keeps the preselected
                            // default-button answer.
                            switch (m_PWPOUiKernel.EndShowMessageBox(result))
                            {
                                case QuaneVelEnumMessageReturn.Yes:
                                    ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Yes;
                                    break;
                                case QuaneVelEnumMessageReturn.Retry:
                                    ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Retry;
                                    break;
                                case QuaneVelEnumMessageReturn.No:
                                    ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.No;
                                    break;
                                case QuaneVelEnumMessageReturn.Abort:
                                    ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Abort;
                                    break;
                                case QuaneVelEnumMessageReturn.Ok:
                                    ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.OK;
                                    break;
                                case QuaneVelEnumMessageReturn.Ignore:
                                    ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Ignore;
                                    break;
                                case QuaneVelEnumMessageReturn.Cancel:
                                    ret = OEMFDTContainer.Runtime.Callbacks.DTMDialog.ResultMessageEnum.Cancel;
                                    break;
                            }
                        }
                    }
                }
                // Trace is only closed on the success path; an exception jumps past it to the
                // catch.
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Exceptions are reported and swallowed, so the caller gets whatever answer had
                // been set before the failure.
                PWDebug.ShowException(ex);
            }
            return ret;
        }

        /// <summary>External UI functionality for the progress GUI function.</summary><param name="dtmId">DTM identifier</param><param name="caption">Caption of the progress</param><param name="cancelCallback">External function to get called when the user wants to abort the progress</param><returns>Object that can be used to close give feedback about the progress and close the progress</returns><remarks>OEM - Any OEM can create a custom OEM Callback Interceptor that inherits from this class and set the instance of the callback interceptor OEMDTMCallbackInterceptorInstance in FDTGroupProxy without changing anything else of the framework. For each call the interceptor has to check if the specific function is implemented. The Ui functions of the interceptor have to be thread safe.</remarks>
        Fdt.Frame.Ui.IProgressUi IEnvironmentGui.ShowProgress(string dtmId, string caption, Fdt.Frame.Ui.CancelEventHandler cancelCallback)
        {
            // Each call creates a new clsProgress bound to this object and the DTM id. The caller
            // uses it to update and close the progress and to receive the cancel callback.
            return new clsProgress(this, dtmId, caption, cancelCallback);
        }

        /// <summary>Callback to get notified when an ui functionality did not turn back in the specified timeout</summary><param name="moduleId">Module Id of the DTM</param><param name="uiFunction">The ui function that doesn't get closed</param><param name="dtmTag">Tag of the DTM</param><param name="unexpectedError">Flag if the function would cause FDT problems if the FDT kernel wouldn't react</param><returns>Notify that this problem was handled in caller code and should get ignored</returns><remarks>If the returns is true this error will not get handled by FDT Kernel. This function gets called through a newly created thread.</remarks>
        bool IEnvironmentGui.NotifyUiFunctionFailedToClose(string dtmId, Fdt.Dtm.Functions.UiFunction uiFunction, string dtmTag, bool unexpectedError)
        {
            // With no registered handler, the container's own unexpectedError flag is returned.
            // False then means the kernel handles the problem itself.
            bool ret = unexpectedError;
            Func<bool, bool> d = null;

            // The lock covers only the dictionary read. The handler itself is invoked after the
            // lock is released.
            lock (m_LockObject)
            {
                // The key joins the DTM id and the function id with an underscore. For example,
                // dtmId "A" and function id "F" give "A_F", so registrations must use the same
                // format to be found.
                string key = dtmId + "_" + uiFunction.FunctionId.ToString();
                if (m_UICloseFailCallbackList.ContainsKey(key))
                {
                    d = m_UICloseFailCallbackList[key];
                }
            }

            if (d != null)
            {
                // A registered handler decides the return value. It receives the unexpectedError
                // flag, and its result tells the kernel whether the failure was already handled.
                ret = d(unexpectedError);
            }
            return ret;
        }

        #endregion

        #region Actions

        /// <summary>
        /// Opens or reuses a window for a DTM user control from queued action state. The state
        /// carries the node, the prepared control, the caption, the function id and the
        /// application-id flag. It always completes the carried AsyncResultNoResult with any
        /// failure, so a waiter does not hang on errors inside the work.
        /// </summary>
        private void ActionOpenWindow(object state)
        {
            try
            {
                PWDebug.TraceIn();

                // Result1 to Result5 are, in order, the project node, the user control, the
                // caption, the function id and the caption-is-application-id flag.
                ActionParameterResult5<clsProjectNode, WELMELOR.Controls.ctrlFDTUserControl, string, string, bool> a = (ActionParameterResult5<clsProjectNode, WELMELOR.Controls.ctrlFDTUserControl, string, string, bool>)state;
                AsyncResultNoResult result = (AsyncResultNoResult)a.AsyncResult;

                // Collects the failure from showing the window. It is passed both to the node and
                // to the async result.
                Exception showException = null;
                try
                {
                    clsProjectNode projectNode = a.Result1;
                    WELMELOR.Controls.ctrlFDTUserControl uiControl = a.Result2;
                    string caption = a.Result3;
                    string functionId = a.Result4;
                    bool isApplicationId = a.Result5;
                    // Short-circuit order matters. If the node itself takes the control,
                    // SetExternalControl is not tried. If either one takes it, no window is
                    // searched or shown and OnOpenWindow is not called.
                    if (!projectNode.SetGetWindowControlUserControl(uiControl) && !((IQuaneVelUIKernelInt)m_PWPOUiKernel).SetExternalControl(projectNode, uiControl))
                    {
                        // Type 0 is used unless the caption is an application id. In that case
                        // GetUserInterfaceType maps the caption to a UI type.
                        PWID.Enumerations.QuaneVelEnumUserinterfaceType uiTyp = 0;
                        string uiTypInfo = "";

                        string windowId = "";

                        if (isApplicationId)
                        {
                            uiTyp = clsFdtHelpers.GetUserInterfaceType(caption);
                        }
                        // The function id becomes the window's type info, for example functionId
                        // "Param" gives "FUNCTIONID=Param". Together with source and type it
                        // identifies an existing window.
                        uiTypInfo = "FUNCTIONID=" + functionId;

                        PWID.Interfaces.IQuaneVelWindow window = null;
                        // Takes the first window whose source node, UI type and type info all
                        // match. At most one window per node and function is reused.
                        foreach (PWID.Interfaces.IQuaneVelWindow entry in m_PWPOUiKernel.WindowCollection)
                        {
                            if (entry.Source == projectNode && entry.UiTyp == uiTyp && entry.UiTypInfo == uiTypInfo)
                            {
                                window = entry;
                                break;
                            }
                        }

                        if (window == null)
                        {
                            // EndShowWindow blocks until the kernel has created the window and
                            // returns its id.
                            IAsyncResult openWindowResult = m_PWPOUiKernel.BeginShowWindow(clsGuid.GetGuid(false), projectNode, uiTyp, uiTypInfo, uiControl, null, null);
                            if (openWindowResult != null)
                            {
                                try
                                {
                                    windowId = m_PWPOUiKernel.EndShowWindow(openWindowResult);
                                }
                                catch (PWID.Exceptions.QuaneVelException ex)
                                {
                                    showException = ex;
                                }
                                catch (Exception ex)
                                {
                                    showException = ex;
                                    PWDebug.ShowException(ex);
                                }
                                // An empty id means no window took the control, whether because of
                                // an exception or an empty return. The control is disposed so it
                                // does not stay unowned.
                                if (windowId == "")
                                {
                                    uiControl.Dispose();
                                    uiControl = null;
                                }
                            }
                            else
                            {
                                // A null async result means the kernel did not start showing the
                                // window. The control is disposed and windowId stays empty.
                                uiControl.Dispose();
                                uiControl = null;
                            }
                        }
                        else
                        {
                            // A matching window already exists, so the freshly built control is
                            // discarded and the old window is brought forward. BeginShow is not
                            // awaited.
                            uiControl.Dispose();
                            uiControl = null;
                            window.BeginShow(clsGuid.GetGuid(false), null, null);
                            windowId = window.Id;
                        }

                        // The node is told the window id, which is empty on failure, together with
                        // any exception.
                        projectNode.OnOpenWindow(windowId, showException);
                    }
                }
                catch (Exception ex)
                {
                    // Catches failures inside the work so the async result below is still
                    // completed.
                    showException = ex;
                }
                // Completes the async result and releases anyone waiting on it. The exception is
                // null when the window was opened or reused.
                result.SetAsCompleted(showException, false);
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Reached only if unpacking the state or completing the result fails; in that case
                // the async result is not completed here.
                PWDebug.ShowException(ex);
            }
        }

        #endregion

        #region Events of OEMFDTContainer.Runtime.Callbacks.OEMCallbackInterceptor

        /// <summary>External UI functionality for the open window GUI function.</summary>
        /// <param name="dtmId">DTM identifier</param>
        /// <param name="caption">Title of the window if isApplicationId is false or the FDT Ui Type if isApplicationId is true</param>
        /// <param name="functionId">Unique function identifier that identifies which executable function has to be used for openWindow</param>
        /// <param name="isDefaultOfflineWindow">Mark window to be the default in FDT_ID_UIFUNC_HOST_TYPE_OFFLINE</param>
        /// <param name="isDefaultOnlineWindow">Mark window to be the default in FDT_ID_UIFUNC_HOST_TYPE_ONLINE</param>
        /// <param name="captionIsApplicationId">Indicator if caption should be handled as Application ID</param>
        /// <param name="sizable">Specifies if the window should be sizable</param>
        /// <param name="callback">User control that can get shown by a GUI system that is capable to show a user interface based on a .NET WindowsFormsHost</param>
        /// <returns>User control that implements the IEnvironmentWindow interface that can be used to check whether it is visible</returns>
        OEMFDTContainer.Runtime.Callbacks.IEnvironmentWindow IEnvironmentGui.OpenWindow(string dtmId, string caption, string functionId, bool isDefaultOfflineWindow, bool isDefaultOnlineWindow, bool captionIsApplicationId, bool sizable, OEMFDTContainer.Runtime.Callbacks.IEnvironmentWindowCallback callback)
        {
            // The return value is the created control. It stays null when the node is unknown,
            // when an existing window is reused, when showing failed and the control was disposed,
            // or when an exception occurs first.
            Controls.ctrlFDTUserControl uiControl = null;
            try
            {
                PWDebug.TraceIn();
                // Nodes that are not clsProjectNode are treated like unknown ids, and null is
                // returned.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    // Type 0 is used unless the caption is an application id. The type info
                    // "FUNCTIONID=" + functionId is the second part of the window key.
                    PWID.Enumerations.QuaneVelEnumUserinterfaceType uiTyp = 0;
                    string uiTypInfo = "";

                    string windowId = "";

                    if (captionIsApplicationId)
                    {
                        uiTyp = clsFdtHelpers.GetUserInterfaceType(caption);
                    }
                    uiTypInfo = "FUNCTIONID=" + functionId;

                    PWID.Interfaces.IQuaneVelWindow window = null;
                    // Finds the first existing window for this node, UI type and function. A match
                    // suppresses creating a new control.
                    foreach (PWID.Interfaces.IQuaneVelWindow entry in m_PWPOUiKernel.WindowCollection)
                    {
                        if (entry.Source == projectNode && entry.UiTyp == uiTyp && entry.UiTypInfo == uiTypInfo)
                        {
                            window = entry;
                            break;
                        }
                    }

                    if (window == null)
                    {
                        // The control gets the container's window callback, so the DTM can query
                        // it and be told about it. The sizable flag is passed along for the
                        // window.
                        uiControl = new WELMELOR.Controls.ctrlFDTUserControl(projectNode, callback, sizable, functionId);
                        // If the node takes the control, it is returned without a kernel window
                        // and OnOpenWindow is not called.
                        if (!projectNode.SetGetWindowControlUserControl(uiControl))
                        {
                            Exception showException = null;
                            // If the kernel accepts the control as external, no window is shown.
                            // OnOpenWindow is still called below with an empty id and no
                            // exception.
                            if (!((IQuaneVelUIKernelInt)m_PWPOUiKernel).SetExternalControl(projectNode, uiControl))
                            {
                                IAsyncResult openWindowResult = m_PWPOUiKernel.BeginShowWindow(clsGuid.GetGuid(false), projectNode, uiTyp, uiTypInfo, uiControl, null, null);
                                if (openWindowResult != null)
                                {
                                    try
                                    {
                                        // Blocks until the kernel has shown the window; a kernel
                                        // exception is recorded without being displayed.
                                        windowId = m_PWPOUiKernel.EndShowWindow(openWindowResult);
                                    }
                                    catch (PWID.Exceptions.QuaneVelException ex)
                                    {
                                        showException = ex;
                                    }
                                    catch (Exception ex)
                                    {
                                        showException = ex;
                                        PWDebug.ShowException(ex);
                                    }
                                    // An empty id after showing means failure. The control is
                                    // disposed and null is returned to the container.
                                    if (windowId == "")
                                    {
                                        uiControl.Dispose();
                                        uiControl = null;
                                    }
                                }
                                else
                                {
                                    // A null async result means showing never started. The control
                                    // is disposed and null is returned.
                                    uiControl.Dispose();
                                    uiControl = null;
                                }
                            }
                            // The node learns the outcome: the window id, which is empty if not
                            // shown, and any exception.
                            projectNode.OnOpenWindow(windowId, showException);
                        }
                    }
                    else
                    {
                        // Reusing a window clears the node's pending control first. The existing
                        // window is then brought forward, and the container gets null because no
                        // new control was created.
                        projectNode.SetGetWindowControlUserControl(null);
                        window.BeginShow(clsGuid.GetGuid(false), null, null);
                        windowId = window.Id;
                    }
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Exceptions are reported and swallowed; the container receives whatever control
                // reference was set before the failure.
                PWDebug.ShowException(ex);
            }
            return uiControl;
        }

        #endregion

        #region Events of OEMFDTContainer.Runtime.Callbacks.ILogEventListener

        /// <summary>Callback function for the log event notification from the implementing DTM</summary>
        /// <param name="eventData">Detailed information about the event</param>
        void ILogEventListener.LogEvent(OEMFDTContainer.Runtime.LogEvent eventData)
        {
            
            // Builds "CC [source ]type: message". For example, source "Dtm", type Error and
            // message "x" give "CC Dtm Error: x". An empty or null source is left out here.
            StringBuilder showMessage = new StringBuilder("CC ");
            IQuaneVelDescriptor descriptor = null;

            if (!string.IsNullOrEmpty(eventData.Source))
            {
                showMessage.Append(eventData.Source);
                showMessage.Append(" ");
            }

            showMessage.Append(eventData.Type.ToString());
            showMessage.Append(": ");
            showMessage.Append(eventData.Message);

            // File logging only happens when a log path is set. Locking on the path string makes
            // appends from different threads run one after another, and write errors are ignored
            // so logging cannot break the callback.
            if (!string.IsNullOrEmpty(m_CCLogFile))
            {
                lock (m_CCLogFile)
                {
                    try
                    {
                        // Each line is a local timestamp in day.month.year 24-hour format, the
                        // managed thread id in brackets, the message and a "\n" line end.
                        File.AppendAllText(m_CCLogFile, DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " [" + Thread.CurrentThread.ManagedThreadId.ToString() + "]: " + showMessage.ToString() + "\n");
                    }
                    catch { }
                }
            }

            // A lookup failure is ignored. The event is then attributed to this object instead of
            // a node.
            if (!string.IsNullOrEmpty(eventData.DtmId))
            {
                try
                {
                    descriptor = m_SOLRIREL.Project.GetProjectNode(eventData.DtmId);
                }
                catch { }
            }

            if (descriptor == null)
            {
                descriptor = this;
            }

            // The trace text always includes the source plus a space, so an empty source gives "CC
            // Error: x" with two spaces, unlike the file line.
            PWDebug.ShowData(this, descriptor, (int)PWID.Enumerations.QuaneVelEnumStatusTypes.Info, "CC " + eventData.Source + " " + eventData.Type.ToString() + ": " + eventData.Message);
        }

        /// <summary>Callback function for audit trail events sent by the implementing DTM</summary>
        /// <param name="eventData">Detailed information about the event</param>
        void ILogEventListener.NotifyAuditTrail(AuditTrailEvent eventData)
        {
        }
        #endregion



        #region Events of FrameProject


        /// <summary>Notify about moving an existing node due to user action</summary>
        void CCFrameProject_TopologyEvents_NodeMoved(object sender, string nodeId, string fromTopologyNodeId, string fromChannelId, string toTopologyNodeId, string toChannelId)
        {
            // Applies a move reported by the container to the project tree. The node, the source
            // channel and the target channel must all resolve; any miss is logged and the move is
            // dropped without changing the tree.
            try
            {
                PWDebug.TraceIn();
                bool isOk = true;

                // The moved node must be a clsProjectNode; otherwise the move is logged as not
                // found and abandoned.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(nodeId) as clsProjectNode;
                if (projectNode == null)
                {
                    isOk = false;
                    PWDebug.ShowData(PWDebug.ShowLevel.Level1, "TopologyEvents->NodeMoved: Node not found");
                }

                clsProjectNode fromTopologyNode = null;
                clsProjectNodeChannel fromChannel = null;
                // Each lookup runs only if all earlier ones succeeded, so only the first missing
                // piece is logged.
                if (isOk)
                {
                    fromTopologyNode = m_SOLRIREL.Project.GetProjectNode(fromTopologyNodeId) as clsProjectNode;
                    if (fromTopologyNode == null)
                    {
                        isOk = false;
                        PWDebug.ShowData(PWDebug.ShowLevel.Level1, "TopologyEvents->NodeMoved: From Node not found");
                    }
                    else
                    {
                        // The channel is the first child whose DeviceName equals the channel id. A
                        // matching child that is not a clsProjectNodeChannel counts as not found.
                        foreach (IQuaneVelProjectNode child in ((IQuaneVelProjectNode)fromTopologyNode).Children)
                        {
                            if (child.DeviceName == fromChannelId)
                            {
                                fromChannel = child as clsProjectNodeChannel;
                                break;
                            }
                        }
                        if (fromChannel == null)
                        {
                            isOk = false;
                            PWDebug.ShowData(PWDebug.ShowLevel.Level1, "TopologyEvents->NodeMoved: From Channel not found");
                        }
                    }
                }

                clsProjectNode toTopologyNode = null;
                clsProjectNodeChannel toChannel = null;
                if (isOk)
                {
                    toTopologyNode = m_SOLRIREL.Project.GetProjectNode(toTopologyNodeId) as clsProjectNode;
                    if (toTopologyNode == null)
                    {
                        isOk = false;
                        PWDebug.ShowData(PWDebug.ShowLevel.Level1, "TopologyEvents->NodeMoved: To Node not found");
                    }
                    else
                    {
                        // Same rule for the target channel: first child with a matching
                        // DeviceName, which must be a channel.
                        foreach (IQuaneVelProjectNode child in ((IQuaneVelProjectNode)toTopologyNode).Children)
                        {
                            if (child.DeviceName == toChannelId)
                            {
                                toChannel = child as clsProjectNodeChannel;
                                break;
                            }
                        }
                        if (toChannel == null)
                        {
                            isOk = false;
                            PWDebug.ShowData(PWDebug.ShowLevel.Level1, "TopologyEvents->NodeMoved: To Channel not found");
                        }
                    }
                }

                // The order is remove from the old channel, add to the new channel, set the
                // parent, then notify. Each Begin/End pair blocks; a null async result skips the
                // End call.
                if (isOk)
                {
                    IAsyncResult asyncResult = null;
                    asyncResult = ((IQuaneVelProjectNodeInt)fromChannel).BeginOnRemoveChild(projectNode, null, null);
                    if (asyncResult != null)
                    {
                        ((IQuaneVelProjectNodeInt)fromChannel).EndOnRemoveChild(asyncResult);
                    }
                    asyncResult = ((IQuaneVelProjectNodeInt)toChannel).BeginOnAddChild(projectNode, null, null);
                    if (asyncResult != null)
                    {
                        ((IQuaneVelProjectNodeInt)toChannel).EndOnAddChild(asyncResult);
                    }
                    // The parent link is changed only after both channels' child lists have been
                    // updated.
                    projectNode.SetParentNode(toChannel);

                    // Reports the finished move with the old and new channel.
                    OnMoveNode(projectNode, fromChannel, toChannel);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about new node added to the FRAME</summary>
        void CCFrameProject_TopologyEvents_NodeAdded(object sender, string nodeId, string parentNodeId)
        {
            try
            {
                PWDebug.TraceIn();

                // While m_TopologyAddActive is set, add notifications are ignored. Otherwise the
                // node is added implicitly under the given parent.
                if (!m_TopologyAddActive)
                {
                    AddImplicitNodeToProject(parentNodeId, nodeId);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about progress while updating the topology</summary>
        void CCFrameProject_TopologyEvents_Progress(object sender, OEMFDTContainer.Runtime.ProgressEventArgs args)
        {

        }

        #endregion

        #region Events of DTM's

        /// <summary>Notify the FRAME about a change of a users function choice in the main area</summary><remarks>This notification has to be implemented for h/w per function DTM instances</remarks>
        void CCFrameProject_DTMFunctionChanged(object sender, string dtmId)
        {
            try
            {
                PWDebug.TraceIn();

                // Ids that resolve to nothing, or to something other than a clsProjectNode, are
                // ignored without logging. Otherwise the event goes to the node's own handler with
                // the same sender.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMFunctionChanged(sender, dtmId);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about end of some implementation in a main area</summary>
        void CCFrameProject_DTMUiFunctionClosed(object sender, string dtmId, string invokeId)
        {
            try
            {
                PWDebug.TraceIn();

                // Forwards the closing of a UI function, identified by invokeId, to the owning
                // node; unknown ids are dropped silently.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMUiFunctionClosed(sender, dtmId, invokeId);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify the FRAME about a conflict between offline and online database. Depending of the selection made by the user (like pointing a menu) the DTM requests for conversion from the project equipment data or vice versa.</summary><remarks>This notification can be implemented. FRAME checks is a device only once for all functions.</remarks>
        void CCFrameProject_DTMsEvents_DTMDeviceTypeInfoChanged(object sender, string dtmId)
        {
            try
            {
                PWDebug.TraceIn();

                // Forwarded to the node only; an unknown id produces no message.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMDeviceTypeInfoChanged(sender, dtmId);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about error in DTM</summary>
        void CCFrameProject_DTMsEvents_DTMError(object sender, string dtmId, string message)
        {
            try
            {
                PWDebug.TraceIn();

                // Errors for unknown ids are attributed to this object, so they are always shown.
                IQuaneVelDescriptor descriptor = m_SOLRIREL.Project.GetProjectNode(dtmId);
                bool show = true;
                if (descriptor == null)
                {
                    descriptor = this;
                }
                else
                {
                    clsProjectNode projectNode = descriptor as clsProjectNode;
                    // Messages are hidden only for FDT2 DTM list items whose text contains
                    // "Exception:" and also "###" or "FDT [In]". For example, "Exception: ### ..."
                    // from such a node is suppressed, while the same text from another kind of
                    // node is shown.
                    if (projectNode != null && projectNode.DTMListItem is OEMFDTContainer.Runtime.IFdt2DTMListItem && message.Contains("Exception:"))
                    {
                        if (message.Contains("###") || message.Contains("FDT [In]"))
                        {
                            show = false;
                        }
                    }
                }
                if (show)
                {
                    // Counts the dialog trigger, then writes the message both to the level-1 trace
                    // and to the error display.
                    TriggerDialogTriggerCount();
                    PWDebug.ShowData(descriptor, PWDebug.ShowLevel.Level1, message);
                    PWDebug.ShowError(descriptor, message);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about change of DTM parameters, not possible for User interface handles</summary>
        void CCFrameProject_DTMsEvents_DTMParameterChanged(object sender, string dtmId)
        {
            try
            {
                PWDebug.TraceIn();

                // Parameter changes are ignored while a removal is running (m_RemoveId not empty)
                // or while the frame project is being saved. Otherwise they go to the node.
                if (m_RemoveId == "" && !m_FrameProjectSaveActive)
                {
                    clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                    if (projectNode != null)
                    {
                        projectNode.DtmProxy_Events_DTMParameterChanged(sender, dtmId);
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about change of the state of the DTM</summary>
        void CCFrameProject_DTMsEvents_DTMStateChanged(object sender, string dtmId, OEMFDTContainer.Runtime.DTMStateEnum dtmState, OEMFDTContainer.Runtime.CommunicationError error)
        {
            try
            {
                PWDebug.TraceIn();

                // The new DTM state and any communication error are passed unchanged to the node;
                // unknown ids are ignored.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMStateChanged(sender, dtmId, dtmState, error);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about progress in DTM functions</summary>
        void CCFrameProject_DTMsEvents_DTMProgress(object sender, string dtmId, int progress, string message, bool show)
        {
            try
            {
                PWDebug.TraceIn();

                // Progress value, text and show flag go to the node; progress for unknown ids is
                // discarded.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMProgress(sender, dtmId, progress, message, show);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify abort of communication and offline configuration. This notification can be also part of the ActiveXControlEvents Remove method. The DTM has to call only one of the related methods.</summary>
        void CCFrameProject_DTMsEvents_DTMRemoved(object sender, string dtmId)
        {
            try
            {
                PWDebug.TraceIn();

                // While m_TopologyRemoveActive is set, removal notifications are ignored.
                // Otherwise the node and its subtree are deleted.
                if (!m_TopologyRemoveActive)
                {
                    clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                    if (projectNode != null)
                    {
                        // The parent is prepared first. Each child is then prepared and deleted
                        // before the parent itself is deleted.
                        projectNode.PrepareDeleteNode();
                        // Every child is cast directly to clsProjectNodeChannel. A child of
                        // another type throws, and the outer catch ends the handler before the
                        // parent is deleted.
                        foreach (IQuaneVelProjectNode child in ((IQuaneVelProjectNode)projectNode).Children)
                        {
                            ((clsProjectNodeChannel)child).PrepareDeleteNode();
                            DeleteNode(child, null);
                        }
                        DeleteNode(projectNode, null);
                    }
                    else
                    {
                        // An unknown id is only logged; nothing is deleted.
                        PWDebug.ShowData(PWDebug.ShowLevel.Level1, "TopologyEvents->NodeRemoved: Node not found");
                    }
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about print request from DTM. Only functions prepared for printing can be printed.</summary>
        void CCFrameProject_DTMsEvents_DTMPrint(object sender, string dtmId, string functionId)
        {
            try
            {
                PWDebug.TraceIn();

                // Print requests carry the function id to print and go to the node; unknown ids
                // are ignored.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMPrint(sender, dtmId, functionId);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about finished upload from DTM</summary>
        void CCFrameProject_DTMsEvents_DTMUploadFinished(object sender, string dtmId, bool success)
        {
            try
            {
                PWDebug.TraceIn();

                // The upload success flag is passed to the node; unknown ids are ignored.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMUploadFinished(sender, dtmId, success);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>Notify about finished download from DTM</summary>
        void CCFrameProject_DTMsEvents_DTMDownloadFinished(object sender, string dtmId, bool success)
        {
            try
            {
                PWDebug.TraceIn();

                // The download success flag is passed to the node; unknown ids are ignored.
                clsProjectNode projectNode = m_SOLRIREL.Project.GetProjectNode(dtmId) as clsProjectNode;
                if (projectNode != null)
                {
                    projectNode.DtmProxy_Events_DTMDownloadFinished(sender, dtmId, success);
                }

                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                PWDebug.ShowException(ex);
            }
        }

        #endregion

    }

}
