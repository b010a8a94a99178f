using System;
using System.Collections.Generic;
using PWID.Classes;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    /// <summary>
    /// Base of the project list actions (upload, download, disconnect, remove): collects the nodes
    /// of the given ids, runs the derived action node by node, collects its errors, reports progress,
    /// can be cancelled (after ActionCallbackStopValid agrees) and completes the caller's async
    /// result once in OnFinished.
    /// </summary>
    internal abstract class clsProjectHelperBase : clsPWBase
    {
        private static readonly List<clsProjectHelperBase> m_ActiveHelpers = new List<clsProjectHelperBase>();

        private readonly object m_LockObject = new object();
        private readonly List<IQuaneVelProjectNode> m_NodeList = new List<IQuaneVelProjectNode>();
        private readonly List<string> m_ErrorList = new List<string>();
        private readonly AsyncResult<bool> m_Result;
        private bool m_Finished;
        private bool m_Cancelled;
        private int m_Progress;
        private int m_ProgressMax;
        private string m_Caption = "";

        protected clsProjectHelperBase(string[] idlist, string invokeid, bool verbose, AsyncResult<bool> result, enumAddNodeListMode mode, bool singlenodeflag)
        {
            InvokeId = invokeid;
            Verbose = verbose;
            SingleNodeFlag = singlenodeflag;
            m_Result = result;
            foreach (string id in idlist)
            {
                // An empty id stands for the whole project: every top node with its children.
                if (string.IsNullOrEmpty(id))
                {
                    foreach (IQuaneVelProjectNode top in modGlobalVariables.SOLRIREL.Project.Collection)
                    {
                        if (top.Parents == null || top.Parents.Count == 0)
                        {
                            AddNode(top, enumAddNodeListMode.Children);
                        }
                    }
                    continue;
                }
                IQuaneVelProjectNode node = modGlobalVariables.SOLRIREL.Project.GetProjectNode(id);
                if (node == null)
                {
                    throw new QuaneVelException("Project node <" + id + "> not found");
                }
                AddNode(node, mode);
            }
        }

        private void AddNode(IQuaneVelProjectNode node, enumAddNodeListMode mode)
        {
            if (m_NodeList.Contains(node))
            {
                return;
            }
            m_NodeList.Add(node);
            if (mode == enumAddNodeListMode.Children && node.Children != null)
            {
                foreach (IQuaneVelProjectNode child in node.Children)
                {
                    AddNode(child, mode);
                }
            }
        }

        /// <summary>
        /// Starts the helper; it stays registered (for Cancel) until it has finished.
        /// </summary>
        internal static void FactoryStart(clsProjectHelperBase helper)
        {
            lock (m_ActiveHelpers)
            {
                m_ActiveHelpers.Add(helper);
            }
            helper.StartAction();
        }

        /// <summary>
        /// Cancels the running action whose async result is given. False when there is none or the
        /// action refuses to stop.
        /// </summary>
        internal static bool Cancel(IAsyncResult result)
        {
            clsProjectHelperBase helper = null;
            lock (m_ActiveHelpers)
            {
                helper = m_ActiveHelpers.Find(h => h.m_Result == result);
            }
            return helper != null && helper.Cancel();
        }

        internal static void OnFinished(clsProjectHelperBase helper, Exception exception)
        {
            helper.OnFinished(exception);
        }

        internal string InvokeId { get; }
        internal bool Verbose { get; }
        internal bool SingleNodeFlag { get; }
        internal List<IQuaneVelProjectNode> NodeList { get { return m_NodeList; } }
        internal object LockObject { get { return m_LockObject; } }
        internal IQuaneVelProjectNode CurrentNode { get; set; }
        internal IAsyncResult CurrentResult { get; set; }
        internal int Progress { get { return m_Progress; } }

        /// <summary>
        /// The message id that lists the collected errors at the end of a verbose run; 0 for none.
        /// </summary>
        protected abstract short MsgProjectListActionErrorId { get; }

        protected abstract void StartAction();

        /// <summary>
        /// Called when the action is to start its work on the first node.
        /// </summary>
        protected abstract bool ActionCallbackStart();

        /// <summary>
        /// Asked before a cancel goes ahead; true lets the action stop.
        /// </summary>
        protected abstract bool ActionCallbackStopValid();

        /// <summary>
        /// Reports a node that is not handled because the action was cancelled.
        /// </summary>
        protected abstract void OnCancelNode(IQuaneVelProjectNode node);

        /// <summary>
        /// Starts the run under the given caption; returns the exception when it does not start.
        /// </summary>
        protected Exception StartAction(string caption)
        {
            m_Caption = caption;
            lock (m_NodeList)
            {
                m_ProgressMax = m_NodeList.Count;
            }
            m_Progress = 0;
            PWDebug.ShowData(enumDebugType.DETAIL, caption + ": " + m_ProgressMax + " nodes");
            try
            {
                if (!ActionCallbackStart())
                {
                    return new QuaneVelException(caption + " could not be started");
                }
            }
            catch (Exception ex)
            {
                return ex;
            }
            return null;
        }

        protected void IncrementProgress(int count, string caption)
        {
            m_Progress += count;
            PWDebug.ShowData(enumDebugType.DETAIL, m_Caption + " " + m_Progress + "/" + m_ProgressMax + ": " + caption);
        }

        /// <summary>
        /// Records an error for the final message; with errorhandlerflag it also goes to the
        /// kernel's error handler.
        /// </summary>
        protected void AddError(string message, IQuaneVelProjectNode node, bool errorhandlerflag)
        {
            string entry = node != null ? node.Caption + ": " + message : message;
            lock (m_ErrorList)
            {
                m_ErrorList.Add(entry);
            }
            if (errorhandlerflag && modGlobalVariables.SOLRIRELError != null)
            {
                modGlobalVariables.SOLRIRELError.BeginAdd(InvokeId, node, message, null, null);
            }
        }

        /// <summary>
        /// Disconnects the nodes in the given order (the connections an action opened on its way),
        /// waiting for each; a failure is only recorded.
        /// </summary>
        protected void DisconnectListOfNodes(List<IQuaneVelProjectNode> nodes)
        {
            foreach (IQuaneVelProjectNode node in nodes)
            {
                try
                {
                    IAsyncResult ar = modGlobalVariables.SOLRIREL.Project.BeginDisconnectNode(clsGuid.GetGuid(), node.Id, false, null, null);
                    if (ar != null)
                    {
                        modGlobalVariables.SOLRIREL.Project.EndDisconnectNode(ar);
                    }
                }
                catch (Exception ex)
                {
                    AddError("Disconnect: " + ex.Message, node, false);
                }
            }
        }

        private bool Cancel()
        {
            if (m_Finished || !ActionCallbackStopValid())
            {
                return false;
            }
            List<IQuaneVelProjectNode> cancelled = new List<IQuaneVelProjectNode>();
            lock (m_LockObject)
            {
                m_Cancelled = true;
                if (CurrentNode != null)
                {
                    cancelled.Add(CurrentNode);
                    CurrentNode = null;
                    CurrentResult = null;
                }
            }
            lock (m_NodeList)
            {
                cancelled.AddRange(m_NodeList);
                m_NodeList.Clear();
            }
            foreach (IQuaneVelProjectNode node in cancelled)
            {
                OnCancelNode(node);
            }
            OnFinished(this, new QuaneVelExceptionUserCancel());
            return true;
        }

        /// <summary>
        /// Completes the caller's result once: with the exception, with a user cancel after a
        /// cancel, else with true; a verbose run with errors shows them first.
        /// </summary>
        protected virtual void OnFinished(Exception exception)
        {
            lock (m_LockObject)
            {
                if (m_Finished)
                {
                    return;
                }
                m_Finished = true;
            }
            lock (m_ActiveHelpers)
            {
                m_ActiveHelpers.Remove(this);
            }
            if (m_Cancelled && exception == null)
            {
                exception = new QuaneVelExceptionUserCancel();
            }
            string errors;
            lock (m_ErrorList)
            {
                errors = string.Join("\\n", m_ErrorList.ToArray());
            }
            if (Verbose && errors != "" && MsgProjectListActionErrorId != 0 && !(exception is QuaneVelExceptionUserCancel))
            {
                modMessage.ShowMessage(MsgProjectListActionErrorId, PWID.Enumerations.QuaneVelEnumMessageTypes.OK, 0L, errors);
            }
            Dispose();
            if (exception != null)
            {
                m_Result.SetAsCompleted(exception, false);
            }
            else
            {
                m_Result.SetAsCompleted(true, false);
            }
        }
    }
}
