/*
 * Disconnects a list of project nodes one at a time, asynchronously. FactoryStart builds the
 * helper and hands it to the base class. StartAction first asks the project whether every node may
 * be disconnected and then starts the base action. ActionCallbackStart, when the base invokes it,
 * begins the chain: DisconnectNextNode pops nodes from the end of NodeList, reports the ones it
 * will not disconnect as skipped, and starts BeginDisconnect on the first candidate.
 * ProjectNode_Disconnect ends that call, may retry it after asking the user, reports the result
 * and calls DisconnectNextNode again. CurrentNode is shared between these steps under LockObject,
 * and the run ends through OnFinished.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using PWID.Intern.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
    internal class clsProjectDisconnectHelper : clsProjectHelperBase
    {
        // Methods
        internal static void FactoryStart(string[] idlist, string invokeid, bool verbose, AsyncResult<bool> result, bool singlenodeflag)
        {
            // Any exception from the constructor or from the base FactoryStart is not rethrown. It
            // completes the caller's AsyncResult with that exception and false.
            try
            {
                FactoryStart(new clsProjectDisconnectHelper(idlist, invokeid, verbose, result, singlenodeflag));
            }
            catch (Exception ex)
            {
                result.SetAsCompleted(ex, false);
            }
        }

        /// <summary>
        /// Always passes enumAddNodeListMode.Children to the base, while the download helper lets
        /// its caller choose. singlenodeflag is handed through unchanged.
        /// </summary>
        private clsProjectDisconnectHelper(string[] idlist, string invokeid, bool verbose, AsyncResult<bool> result, bool singlenodeflag) : base(idlist, invokeid, verbose, result, enumAddNodeListMode.Children, singlenodeflag)
        {
        }

        /// <summary>
        /// Asks the user a Yes/No question whose default is the second button. Only an explicit Yes
        /// returns true; any other reply returns false.
        /// </summary>
        protected override bool ActionCallbackStopValid()
        {
            if (modMessage.ShowMessage(0xd7, QuaneVelEnumMessageTypes.YesNo | QuaneVelEnumMessageTypes.Question | QuaneVelEnumMessageTypes.DefaultButton2, 0L, "") != QuaneVelEnumMessageReturn.Yes)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts the first disconnect at once and always returns true, so failures reach the
        /// caller through OnFinished and not through this result.
        /// </summary>
        protected override bool ActionCallbackStart()
        {
            this.DisconnectNextNode(false, null);
            return true;
        }

        /// <summary>
        /// A node cancelled by the base is reported to the project as not disconnected, with no
        /// exception, and is also recorded as an error.
        /// </summary>
        protected override void OnCancelNode(IQuaneVelProjectNode node)
        {
            ((clsProject)modGlobalVariables.SOLRIREL.Project).OnDisconnectNode(this.InvokeId, node, false, null);
            this.AddError("Disconnect canceled", node, false);
        }

        /// <summary>
        /// Runs once from ActionCallbackStart and again from ProjectNode_Disconnect after each
        /// node, and each call starts at most one disconnect. The exception argument is only used
        /// when the run finishes in this call.
        /// </summary>
        private void DisconnectNextNode(bool retry = false, Exception exception = null)
        {
            // After disposal nothing is started and OnFinished is not called from here.
            if (base.IsDisposed)
            {
                return;
            }
            bool finishHere = true;
            IQuaneVelProjectNode currentNode = null;
            int poppedCount = 0;
            if (retry)
            {
                // A retry reuses the node that just failed and pops nothing, so poppedCount stays 0 and
                // progress is not advanced twice for the same node.
                currentNode = this.CurrentNode;
            }
            else
            {
                // Skipped nodes are gathered while NodeList is locked, but they are reported after
                // the lock is released, so OnDisconnectNode never runs under that lock.
                List<IQuaneVelProjectNode> skippedNodes = new List<IQuaneVelProjectNode>();
                lock (this.NodeList)
                {
                    while (this.NodeList.Count > 0)
                    {
                        // Nodes are taken from the end of the list, so they are handled in the
                        // reverse of their NodeList order.
                        IQuaneVelProjectNode item = this.NodeList[this.NodeList.Count - 1];
                        this.NodeList.RemoveAt(this.NodeList.Count - 1);
                        // poppedCount counts every node popped in this pass, including the chosen
                        // one. Example: two skipped nodes followed by one online node give
                        // poppedCount = 3, so progress advances by 3.
                        poppedCount++;
                        // A node is disconnected only when its catalogue object supports the
                        // Online use case and its state is Online or OnlineDifferent. Every other
                        // popped node is skipped.
                        if (item.CatalogueObject.UseCaseSupported(QuaneVelEnumDeviceUseCase.Online) && ((item.OnlineState == QuaneVelEnumNodeOnlineState.Online) | (item.OnlineState == QuaneVelEnumNodeOnlineState.OnlineDifferent)))
                        {
                            currentNode = item;
                            break;
                        }
                        skippedNodes.Add(item);
                    }
                }
                // Skipped nodes are reported with success true and no exception.
                foreach (IQuaneVelProjectNode skippedNode in skippedNodes)
                {
                    ((clsProject)modGlobalVariables.SOLRIREL.Project).OnDisconnectNode(this.InvokeId, skippedNode, true, null);
                }
            }
            if (currentNode != null)
            {
                base.IncrementProgress(poppedCount, currentNode.Caption);
                Exception ex = null;
                // CurrentNode and CurrentResult are set under LockObject. ProjectNode_Disconnect
                // takes the same lock before it reads CurrentNode.
                lock (this.LockObject)
                {
                    this.CurrentNode = currentNode;
                    // On a retry the same node is started again, and retry is passed through to
                    // BeginDisconnect.
                    if ((this.CurrentResult = ((IQuaneVelProjectNodeInt)currentNode).BeginDisconnect(this.InvokeId, retry, base.Verbose, new AsyncCallback(this.ProjectNode_Disconnect), null)) == null)
                    {
                        this.CurrentNode = null;
                        ex = new QuaneVelException("Unexpected error BeginDisconnect does not return a result");
                    }
                    else
                    {
                        // Only a started disconnect clears finishHere. The run then continues in
                        // ProjectNode_Disconnect instead of finishing here.
                        finishHere = false;
                    }
                }
                // When no result comes back, the failure is logged and becomes the exception the
                // run finishes with. The node itself is not reported to OnDisconnectNode.
                if (ex != null)
                {
                    this.AddError("Exception: " + ex.Message, null, false);
                    exception = ex;
                }
            }
            // Reached when no candidate node is left, which includes the case where every
            // remaining node was skipped, or when BeginDisconnect gave no result. The run then
            // finishes with the carried-in exception or the start failure.
            if (finishHere)
            {
                clsProjectHelperBase.OnFinished(this, exception);
            }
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
                    using (List<IQuaneVelProjectNode>.Enumerator enumerator = this.NodeList.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            IQuaneVelProjectNode current = enumerator.Current;
                            // Every node must pass DisconnectNodeValid before anything is
                            // disconnected. The first refusal cancels the whole run with
                            // QuaneVelExceptionValidCancel.
                            if (!((clsProject)modGlobalVariables.SOLRIREL.Project).DisconnectNodeValid(this.InvokeId, current))
                            {
                                exception = new QuaneVelExceptionValidCancel();
                                break;
                            }
                        }
                    }
                    if (exception == null)
                    {
                        // Runs only when every node passed validation. It passes a localized
                        // caption to the base StartAction, and any exception it returns ends the
                        // run.
                        exception = this.StartAction(modGlobalVariables.MainLanguage.GetString(Conversions.ToString(Versioned.TypeName(this)), "Disconnect", "Verbindung trennen"));
                    }
                }
                catch (Exception ex)
                {
                    exception = ex;
                }
                // With no exception the run stays open, and the disconnect chain carries on from
                // ActionCallbackStart.
                if (exception != null)
                {
                    clsProjectHelperBase.OnFinished(this, exception);
                }
            }
        }

        /// <summary>
        /// Callback for BeginDisconnect. It claims CurrentNode under LockObject and clears it
        /// there, so a second call for the same node finds null and does nothing.
        /// </summary>
        public void ProjectNode_Disconnect(IAsyncResult result)
        {
            try
            {
                PWDebug.TraceIn();
                if (!base.IsDisposed && this.CurrentNode != null)
                {
                    IQuaneVelProjectNodeInt currentNode = null;
                    object lockObject = this.LockObject;
                    lock (lockObject)
                    {
                        if (this.CurrentNode != null)
                        {
                            currentNode = (IQuaneVelProjectNodeInt)this.CurrentNode;
                            this.CurrentNode = null;
                        }
                    }
                    if (currentNode != null)
                    {
                        Exception exception = null;
                        bool retry = false;
                        try
                        {
                            // EndDisconnect reports a failure by throwing, and the exception is
                            // caught and kept as this node's outcome.
                            currentNode.EndDisconnect(result);
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                        }
                        // A QuaneVelExceptionUserCancel passes through without a prompt. Any other
                        // failure asks the user whether to retry, and the exception message is
                        // passed to ShowMessage.
                        if (exception != null && !(exception is QuaneVelExceptionUserCancel))
                        {
                            string message = exception.Message;
                            if (modMessage.ShowMessage(0xdd, QuaneVelEnumMessageTypes.YesNo | QuaneVelEnumMessageTypes.Question | QuaneVelEnumMessageTypes.DefaultButton2, 0L, message) == QuaneVelEnumMessageReturn.Yes)
                            {
                                // Yes puts the node back into CurrentNode so that
                                // DisconnectNextNode reuses it with retry set.
                                retry = true;
                                lock (lockObject)
                                {
                                    this.CurrentNode = (IQuaneVelProjectNode)currentNode;
                                }
                            }
                            else
                            {
                                // No logs the original message and records an error for the node.
                                // The node's exception is then replaced with
                                // QuaneVelExceptionUserCancel, which is also passed on to
                                // DisconnectNextNode.
                                PWDebug.ShowData(this, 1, "EndDiscconect for project node <" + ((IQuaneVelProjectNode)currentNode).Caption + "> failed: " + message);
                                this.AddError("EndDiscconect failed: " + message, (IQuaneVelProjectNode)currentNode, true);
                                exception = new QuaneVelExceptionUserCancel();
                            }
                        }
                        // A node is reported only when it is not being retried. Success is true
                        // only when EndDisconnect threw nothing.
                        if (!retry)
                        {
                            ((clsProject)modGlobalVariables.SOLRIREL.Project).OnDisconnectNode(this.InvokeId, (IQuaneVelProjectNode)currentNode, exception == null, exception);
                        }
                        else
                        {
                            lock (lockObject)
                            {
                                this.CurrentNode = (IQuaneVelProjectNode)currentNode;
                            }
                        }
                        // Continues with the same node on a retry, or with the next node
                        // otherwise. Processing goes on after a failed node, and its exception
                        // only matters if this call ends the run.
                        this.DisconnectNextNode(retry, exception);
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

        // Indexers
        protected override short MsgProjectListActionErrorId
        {
            get
            {
                // Fixed message id handed to the base through MsgProjectListActionErrorId for this
                // helper.
                return 0xe5;
            }
        }
    }
}
