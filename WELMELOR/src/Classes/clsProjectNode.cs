/*
 * Handles the callbacks that a DTM proxy raises for a project node: parameter changes, progress,
 * upload and download completion, and print requests. A parameter change hands work to
 * ActionDTMParameterChanged, which refreshes the tag name and brings the channel child nodes in
 * line with the proxy's channel list, while lock-guarded flags merge overlapping requests into
 * extra passes. Progress events open, update and close one non-modal progress window tracked by
 * m_ProgressWndId. Upload and download events complete the pending AsyncResult once, and print
 * events build a report print view on the GUI thread.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


using PWID;
using PWID.EventArgs;
using PWID.Exceptions;
using PWID.Classes;
using PWID.Enumerations;
using PWID.Interfaces;
using PWID.Intern.Interfaces;

using OEMFDTContainer.Runtime;

using IxmeLix5;

using WELMELOR.Interfaces;
using WELMELOR.Classes.ViewModel;
using System.Windows;
using QuaneVel.Print;

namespace WELMELOR.Classes
{
    /// <summary>
    /// Project node class.
    /// </summary>
    public partial class clsProjectNode : clsPWBase, IQuaneVelProjectNode2, IQuaneVelProjectNode, IQuaneVelDescriptor, IQuaneVelNodePersistentData, IQuaneVelProjectNodeDiagnosis2, IQuaneVelProjectNodeDiagnosis, IQuaneVelProjectNodeDiagnosisInt, IQuaneVelProjectNodeInt, IQuaneVelControlInformation, IQuaneVelControlInformation1, IPropertySupport
    {
        /// <summary>
        /// Action function for DTM parameter change event.
        /// </summary>
        /// <param name="state">Parameter of StartAction.</param>
        private void ActionDTMParameterChanged(object state)
        {
            try
            {
                PWDebug.TraceIn();

                // Only one call runs the refresh loop at a time. A call arriving while it runs
                // just sets m_RefreshChangeEvent, so any number of overlapping events costs at
                // most one extra pass.
                bool startthread = false;
                lock (this.m_ChangeEventBlockedLockObject)
                {
                    if (!this.m_ChangeEventBlocked)
                    {
                        this.m_ChangeEventBlocked = true;
                        startthread = true;
                    }
                    else
                    {
                        this.m_RefreshChangeEvent = true;
                    }
                }
                if (startthread)
                {
                    bool exit = false;

                    // Each pass re-reads everything from the proxy, so a single extra pass picks
                    // up every change that was signalled during the previous one.
                    while (!exit)
                    {
                        bool completed = false;
                        try
                        {
                            string address = "";

                            if (this.m_CCDtmListItem != null)
                            {
                                using (var ccwrapper = this.GetProxyWrapper())
                                {
                                    var proxy = ccwrapper.GetProxy();
                                    if (proxy != null)
                                    {
                                        // A tag change is compared with the cached m_Tagname, and
                                        // the tag event fires only when the value differs.
                                        if (proxy.TAG != this.m_Tagname)
                                        {
                                            this.m_Tagname = proxy.TAG;
                                            this.OnTagnameEvent();
                                        }

                                        // Check only if child nodes are filled, to avoid provoking CC errors
                                        // (e.g. communication exceptions while remote devices are still being detected) and others.
                                        // Also: When in offline mode, the connecting DTM's connect method needs to finish, before accessing any properties,
                                        // as they might not be available...blocking.
                                        if (!this.m_DeleteActive && this.m_ChildrenFilled)
                                        {
                                            var children = ((IQuaneVelProjectNode)this).Children;

                                            var channelinfos = proxy.CommChannelInfos;

                                            if (children.Count > 0)
                                            {
                                                // New channel nodes copy the first existing child's
                                                // visibility, so added channels match the current
                                                // expand state.
                                                this.m_ChildrenVisible = children[0].Visible;
                                            }

                                            // Remove channels, that are not available anymore.
                                            // Add channels, in case new are found.
                                            if (channelinfos.Count != children.Count)
                                            {
                                                if (channelinfos.Count < children.Count)
                                                {
                                                    foreach (var child in children)
                                                    {
                                                        bool found = false;
                                                        foreach (var info in channelinfos)
                                                        {
                                                            if (info.Id == child.DeviceName)
                                                            {
                                                                found = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!found)
                                                        {
                                                            // A stale channel that still has devices under it,
                                                            // or whose PrepareDeleteNode refuses, is kept and
                                                            // only logged.
                                                            if (child.Children.Count > 0)
                                                            {
                                                                PWDebug.ShowData(this, 1, "No longer available channel <" + child.DeviceName + "> can not be deleted. (Still has children)");
                                                            }
                                                            else
                                                            {
                                                                if (((clsProjectNodeChannel)child).PrepareDeleteNode())
                                                                    this.m_PWDOInt.DeleteNode(child, null);
                                                                else
                                                                    PWDebug.ShowData(this, 1, "No longer available channel <" + child.DeviceName + "> can not be deleted. (PrepareDeleteNode failed)");
                                                            }
                                                        }
                                                    }
                                                }
                                                else if (channelinfos.Count> children.Count)
                                                {
                                                    foreach (var info in channelinfos)
                                                    {
                                                        bool found = false;
                                                        foreach (var child in children)
                                                        {
                                                            if (info.Id == child.DeviceName)
                                                            {
                                                                found = true;
                                                                break;
                                                            }
                                                        }
                                                        if (!found)
                                                        {
                                                            // The driver's protocol list is copied into QuaneVel
                                                            // protocol entries, with the protocol id in string
                                                            // form.
                                                            List<QuaneVelProtocol> list = new List<QuaneVelProtocol>();
                                                            foreach (var proto in info.SupportedProtocols)
                                                            {
                                                                list.Add(new QuaneVelProtocol(proto.ProtocolId.ToString(), proto.ProtocolName));
                                                            }

                                                            // Create add child structure
                                                            var node = new clsProjectNodeChannel(this, this.m_PWDOInt, info.Id, list.AsReadOnly(), false, this.m_ChildrenVisible);

                                                            // The child is attached through the async add-child
                                                            // pair. OnCreatedNode is then called whether or not
                                                            // the begin call returned a result.
                                                            var ar = ((IQuaneVelProjectNodeInt)this).BeginOnAddChild(node, null, null);
                                                            if (ar != null)
                                                            {
                                                                ((IQuaneVelProjectNodeInt)this).EndOnAddChild(ar);
                                                            }

                                                            this.m_PWDOInt.OnCreatedNode(node);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Address change event active and address changed?
                            {
                                // The address is checked on every pass, even when there is no CC
                                // DTM list item. The event fires only on a change and only if a
                                // handler is attached.
                                address = this.GetAddress();
                                if (address != this.m_Address)
                                {
                                    this.m_Address = address;
                                    this.m_AddressEvent?.Invoke(this, new QuaneVelEventBaseArgs());
                                }
                            }
                            // The flag is set only after the whole pass succeeds, which tells the
                            // finally block whether it must release the block.
                            completed = true;
                        }
                        catch (Exception ex)
                        {
                            throw ex;
                        }
                        finally
                        {
                            // If the pass failed, the block is released here, since the loop is
                            // left through the exception.
                            if (!completed)
                            {
                                lock (this.m_ChangeEventBlockedLockObject)
                                {
                                    this.m_ChangeEventBlocked = false;
                                }
                            }
                        }
                        lock (this.m_ChangeEventBlockedLockObject)
                        {
                            // The exit check and the clearing of m_ChangeEventBlocked happen under
                            // one lock. A request that arrives in between therefore either forces
                            // another pass or starts a new loop, and is never lost.
                            exit = !this.m_RefreshChangeEvent;
                            this.m_RefreshChangeEvent = false;
                            if (exit)
                            {
                                this.m_ChangeEventBlocked = false;
                            }
                        }
                    }
                }
                PWDebug.TraceOut();
            }
            catch (Exception ex)
            {
                // Exceptions from a failed pass end up here and are only shown; the block was
                // already released in the finally.
                PWDebug.ShowException(ex);
            }
        }

        /// <summary>
        /// Event callback from FDT DT to signal changed parameters.
        /// This is called by the FDT DTM corresponding to this protocol / channel.
        /// (This might not be the best event, because not all CC parameters are connected to the DTM.
        /// Must grab those data himself/herself.)
        /// </summary>
        internal void DtmProxy_Events_DTMParameterChanged(object sender, string dtmId)
        {
            PWDebug.TraceFdtIn("DtmProxy_Events_DTMParameterChanged", this);

            // Parameter-change events are ignored while the project is being destroyed, so no
            // refresh starts on a node that is going away.
            if (this.m_PWDOInt != null && !this.m_PWDOInt.DestroyProjectActive)
            {
                // The refresh runs through AsyncResultFactory.StartAction, with sender and dtmId
                // packed as action parameters and an empty string as the second value.
                AsyncResultFactory.StartAction(
                    new ActionParameterResult2<object, string>(
                        new AsyncResultNoResult(null, null),
                        "",
                        sender, dtmId),
                    ActionDTMParameterChanged);

                // The node is marked as changed by itself only when a refresh was started.
                SetChangeState(QuaneVelEnumNodeChangeState.changeState_changedBySelf);
            }

            PWDebug.TraceFdtOut("DtmProxy_Events_DTMParameterChanged", this);
        }

        /// <summary>
        /// Wrapper to manage progress window with window id etc.
        /// </summary>
        internal void DtmProxy_Events_DTMProgress(object sender, string dtmId, int progress, string message, bool show)
        {
            // We are no asyncronous so we must provide modeless window progress mechanism, as it is typically called in the UI thread
            // (Or alternatively just log the progress)
            // (For UI with intervall of 500 ms it looks fine)
            IQuaneVelWindow wnd = null;
            lock (this.m_ProgressWndLockObject)
            {
                // The stored id may name a window that was closed elsewhere. In that case the id
                // is cleared so that a new window can be opened.
                if (m_ProgressWndId != "")
                {
                    wnd = m_PWDOInt.PWPOUiKernel.GetWindow(m_ProgressWndId);
                    if (wnd == null)
                    {
                        m_ProgressWndId = "";
                    }
                }
                // Show window required?
                if (show && wnd == null)
                {
                    // Only one progress window is opened per node. If it cannot be opened or
                    // found, the id stays empty and this event shows no progress.
                    var ar = m_PWDOInt.PWPOUiKernel.BeginShowNonModalProgressWindow(clsGuid.GetGuid(), this, m_Caption, null, null);
                    if (ar != null)
                    {
                        m_ProgressWndId = m_PWDOInt.PWPOUiKernel.EndShowNonModalProgressWindow(ar);
                        wnd = m_PWDOInt.PWPOUiKernel.GetWindow(m_ProgressWndId);
                        if (wnd == null)
                        {
                            m_ProgressWndId = "";
                        }
                    }
                }
                // Close window as no longer required?
                if (!show && wnd != null)
                {
                    // A call with show set to false closes the window and forgets its id. The next
                    // call with show set to true opens a fresh one.
                    wnd.BeginUnload(clsGuid.GetGuid(), null, null);
                    m_ProgressWndId = "";
                }
            }
            if (show && wnd != null)
            {
                // Progress is clamped to 0–100 before display: -5 becomes 0 and 150 becomes 100.
                // The update runs outside the lock.
                if (progress < 0)
                {
                    progress = 0;
                }
                if (progress > 100)
                {
                    progress = 100;
                }

                wnd.BeginProgress((float)progress, message, null, null);
            }
        }

        /// <summary>
        /// Event from FDT DT about finished upload.
        /// </summary>
        internal void DtmProxy_Events_DTMUploadFinished(object sender, string dtmId, bool success)
        {
            AsyncResult<bool> asyncresult = null;
            // The pending upload result is taken and cleared under the lock, so a repeated finish
            // event finds null and completes nothing twice.
            lock (this)
            {
                asyncresult = m_UploadResult;
                m_UploadResult = null;
            }
            asyncresult?.SetAsCompleted(success, false);

            CloseProgressWindow();
        }

        /// <summary>
        /// Event from FDT DT about finished download.
        /// </summary>
        internal void DtmProxy_Events_DTMDownloadFinished(object sender, string dtmId, bool success)
        {
            AsyncResult<bool> asyncresult = null;
            lock (this)
            {
                // The pending download result is taken and cleared in the same way as the upload
                // result, so only the first finish event completes it.
                asyncresult = m_DownloadResult;
                m_DownloadResult = null;
            }
            asyncresult?.SetAsCompleted(success, false);

            // The progress window is closed even when no download result was pending.
            CloseProgressWindow();
        }

        /// <summary>
        /// Iterate down the tree to find report with <br/>
        /// <i>[see link]</i> FunctionId.
        /// </summary>
        private Fdt.Dtm.Reporting.ExecutableReport GetReport(Fdt.Dtm.Reporting.ReportItem item, int functionid)
        {
            Fdt.Dtm.Reporting.ExecutableReport erep = null;

            // The search is depth-first in item order. The first executable report whose linked
            // function id equals functionid is returned, and items that are neither reports nor
            // groups yield null.
            if (item is Fdt.Dtm.Reporting.ExecutableReport)
            {
                Fdt.Dtm.Reporting.ExecutableReport rep = item as Fdt.Dtm.Reporting.ExecutableReport;
                // A report with no linked function id never matches.
                if (rep.LinkedFunctionId != null && rep.LinkedFunctionId == functionid)
                {
                    erep = rep;
                }
            }
            else if (item is Fdt.Dtm.Reporting.ReportGroup)
            {
                foreach (var child in (item as Fdt.Dtm.Reporting.ReportGroup).ReportItems)
                {
                    erep = GetReport(child, functionid);
                    if (erep != null)
                    {
                        break;
                    }
                }
            }
            return erep;
        }

        /// <summary>
        /// DTM print request.
        /// </summary>
        internal void DtmProxy_Events_DTMPrint(object sender, string dtmId, string functionId)
        {
            // Printing is moved to the GUI thread with BeginInvoke, so the DTM's calling thread
            // does not wait for the print view.
            m_PWDOInt.PWPOUiKernel.GUIThreadInvoker.BeginInvoke(
                (Action<string>)DoPrint,
                    new object[] { functionId});
        }

        /// <summary>
        /// Generate print preview.
        /// </summary>
        /// <param name="functionId">Function id of the report.</param>
        private void DoPrint(string functionId)
        {
            // The parameter has the form "<NOTDEFINED as integer>|REPORTID=<functionId>" and is
            // built the same way for the fallback window below.
            string parameter = Convert.ToInt32(QuaneVelEnumUserinterfaceType.NOTDEFINED).ToString() + "|REPORTID=" + functionId.ToString();

            ctrlPWPrint printcrtl = new ctrlPWPrint(this, QuaneVelEnumUserinterfaceType.PWUI_MdiChild_PrintSupport, parameter);

            // The print control is shown as an external control if the UI kernel accepts it.
            // Otherwise a new print-support MDI child window is opened with the same parameter.
            if (!((IQuaneVelUIKernelInt)PWDO.PWPOUiKernel).SetExternalControl(this, printcrtl))
            {
                m_PWDOInt.PWPOUiKernel.BeginShowWindow(
                    clsGuid.GetGuid(),
                    this,
                    QuaneVelEnumUserinterfaceType.PWUI_MdiChild_PrintSupport,
                    Convert.ToInt32(QuaneVelEnumUserinterfaceType.NOTDEFINED).ToString() + "|REPORTID=" + functionId.ToString(),
                    null,
                    null);
            }

        }
    }
}
