/*
 * Lists the sub-issues of a list issue by their Title and hands the chosen one to ShowOtherIssue.
 * This happens on a double click or on the relabelled Done button, and the message label is
 * hidden. ShowIssue reports false for an empty list, and a non-list issue leaves the list empty.
 */
using System;
using System.Windows.Forms;
using PWBaseAddin.TopologyScan.Classes.Issues;

namespace PWTopologyScan.Controls.Issues
{
	/// <summary>The issues of a node that has several: the chosen one is shown (double click or Show).</summary>
	public class ctrlIssueList : ctrlIssueMessage
	{
		private ListBox lstIssues;

		public ctrlIssueList(clsIssueBase issue, clsPWAddin addin)
			: base(issue, addin, "", true)
		{
			lstIssues = new ListBox();
			lstIssues.Dock = DockStyle.Fill;
			lstIssues.Name = "lstIssues";
			lstIssues.DisplayMember = "Title";
			lstIssues.DoubleClick += lstIssues_DoubleClick;
			Controls.Add(lstIssues);
			// At z-order index 0 the Fill list is docked last, so it fills the space above the
			// bottom button panel.
			Controls.SetChildIndex(lstIssues, 0);
			lblMessage.Visible = false;
			btDone.Text = "&Show";
			if (issue is clsIssueList list)
			{
				foreach (clsIssueBase item in list.Issues)
				{
					lstIssues.Items.Add(item);
				}
			}
		}

		public override bool ShowIssue()
		{
			return lstIssues.Items.Count > 0;
		}

		/// <summary>
		/// Does not mark the list issue Done; it only opens the selected sub-issue, and the base
		/// click handler then calls IssueUIClosed.
		/// </summary>
		protected override void OnDone()
		{
			ShowSelected();
		}

		private void lstIssues_DoubleClick(object sender, EventArgs e)
		{
			ShowSelected();
		}

		private void ShowSelected()
		{
			// Without a selection nothing is shown.
			if (lstIssues.SelectedItem is clsIssueBase selected)
			{
				ShowOtherIssue(selected);
			}
		}
	}
}
