/*
 * Downloads a list of project nodes one at a time, first connecting the DTM nodes above each one.
 * ActionCallbackStart may offer to connect a single offline node, then calls DownloadNextNode.
 * DownloadNextNode takes nodes from the front of NodeList and reports those without the Download
 * use case as skipped. It then disconnects DTMs left connected that the node does not need,
 * connects the DTMs it does need, and starts BeginDownload. ProjectNode_Download ends the
 * download, reports it and calls DownloadNextNode again. m_DisconnectNodeList and
 * m_DownloadException keep state between nodes, and the run ends through OnFinished.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    internal class clsProjectDownloadHelper : clsProjectHelperBase
    {
        /// <summary>
        /// Holds the DTM nodes this helper connected, in the order it connected them. It is read
        /// and changed only while the list itself is locked.
        /// </summary>
        private List<IQuaneVelProjectNode> m_DisconnectNodeList;

        /// <summary>
        /// Holds the exception passed into the DownloadNextNode call that started the current
        /// download. When the node itself succeeds, ProjectNode_Download falls back to it, so an
        /// earlier failure is carried forward.
        /// </summary>
        private Exception m_DownloadException;

        // Methods
        internal static void FactoryStart(string[] idlist, string invokeid, bool childflag, bool verbose, AsyncResult<bool> result, bool singlenodeflag)
        {
            // Any exception from the constructor or from the base FactoryStart completes the
            // caller's AsyncResult with that exception and false.
            try
            {
                FactoryStart(new clsProjectDownloadHelper(idlist, invokeid, childflag, verbose, result, singlenodeflag));
            }
            catch (Exception ex)
            {
                result.SetAsCompleted(ex, false);
            }
        }

        /// <summary>
        /// childflag decides whether the base collects the children of each id or only the nodes
        /// themselves.
        /// </summary>
        private clsProjectDownloadHelper(string[] idlist, string invokeid, bool childflag, bool verbose, AsyncResult<bool> result, bool singlenodeflag) : base(idlist, invokeid, verbose, result, childflag ? enumAddNodeListMode.Children : enumAddNodeListMode.Node, singlenodeflag)
        {
            this.m_DisconnectNodeList = new List<IQuaneVelProjectNode>();
        }

        protected override bool ActionCallbackStopValid()
        {
            // Only an explicit Yes to the stop question returns true.
            if (modMessage.ShowMessage(0xce, QuaneVelEnumMessageTypes.YesNo | QuaneVelEnumMessageTypes.Question | QuaneVelEnumMessageTypes.DefaultButton2, 0L, "") != QuaneVelEnumMessageReturn.Yes)
            {
                return false;
            }
            return true;
        }

        protected override bool ActionCallbackStart()
        {
            Exception exception = null;
            // Only in single-node mode is the first node checked. If it is neither Online nor
            // OnlineDifferent, the user is asked to connect it, with its caption in the message.
            if ((this.NodeList.Count > 0) && this.SingleNodeFlag)
            {
                IQuaneVelProjectNode node = this.NodeList[0];
                if (!(node.OnlineState == QuaneVelEnumNodeOnlineState.Online) & !(node.OnlineState == QuaneVelEnumNodeOnlineState.OnlineDifferent))
                {
                    if (modMessage.ShowMessage(0xcd, QuaneVelEnumMessageTypes.YesNo | QuaneVelEnumMessageTypes.Question, 0L, node.Caption) == QuaneVelEnumMessageReturn.Yes)
                    {
                        // Connects with a fresh GUID from clsGuid and waits for EndConnectNode
                        // synchronously. A false result or a thrown exception ends the run, while
                        // a null IAsyncResult leaves the outcome unchecked and the download goes
                        // ahead.
                        IAsyncResult result = modGlobalVariables.SOLRIREL.Project.BeginConnectNode(clsGuid.GetGuid(false), node.Id, false, true, null, null);
                        if (result != null)
                        {
                            try
                            {
                                if (!modGlobalVariables.SOLRIREL.Project.EndConnectNode(result))
                                {
                                    PWDebug.ShowData(this, 1, "EndConnect returned false for project node <" + node.Caption + ">");
                                    exception = new QuaneVelExceptionUserCancel();
                                }
                            }
                            catch (Exception ex)
                            {
                                exception = ex;
                            }
                        }
                    }
                    else
                    {
                        // Declining the connect ends the run as a user cancel.
                        exception = new QuaneVelExceptionUserCancel();
                    }
                }
            }
            if (exception == null)
            {
                this.DownloadNextNode(null);
            }
            else
            {
                clsProjectHelperBase.OnFinished(this, exception);
            }
            // Always returns true, whether downloading started or the run was finished.
            return true;
        }

        protected override void OnCancelNode(IQuaneVelProjectNode node)
        {
            ((clsProject)modGlobalVariables.SOLRIREL.Project).OnDownloadNode(this.InvokeId, node, false, null);
            this.AddError("Download canceled", node, false);
        }

        protected override void StartAction()
        {
            // With an empty node list the run finishes at once with no exception.
            if (this.NodeList.Count == 0)
            {
                clsProjectHelperBase.OnFinished(this, null);
            }
            else
            {
                Exception exception = null;
                try
                {
                    // Passes a localized caption to the base StartAction. Any exception it returns
                    // or throws ends the run.
                    exception = this.StartAction(modGlobalVariables.MainLanguage.GetString(Conversions.ToString(Versioned.TypeName(this)), "Download", "Download"));
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                if (exception != null)
                {
                    clsProjectHelperBase.OnFinished(this, exception);
                }
            }
        }

        /// <summary>
        /// Each call picks at most one node and starts its download. The exception parameter holds
        /// the previous outcome and is used only when the run finishes in this call.
        /// </summary>
        private void DownloadNextNode(Exception exception = null)
        {
            if (base.IsDisposed)
            {
                return;
            }
            bool finishHere = true;
            IQuaneVelProjectNode currentNode = null;
            List<IQuaneVelProjectNode> skippedNodes = new List<IQuaneVelProjectNode>();
            lock (this.NodeList)
            {
                while (this.NodeList.Count > 0)
                {
                    // Nodes are taken from the front of the list, so they are downloaded in
                    // NodeList order.
                    IQuaneVelProjectNode item = this.NodeList[0];
                    this.NodeList.RemoveAt(0);
                    if (item.CatalogueObject.UseCaseSupported(QuaneVelEnumDeviceUseCase.Download))
                    {
                        currentNode = item;
                        break;
                    }
                    skippedNodes.Add(item);
                }
            }
            // Skipped nodes are reported as successful after the NodeList lock is released.
            foreach (IQuaneVelProjectNode skippedNode in skippedNodes)
            {
                ((clsProject)modGlobalVariables.SOLRIREL.Project).OnDownloadNode(this.InvokeId, skippedNode, true, null);
            }
            if (currentNode != null)
            {
                lock (this.LockObject)
                {
                    this.CurrentNode = currentNode;
                }
                // Progress counts the skipped nodes plus the chosen one. For example, two skipped
                // nodes advance it by 3.
                base.IncrementProgress(skippedNodes.Count + 1, currentNode.Caption);
                Exception nodeException = null;
                // staleNodes collects connected DTMs to disconnect before this download, and
                // dtmChain collects the DTMs this node needs.
                List<IQuaneVelProjectNode> staleNodes = new List<IQuaneVelProjectNode>();
                List<IQuaneVelProjectNode> dtmChain = new List<IQuaneVelProjectNode>();
                IQuaneVelProjectNode chainNode = currentNode;
                // Walks up the first parent only. Insert(0) leaves dtmChain ordered from the topmost
                // DTM down to the node itself, which is included when it is a DTM. Example: with
                // DTM A above DTM B above DTM C, downloading C gives [A, B, C].
                while (true)
                {
                    if (chainNode.NodeTyp == QuaneVelEnumProjectNodeTyp.Dtm)
                    {
                        dtmChain.Insert(0, chainNode);
                    }
                    if ((chainNode.Parents == null) || (chainNode.Parents.Count <= 0))
                    {
                        break;
                    }
                    chainNode = chainNode.Parents[0];
                }
                // m_DisconnectNodeList is locked on itself, and the lock is released before any
                // disconnecting starts.
                Monitor.Enter(this.m_DisconnectNodeList);
                try
                {
                    if (this.m_DisconnectNodeList.Count > 0)
                    {
                        if (dtmChain.Count > 0)
                        {
                            // Walks backwards so that removals do not shift entries not yet
                            // visited. Nodes outside the current chain go to staleNodes in reverse
                            // connect order, so the deepest come first. Chain nodes stay connected
                            // for this download.
                            int index = this.m_DisconnectNodeList.Count - 1;
                            while (index >= 0)
                            {
                                IQuaneVelProjectNode item = this.m_DisconnectNodeList[index];
                                if (!dtmChain.Contains(item))
                                {
                                    staleNodes.Add(item);
                                    this.m_DisconnectNodeList.Remove(item);
                                }
                                index += -1;
                            }
                        }
                        else
                        {
                            // With no DTM in the chain, every connected DTM is stale. They are
                            // copied last-first, so the most recently connected comes first, and
                            // then the list is emptied.
                            int index = this.m_DisconnectNodeList.Count - 1;
                            while (index >= 0)
                            {
                                IQuaneVelProjectNode item = this.m_DisconnectNodeList[index];
                                staleNodes.Add(item);
                                index += -1;
                            }
                            this.m_DisconnectNodeList.Clear();
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(this.m_DisconnectNodeList);
                }
                // Stale DTMs are disconnected before any DTM of the chain is connected.
                this.DisconnectListOfNodes(staleNodes);
                // Connects the chain in order from the topmost DTM down. DTMs that are already
                // Online or OnlineDifferent are neither connected nor recorded.
                foreach (IQuaneVelProjectNode current in dtmChain)
                {
                    if (!(current.OnlineState == QuaneVelEnumNodeOnlineState.Online) & !(current.OnlineState == QuaneVelEnumNodeOnlineState.OnlineDifferent))
                    {
                        IAsyncResult result;
                        result = modGlobalVariables.SOLRIREL.Project.BeginConnectNode(clsGuid.GetGuid(false), current.Id, false, true, null, null);
                        if (result != null)
                        {
                            try
                            {
                                if (!modGlobalVariables.SOLRIREL.Project.EndConnectNode(result))
                                {
                                    PWDebug.ShowData(this, 1, "EndConnect returned false for project node <" + current.Caption + ">");
                                    nodeException = new QuaneVelExceptionUserCancel();
                                }
                            }
                            catch (Exception ex)
                            {
                                nodeException = ex;
                            }
                        }
                        else
                        {
                            // Here a null IAsyncResult counts as a failure, which differs from
                            // ActionCallbackStart.
                            nodeException = new QuaneVelException("BeginConnect returned null for project node <" + current.Caption + ">");
                        }
                        if (nodeException != null)
                        {
                            // The first failure stops the loop, so the later DTMs of the chain are
                            // not connected and the download is not started.
                            break;
                        }
                        Monitor.Enter(this.m_DisconnectNodeList);
                        try
                        {
                            // Only DTMs connected here are recorded, so a later node whose chain
                            // leaves them out disconnects them.
                            this.m_DisconnectNodeList.Add(current);
                        }
                        finally
                        {
                            Monitor.Exit(this.m_DisconnectNodeList);
                        }
                    }
                }
                if (nodeException == null)
                {
                    // Stored before BeginDownload is called, so it is in place whenever
                    // ProjectNode_Download reads it.
                    this.m_DownloadException = exception;
                    this.CurrentResult = ((IQuaneVelProjectNodeInt)currentNode).BeginDownload(new AsyncCallback(this.ProjectNode_Download), null);
                    if (this.CurrentResult == null)
                    {
                        lock (this.LockObject)
                        {
                            this.CurrentNode = null;
                        }
                        // A missing result clears CurrentNode and becomes the exception the run
                        // finishes with.
                        nodeException = new QuaneVelException("Unexpected error BeginDownload does not return a result");
                    }
                    else
                    {
                        finishHere = false;
                    }
                }
                // A connect or start failure leaves finishHere set, so the run finishes with this
                // exception instead of moving on to the next node.
                if (nodeException != null)
                {
                    this.AddError("Exception: " + nodeException.Message, null, false);
                    exception = nodeException;
                }
            }
            if (finishHere)
            {
                // Reached when no downloadable node is left or a connect or start failed.
                clsProjectHelperBase.OnFinished(this, exception);
            }
        }

        // Indexers
        protected override short MsgProjectListActionErrorId
        {
            get
            {
                // Fixed message id handed to the base through MsgProjectListActionErrorId for this
                // helper.
                return 0xe3;
            }
        }

        /// <summary>
        /// Callback for BeginDownload. It claims and clears CurrentNode and CurrentResult under
        /// LockObject, so only one call handles the node.
        /// </summary>
        private void ProjectNode_Download(IAsyncResult result)
        {
            try
            {
                PWDebug.TraceIn();
                if (!base.IsDisposed)
                {
                    Exception exception = null;
                    IQuaneVelProjectNodeInt currentNode = null;
                    lock (this.LockObject)
                    {
                        if (this.CurrentNode != null)
                        {
                            currentNode = (IQuaneVelProjectNodeInt)this.CurrentNode;
                            this.CurrentNode = null;
                            this.CurrentResult = null;
                        }
                    }
                    if (currentNode != null)
                    {
                        try
                        {
                            // A false result is logged, recorded as an error for the node and
                            // turned into QuaneVelExceptionUserCancel. A thrown exception is kept
                            // as it is, and there is no retry prompt.
                            if (!currentNode.EndDownload(result))
                            {
                                PWDebug.ShowData(this, 1, "EndDownload returned false for project node <" + ((IQuaneVelProjectNode)currentNode).Caption + ">");
                                this.AddError("EndDownload returned false", (IQuaneVelProjectNode)currentNode, true);
                                exception = new QuaneVelExceptionUserCancel();
                            }
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                        }
                        ((clsProject)modGlobalVariables.SOLRIREL.Project).OnDownloadNode(this.InvokeId, (IQuaneVelProjectNode)currentNode, exception == null, exception);
                        // The next call gets this node's exception or, if there is none, the
                        // stored earlier one. For example, if node 1 fails and node 2 succeeds,
                        // node 1's exception is still passed on, and the run ends with it.
                        this.DownloadNextNode(exception ?? this.m_DownloadException);
                    }
                }
                PWDebug.TraceOut(null);
            }
            catch (Exception exception4)
            {
                // Exceptions anywhere in the callback are shown through PWDebug and are not
                // rethrown.
                PWDebug.ShowException(exception4);
            }
        }
    }
}
