/*
 * Lists the catalogue matches of a device-match issue and applies the selected one. The view
 * reuses the message view's label, with its height fixed at the top, and relabels its button to
 * Apply. Each list row keeps its clsCatalogueMatch in Tag. Apply starts an exchange action, and
 * the issue becomes Done only when that action reports FinishedOk.
 */
using System;
using System.Windows.Forms;
using IxmeLix5;
using PWBaseAddin.BaseClasses;
using PWBaseAddin.TopologyScan.Classes;
using PWBaseAddin.TopologyScan.Classes.Actions;
using PWBaseAddin.TopologyScan.Classes.Issues;

namespace PWTopologyScan.Controls.Issues
{
	/// <summary>
	/// A found device and the catalogue DTMs that fit it (name, vendor, match): the chosen DTM is put in the
	/// device's place in the project (clsActionExchangeNodeWithScanResult), which resolves the issue.
	/// </summary>
	public class ctrlIssueDeviceMatch : ctrlIssueMessage
	{
		private ListView lstMatches;
		/// <summary>
		/// Not null while an exchange is running; OnDone refuses to start a second one until
		/// Action_StateChanged clears it.
		/// </summary>
		private clsActionExchangeNodeWithScanResult m_Action;

		public ctrlIssueDeviceMatch(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, issue.Reason, true)
		{
			lstMatches = new ListView();
			lstMatches.Dock = DockStyle.Fill;
			lstMatches.Name = "lstMatches";
			lstMatches.View = View.Details;
			lstMatches.FullRowSelect = true;
			lstMatches.MultiSelect = false;
			lstMatches.Columns.Add("Device", 150);
			lstMatches.Columns.Add("Vendor", 100);
			lstMatches.Columns.Add("Match", 60);
			Controls.Add(lstMatches);
			// Index 0 puts the Fill list at the front of the z-order, so it is docked last and
			// gets the space between the top label and the bottom button panel.
			Controls.SetChildIndex(lstMatches, 0);
			lblMessage.Dock = DockStyle.Top;
			lblMessage.Height = 40;
			btDone.Text = "&Apply";
			// Any other kind of issue leaves the list empty, so Apply does nothing.
			if (issue is clsIssueDeviceMatch match)
			{
				foreach (clsCatalogueMatch cm in match.CatalogueMatchList)
				{
					// The match value is shown with a percent sign, for example 87 becomes "87%".
					var item = new ListViewItem(new[] { cm.CatalogueNode.Name, cm.CatalogueNode.Vendor, cm.MatchValue + "%" });
					item.Tag = cm;
					lstMatches.Items.Add(item);
				}
				if (lstMatches.Items.Count > 0)
				{
					// The first match is preselected, so Apply works without a click.
					lstMatches.Items[0].Selected = true;
				}
			}
		}

		/// <summary>
		/// Replaces the base behaviour of marking the issue Done at once. The button handler still
		/// calls IssueUIClosed right after this returns.
		/// </summary>
		protected override void OnDone()
		{
			clsIssueDeviceMatch issue = Issue as clsIssueDeviceMatch;
			// Does nothing when there is no selection or an exchange is already running.
			if (issue == null || lstMatches.SelectedItems.Count == 0 || m_Action != null)
			{
				return;
			}
			issue.SelectedMatch = (clsCatalogueMatch)lstMatches.SelectedItems[0].Tag;
			m_Action = new clsActionExchangeNodeWithScanResult(Addin, issue.Node, issue.SelectedMatch, issue.SemanticIdList);
			// The handler is attached before StartAction, so no state change is missed.
			m_Action.StateChanged += Action_StateChanged;
			m_Action.StartAction();
		}

		private void Action_StateChanged(object sender, enumActionState newstate)
		{
			// Running is not final. Every other state ends the action, and the handler then
			// detaches itself.
			if (newstate == enumActionState.Running)
			{
				return;
			}
			clsActionExchangeNodeWithScanResult action = (clsActionExchangeNodeWithScanResult)sender;
			action.StateChanged -= Action_StateChanged;
			if (newstate == enumActionState.FinishedOk)
			{
				// Only a successful exchange resolves the issue. On failure the issue keeps its
				// state, and a user cancel shows no message.
				Issue.State = enumIssueState.Done;
			}
			else if (action.Exception != null && !(action.Exception is PWID.Exceptions.QuaneVelExceptionUserCancel))
			{
				AsyncActionHelper.ShowMessageBox(Addin.UIKernel, Addin, action.Exception.Message, "PWTopologyScan", PWID.Enumerations.QuaneVelEnumMessageTypes.eErrorMessage);
			}
			// Clearing m_Action lets Apply start a new exchange after a failure.
			action.Dispose();
			m_Action = null;
		}
	}
}
