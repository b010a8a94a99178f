/*
 * Uploads a list of project nodes one after another, connecting ancestors that must be
 * instantiated first and disconnecting them again once no later node needs them.
 * ActionCallbackStart may first offer to connect the single selected node, then calls
 * UploadNextNode. That method picks the next node that supports upload, connects its ancestor
 * chain and calls BeginUpload. ProjectNode_Upload ends the call, reports the outcome to the
 * project and calls UploadNextNode again. m_DisconnectNodeList records the ancestors this helper
 * connected, and OnFinished disconnects whatever is left in it. A failed upload does not stop the
 * loop: its exception is carried forward and handed to OnFinished when the list runs out, while a
 * failure to connect or to start an upload ends the run at once.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic.CompilerServices;
using PWID;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Intern.Interfaces;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
	internal class clsProjectUploadHelper : clsProjectHelperBase
	{
		/// <summary>
		/// Ancestors connected by this helper, in the order they were connected; entries leave it
		/// when a later node no longer needs them or when OnFinished disconnects them. Guarded by
		/// locking the list itself.
		/// </summary>
		private List<IQuaneVelProjectNode> m_DisconnectNodeList;

		/// <summary>
		/// Exception carried into the current upload; ProjectNode_Upload passes it on when that
		/// upload itself succeeds.
		/// </summary>
		private Exception m_UploadException;

		internal static void FactoryStart(string[] idlist, string invokeid, bool childflag, bool verbose, AsyncResult<bool> result, bool singlenodeflag)
		{
			try
			{
				FactoryStart(new clsProjectUploadHelper(idlist, invokeid, childflag, verbose, result, singlenodeflag));
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				((AsyncResultNoResult)result).SetAsCompleted(ex, false);
				// An exception from building or starting the helper is handed to the caller
				// through the AsyncResult instead of being thrown.
				ProjectData.ClearProjectError();
			}
		}

		private clsProjectUploadHelper(string[] idlist, string invokeid, bool childflag, bool verbose, AsyncResult<bool> result, bool singlenodeflag)
			: base(idlist, invokeid, verbose, result, (enumAddNodeListMode)Conversions.ToInteger((!childflag) ? enumAddNodeListMode.Node : enumAddNodeListMode.Children), singlenodeflag)
		{
			m_DisconnectNodeList = new List<IQuaneVelProjectNode>();
		}

		protected override bool ActionCallbackStopValid()
		{
			bool result = false;
			// Only an explicit Yes to message 214 allows the stop; No keeps the upload running.
			if (modMessage.ShowMessage(214, QuaneVelEnumMessageTypes.enumYesNo | QuaneVelEnumMessageTypes.enumQuestion | QuaneVelEnumMessageTypes.enumDefaultButton2, 0L, "") == QuaneVelEnumMessageReturn.enumYes)
			{
				result = true;
			}
			return result;
		}

		protected override bool ActionCallbackStart()
		{
			bool result = true;
			Exception ex = null;
			// Only in single-node mode, and only if the first node is neither connecting nor
			// disconnecting, the user is asked with message 205 whether to connect it before
			// uploading.
			if (NodeList.Count > 0 && SingleNodeFlag)
			{
				IQuaneVelProjectNode iQuaneVelProjectNode = NodeList[0];
				if (!(iQuaneVelProjectNode.OnlineState == QuaneVelEnumNodeOnlineState.enumDisconnecting) && !(iQuaneVelProjectNode.OnlineState == QuaneVelEnumNodeOnlineState.enumConnecting))
				{
					if (modMessage.ShowMessage(205, QuaneVelEnumMessageTypes.enumYesNo | QuaneVelEnumMessageTypes.enumQuestion, 0L, iQuaneVelProjectNode.Caption) == QuaneVelEnumMessageReturn.enumYes)
					{
						IAsyncResult iAsyncResult = modGlobalVariables.SOLRIREL.Project.BeginConnectNode(clsGuid.GetGuid(), iQuaneVelProjectNode.Id, false, true, null, null);
						// If BeginConnectNode returns null, no error is set and the upload still
						// goes ahead.
						if (iAsyncResult != null)
						{
							try
							{
								if (!modGlobalVariables.SOLRIREL.Project.EndConnectNode(iAsyncResult))
								{
									PWDebug.ShowData(this, 1, "EndConnect returned false for project node <" + iQuaneVelProjectNode.Caption + ">");
									ex = new QuaneVelExceptionUserCancel();
								}
							}
							catch (Exception ex2)
							{
								ProjectData.SetProjectError(ex2);
								ex = ex2;
								ProjectData.ClearProjectError();
							}
						}
					}
					else
					{
						// Declining ends the run as a user cancel before any upload starts, as
						// does a connect that reports false.
						ex = new QuaneVelExceptionUserCancel();
					}
				}
			}
			if (ex == null)
			{
				UploadNextNode();
			}
			else
			{
				OnFinished(this, ex);
			}
			// Always true; success or failure is reported through OnFinished.
			return result;
		}

		protected override void OnCancelNode(IQuaneVelProjectNode node)
		{
			((clsProject)modGlobalVariables.SOLRIREL.Project).OnUploadNode(InvokeId, node, false, null);
			AddError("Upload canceled", node, false);
		}

		protected override void OnFinished(Exception exception)
		{
			List<IQuaneVelProjectNode> nodesToDisconnect = new List<IQuaneVelProjectNode>();
			lock (m_DisconnectNodeList)
			{
				// The list is copied last-added first, so the deepest connected ancestor is handed
				// over first, and DisconnectListOfNodes runs outside the lock.
				for (int index = m_DisconnectNodeList.Count - 1; index >= 0; index += -1)
				{
					IQuaneVelProjectNode item = m_DisconnectNodeList[index];
					nodesToDisconnect.Add(item);
				}
				m_DisconnectNodeList.Clear();
			}
			DisconnectListOfNodes(nodesToDisconnect);
			base.OnFinished(exception);
		}

		protected override void StartAction()
		{
			if (NodeList.Count == 0)
			{
				OnFinished(this, null);
				return;
			}
			Exception ex = null;
			try
			{
				ex = StartAction(modGlobalVariables.MainLanguage.GetString(Versioned.TypeName(this), "Upload", "Upload"));
			}
			catch (Exception ex2)
			{
				ProjectData.SetProjectError(ex2);
				ex = ex2;
				ProjectData.ClearProjectError();
			}
			if (ex != null)
			{
				OnFinished(this, ex);
			}
		}

		private void UploadNextNode(Exception exception = null)
		{
			if (IsDisposed)
			{
				return;
			}
			bool finishHere = true;
			IQuaneVelProjectNode nextNode = null;
			List<IQuaneVelProjectNode> skippedNodes = new List<IQuaneVelProjectNode>();
			lock (NodeList)
			{
				while (NodeList.Count > 0)
				{
					// Nodes are taken from the front of NodeList. Those whose catalogue object
					// does not support the upload use case are dropped and then reported to the
					// project as successful without being uploaded.
					IQuaneVelProjectNode candidate = NodeList[0];
					NodeList.RemoveAt(0);
					if (candidate.CatalogueObject.UseCaseSupported(QuaneVelEnumDeviceUseCase.enumUpload))
					{
						nextNode = candidate;
						break;
					}
					skippedNodes.Add(candidate);
				}
			}
			foreach (IQuaneVelProjectNode item in skippedNodes)
			{
				((clsProject)modGlobalVariables.SOLRIREL.Project).OnUploadNode(InvokeId, item, true, null);
			}
			if (nextNode != null)
			{
				lock (LockObject)
				{
					CurrentNode = nextNode;
				}
				// Skipped nodes count toward progress too: two skipped nodes before the chosen one
				// advance it by 3.
				IncrementProgress(skippedNodes.Count + 1, nextNode.Caption);
				Exception ex = null;
				List<IQuaneVelProjectNode> staleNodes = new List<IQuaneVelProjectNode>();
				List<IQuaneVelProjectNode> parentChain = new List<IQuaneVelProjectNode>();
				IQuaneVelProjectNode chainNode = nextNode;
				// Walks the first-parent chain to the root; each ancestor that needs instantiation
				// is inserted at the front, so parentChain runs from the top-most parent down to the
				// node.
				while (true)
				{
					if (chainNode.NodeTyp == QuaneVelEnumProjectNodeTyp.enumChildHasToBeInstanziated)
					{
						parentChain.Insert(0, chainNode);
					}
					if (chainNode.Parents == null || chainNode.Parents.Count <= 0)
					{
						break;
					}
					chainNode = chainNode.Parents[0];
				}
				lock (m_DisconnectNodeList)
				{
					// Ancestors held from the previous node stay only if they are in the new
					// chain; the rest are disconnected first. For example, held [P1, P2] with a
					// chain of [P1, Q] disconnects P2 and keeps P1. An empty chain disconnects all
					// of them.
					if (m_DisconnectNodeList.Count > 0)
					{
						if (parentChain.Count > 0)
						{
							for (int index = m_DisconnectNodeList.Count - 1; index >= 0; index += -1)
							{
								IQuaneVelProjectNode heldNode = m_DisconnectNodeList[index];
								if (!parentChain.Contains(heldNode))
								{
									staleNodes.Add(heldNode);
									m_DisconnectNodeList.Remove(heldNode);
								}
							}
						}
						else
						{
							for (int index = m_DisconnectNodeList.Count - 1; index >= 0; index += -1)
							{
								IQuaneVelProjectNode heldNode = m_DisconnectNodeList[index];
								staleNodes.Add(heldNode);
							}
							m_DisconnectNodeList.Clear();
						}
					}
				}
				DisconnectListOfNodes(staleNodes);
				foreach (IQuaneVelProjectNode parentNode in parentChain)
				{
					// Ancestors are connected synchronously from the top down, skipping any that
					// are connecting or disconnecting. The first failure stops the loop, and
					// ancestors connected so far stay listed for OnFinished.
					if (parentNode.OnlineState != QuaneVelEnumNodeOnlineState.enumDisconnecting && parentNode.OnlineState != QuaneVelEnumNodeOnlineState.enumConnecting)
					{
						IAsyncResult iAsyncResult = modGlobalVariables.SOLRIREL.Project.BeginConnectNode(clsGuid.GetGuid(), parentNode.Id, false, true, null, null);
						if (iAsyncResult == null)
						{
							ex = new QuaneVelException("BeginConnect returned null for project node <" + parentNode.Caption + ">");
						}
						else
						{
							try
							{
								if (!modGlobalVariables.SOLRIREL.Project.EndConnectNode(iAsyncResult))
								{
									PWDebug.ShowData(this, 1, "EndConnect returned false for project node <" + parentNode.Caption + ">");
									ex = new QuaneVelExceptionUserCancel();
								}
							}
							catch (Exception ex2)
							{
								ProjectData.SetProjectError(ex2);
								ex = ex2;
								ProjectData.ClearProjectError();
							}
						}
						if (ex != null)
						{
							break;
						}
						lock (m_DisconnectNodeList)
						{
							m_DisconnectNodeList.Add(parentNode);
						}
					}
				}
				if (ex == null)
				{
					// The incoming exception is stored so that ProjectNode_Upload can pass it on
					// if this upload succeeds.
					m_UploadException = exception;
					CurrentResult = ((IQuaneVelProjectNodeInt)nextNode).BeginUpload(ProjectNode_Upload, null);
					if (CurrentResult == null)
					{
						lock (LockObject)
						{
							CurrentNode = null;
						}
						ex = new QuaneVelException("Unexpected error BeginUpload does not return a result");
					}
					else
					{
						// The run now continues in ProjectNode_Upload, so it must not finish here.
						finishHere = false;
					}
				}
				if (ex != null)
				{
					// A connection or BeginUpload failure is recorded and ends the run with that
					// exception, replacing the one carried in.
					AddError("Exception: " + ex.Message, null, false);
					exception = ex;
				}
			}
			// This is also reached when NodeList is empty. OnFinished then gets the carried
			// exception: if A fails and B succeeds, B starts with A's error stored, B's callback
			// passes it on, and the run ends with it.
			if (finishHere)
			{
				OnFinished(this, exception);
			}
		}

		protected override short MsgProjectListActionErrorId => 226;

		private void ProjectNode_Upload(IAsyncResult result)
		{
			try
			{
				PWDebug.TraceIn();
				if (!IsDisposed)
				{
					Exception ex = null;
					IQuaneVelProjectNodeInt currentNode = null;
					lock (LockObject)
					{
						// CurrentNode is taken and cleared under the lock, so a callback that
						// finds it already null does nothing.
						if (CurrentNode != null)
						{
							currentNode = (IQuaneVelProjectNodeInt)CurrentNode;
							CurrentNode = null;
							CurrentResult = null;
						}
					}
					if (currentNode != null)
					{
						try
						{
							// EndUpload returning false is treated as a user cancel and recorded
							// against the node.
							if (!currentNode.EndUpload(result))
							{
								PWDebug.ShowData(this, 1, "EndUpload returned false for project node <" + ((IQuaneVelProjectNode)currentNode).Caption + ">");
								AddError("EndUpload returned false", (IQuaneVelProjectNode)currentNode, true);
								ex = new QuaneVelExceptionUserCancel();
							}
						}
						catch (Exception ex2)
						{
							ProjectData.SetProjectError(ex2);
							ex = ex2;
							ProjectData.ClearProjectError();
						}
						((clsProject)modGlobalVariables.SOLRIREL.Project).OnUploadNode(InvokeId, (IQuaneVelProjectNode)currentNode, ex == null, ex);
						// The chain continues with this upload's own error if there is one,
						// otherwise with the error carried in.
						UploadNextNode(ex ?? m_UploadException);
					}
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex4)
			{
				ProjectData.SetProjectError(ex4);
				// Exceptions here are only shown; they are not passed on to OnFinished.
				PWDebug.ShowException(ex4);
				ProjectData.ClearProjectError();
			}
		}
	}
}
