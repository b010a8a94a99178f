/*
 * Asks whether to prepare a device exchange. On Yes, the model runs as one action an upload of the
 * selected device node, a disconnect of the communication node and a copy of the device node to
 * the clipboard. If a clipboard node results, it is stored in the model and an OK/Cancel message
 * follows. OK moves on to Search when the communication item is scannable and to SelectDtm
 * otherwise, while Cancel clears the clipboard node and returns. No, a failed run or a missing
 * clipboard node returns to the previous state.
 */
using System;
using System.Collections.Generic;
using PWBaseAddin;
using PWBaseAddin.ActionClasses;
using PWBaseAddin.BaseClasses;
using PWDCWPF.Classes.Actions;
using PWDCWPF.Classes.CommandLine;
using PWDCWPF.Classes.Data.DataFile;
using PWDCWPF.Classes.General;
using IxmeLix.WPF.Classes.Helper;
using PWDCWPF.Classes.ViewModel;
using PWDCWPF.Controls.States;
using IxmeLix.Language;
using IxmeLix.Language.Classes;
using IxmeLix.WPF.Classes.General;
using IxmeLix.WPF.Interfaces;

namespace PWDCWPF.Classes.States
{
	internal class clsStatePrepareDeviceExchange : clsState
	{
		private clsCommand m_YesCommand;

		private clsCommand m_NoCommand;

		public override Type UIType => typeof(ctrlStateWpfPrepareExchangeDevice);

		public System.Windows.Input.ICommand NoCommand => m_NoCommand;

		public System.Windows.Input.ICommand YesCommand => m_YesCommand;

		public clsStatePrepareDeviceExchange(clsStateMachine statemachine)
			: base(enumState.PrepareDeviceExchange, statemachine)
		{
			base.StackState = true;
			base.Modal = true;
			m_YesCommand = new clsCommand(YesButton_Click);
			m_NoCommand = new clsCommand(NoButton_Click);
		}

		private void YesButton_Click()
		{
			clsActionCopyToClipboard copyAction = new clsActionCopyToClipboard(StateMachine.Addin, StateMachine.Model.SelectedDeviceProjectNode);
			// The list order is the order handed to StartAction: upload, then disconnect, then
			// copy.
			List<clsBaseAction> list = new List<clsBaseAction>();
			list.Add(new clsActionUploadNode(Addin, StateMachine.Model.SelectedDeviceProjectNode, false));
			list.Add(new clsActionDisconnectNode(Addin, StateMachine.Model.CommunicationProjectNode));
			list.Add(copyAction);
			try
			{
				if (StateMachine.Model.StartAction(Addin.GetText(enumTextItem.PrepareDeviceExchange), list) && copyAction.NewClipboardNode != null)
				{
					Action act = delegate
					{
						if (base.Model.CommunicationItem.Scanable)
						{
							base.StateMachine.SetState(enumState.Search);
						}
						else
						{
							base.StateMachine.SetState(enumState.SelectDtm);
						}
					};
					Action cancelAct = delegate
					{
						base.Model.ClipboardNode = null;
						base.StateMachine.ForcePreviousState(this, false, true);
					};
					// The node is stored before the message box appears, and Cancel clears it
					// again.
					base.Model.ClipboardNode = copyAction.NewClipboardNode;
					StateMachine.MainUi.MessageBox(Addin.GetText(enumTextItem.MsgExchangeReady), enumMsgBoxButtons.OkCancel, new Action[2] { act, cancelAct });
				}
				else
				{
					StateMachine.ForcePreviousState(this, false, true);
				}
			}
			catch (Exception ex)
			{
				StateMachine.SetStateError(true, "Prepare data exchange", ex.Message);
			}
			finally
			{
				// Runs on every path, errors included. The clipboard node has already been taken
				// from copyAction, and the delegates that run later do not touch the actions.
				foreach (clsBaseAction item in list)
				{
					item.Dispose();
				}
			}
		}

		private void NoButton_Click()
		{
			StateMachine.ForcePreviousState(this, false, true);
		}
	}
}
