/*
 * Deletes a list of project nodes one at a time through each node's device interface, and can run
 * inside a transaction that is closed when the run ends. ActionCallbackStart begins the chain with
 * RemoveNextNode, which takes an entry from NodeList, checks it with the project and calls
 * BeginDeleteNode. The device's completion arrives in Device_DeleteNode, which passes the outcome
 * to NodeDestroyed, and NodeDestroyed calls RemoveNextNode again. CurrentNode and
 * m_CurrentDeviceObject describe the one deletion in flight and are set under LockObject. The run
 * ends through OnFinished once the list is empty or a step fails.
 */
using System;
using Microsoft.VisualBasic.CompilerServices;
using PWID;
using PWID.Enumerations;
using PWID.Exceptions;
using PWID.Interfaces;
using IxmeLix5;

namespace SOLRIREL
{
	internal class clsProjectRemoveNodeHelper : clsProjectHelperBase
	{
		/// <summary>
		/// Decides whether ActionCallbackStopValid asks the user before stopping; the constructor
		/// sets it to false.
		/// </summary>
		private bool m_Active;

		/// <summary>
		/// Transaction closed in OnFinished; when it is an empty string, no transaction end is
		/// sent.
		/// </summary>
		private string m_TransactionInvokeId;

		/// <summary>
		/// Device interface of CurrentNode whose BeginDeleteNode is pending; Device_DeleteNode
		/// ignores callbacks while this is null.
		/// </summary>
		private PWID.Intern.Interfaces.IQuaneVelDeviceInt m_CurrentDeviceObject;

		internal static void FactoryStart(string[] idlist, string invokeid, string transactioninvokeId, bool verbose, AsyncResult<bool> result)
		{
			try
			{
				FactoryStart(new clsProjectRemoveNodeHelper(idlist, invokeid, transactioninvokeId, verbose, result));
			}
			catch (Exception ex)
			{
				// An exception from building or starting the helper is handed to the caller
				// through the AsyncResult instead of being thrown.
				ProjectData.SetProjectError(ex);
				((AsyncResultNoResult)result).SetAsCompleted(ex, false);
				ProjectData.ClearProjectError();
			}
		}

		private clsProjectRemoveNodeHelper(string[] idlist, string invokeid, string transactioninvokeId, bool verbose, AsyncResult<bool> result)
			: base(idlist, invokeid, verbose, result, enumAddNodeListMode.Children, true)
		{
			m_Active = false;
			m_TransactionInvokeId = transactioninvokeId;
		}

		protected override bool ActionCallbackStopValid()
		{
			bool result = false;
			if (m_Active)
			{
				// Yes leaves the result false, so removal goes on; No allows the stop; Cancel
				// reports the current node to the project as destroyed and moves to the next node
				// through NodeDestroyed(false, false), which shows no prompt.
				switch (modMessage.ShowMessage(207, QuaneVelEnumMessageTypes.enumYesNoCancel | QuaneVelEnumMessageTypes.enumQuestion | QuaneVelEnumMessageTypes.enumDefaultButton2, 0L, ""))
				{
				case QuaneVelEnumMessageReturn.enumNo:
					result = true;
					break;
				case QuaneVelEnumMessageReturn.enumCancel:
					if (CurrentNode != null)
					{
						((clsProject)modGlobalVariables.SOLRIREL.Project).NodeDestroyed(CurrentNode);
						NodeDestroyed(false, false);
					}
					break;
				}
			}
			else
			{
				result = true;
			}
			return result;
		}

		protected override bool ActionCallbackStart()
		{
			RemoveNextNode();
			return true;
		}

		protected override void OnCancelNode(IQuaneVelProjectNode node)
		{
		}

		protected override void OnFinished(Exception exception)
		{
			base.OnFinished(exception);
			if (Verbose && exception != null)
			{
				modMessage.ShowMessage(203, QuaneVelEnumMessageTypes.enumOk | QuaneVelEnumMessageTypes.enumError, 0L, "");
			}
			if (Operators.CompareString(TransactionInvokeId, "", false) != 0)
			{
				// DoTransactionEnd gets true only when the run ended without an exception.
				modGlobalVariables.SOLRIRELPriv.DoTransactionEnd(TransactionInvokeId, exception == null);
			}
		}

		private void RemoveNextNode()
		{
			if (!IsDisposed)
			{
				bool finishHere = true;
				Exception ex = null;
				IQuaneVelProjectNode nextNode = null;
				lock (NodeList)
				{
					if (NodeList.Count > 0)
					{
						// Entries are taken from the end of the list, so [A, B, C] deletes C, then
						// B, then A.
						nextNode = NodeList[NodeList.Count - 1];
						NodeList.RemoveAt(NodeList.Count - 1);
					}
				}
				// A node already gone from the project, for instance removed along with an earlier
				// node, is skipped by recursing to the next entry; the recursion then owns
				// finishing, so finishHere must not also fire here.
				if (nextNode != null && modGlobalVariables.SOLRIREL.Project.GetProjectNode(nextNode.Id) == null)
				{
					nextNode = null;
					finishHere = false;
					RemoveNextNode();
				}
				if (nextNode != null)
				{
					// If the project rejects the removal, the run stops with an error instead of
					// skipping the node.
					if (((clsProject)modGlobalVariables.SOLRIREL.Project).RemoveProjectNodeValid(InvokeId, nextNode))
					{
						// Progress advances by one only for nodes actually handed to the device;
						// skipped nodes do not count.
						IncrementProgress(1, nextNode.Caption);
						lock (LockObject)
						{
							CurrentNode = nextNode;
							m_CurrentDeviceObject = (PWID.Intern.Interfaces.IQuaneVelDeviceInt)CurrentNode.CatalogueObject.DeviceObject;
							// A null IAsyncResult means no callback will arrive, so the in-flight
							// state is cleared and the run finishes here with an error.
							if (m_CurrentDeviceObject.BeginDeleteNode(CurrentNode, true, Device_DeleteNode, null) == null)
							{
								CurrentNode = null;
								m_CurrentDeviceObject = null;
								ex = new QuaneVelException("IQuaneVelDeviceInt.BeginDeleteNode returned null");
							}
							else
							{
								// The run now continues in Device_DeleteNode, so it must not
								// finish here.
								finishHere = false;
							}
						}
					}
					else
					{
						ex = new QuaneVelException("RemoveProjectNodeValid event failed");
					}
				}
				if (finishHere)
				{
					OnFinished(this, ex);
				}
			}
		}

		protected override void StartAction()
		{
			// An empty list finishes at once with no error, without starting the action.
			if (NodeList.Count == 0)
			{
				OnFinished(this, null);
				return;
			}
			Exception ex = null;
			try
			{
				// Errors are returned by StartAction or thrown; either way they end the run
				// through OnFinished.
				ex = StartAction(modGlobalVariables.MainLanguage.GetString(Versioned.TypeName(this), "RemoveNode", "Gerätetreiber löschen"));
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

		private void NodeDestroyed(bool success, bool verbose)
		{
			if (!IsDisposed && CurrentNode != null)
			{
				if (verbose && !success)
				{
					// After a failed deletion, answering Yes to message 200 treats the node as
					// removed anyway.
					if (modMessage.ShowMessage(200, QuaneVelEnumMessageTypes.enumYesNo | QuaneVelEnumMessageTypes.enumError, 0L, CurrentNode.Caption) == QuaneVelEnumMessageReturn.enumYes)
					{
						success = true;
					}
				}
				// A removed node that is currently selected triggers a new selection request,
				// which is waited on synchronously.
				if (success && CurrentNode == modGlobalVariables.SOLRIREL.SelectedProjectNode)
				{
					IAsyncResult iAsyncResult = modGlobalVariables.SOLRIREL.BeginSetSelectedProjectNode(clsGuid.GetGuid(), null, null, null);
					if (iAsyncResult != null)
					{
						modGlobalVariables.SOLRIREL.EndSetSelectedProjectNode(iAsyncResult);
					}
				}
				// Moves on to the next node whether or not this one succeeded.
				RemoveNextNode();
			}
		}

		public string TransactionInvokeId => m_TransactionInvokeId;

		protected override short MsgProjectListActionErrorId => 0;

		private void Device_DeleteNode(IAsyncResult result)
		{
			try
			{
				PWDebug.TraceIn();
				// A disposed helper, or one with no pending device call, ignores the callback.
				if (!IsDisposed && m_CurrentDeviceObject != null)
				{
					bool success = m_CurrentDeviceObject.EndDeleteNode(result);
					NodeDestroyed(success, true);
				}
				PWDebug.TraceOut();
			}
			catch (Exception ex)
			{
				// Exceptions here are only shown; they are not passed on to OnFinished.
				ProjectData.SetProjectError(ex);
				PWDebug.ShowException(ex);
				ProjectData.ClearProjectError();
			}
		}
	}
}
